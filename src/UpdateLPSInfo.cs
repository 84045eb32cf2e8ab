/*
 * Task that requests the LPS info only when the data manager flags it as needed, stores the reply
 * and runs the next task; otherwise it moves on at once.
 */
using UnityEngine;
using System.Collections;

public class UpdateLPSInfo : TeldatiaUpdateTask 
{
	public UpdateLPSInfo(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{

	}

	protected override void Work()
	{
		LPSServerManager.ServerResponse _Response = (string iKey, Hashtable iResponse, Hashtable iGET) => 
			{
				LPSDataManager.Instance.ReadResponse(iResponse, iGET);
				NextTask();
			};
		if(LPSDataManager.Instance.needUpdateLPSInfo)
		{
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.LPSInfo, string.Empty, _Response);
		}
		else
		{
			NextTask();
		}
	}
}
