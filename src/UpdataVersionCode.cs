/*
 * Task that requests the server version, passes the reply to the data manager and then runs the
 * next task from the response callback.
 */
using UnityEngine;
using System.Collections;

public class UpdataVersionCode : TeldatiaUpdateTask 
{
	public UpdataVersionCode(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}

	protected override void Work()
	{
		LPSServerManager.ServerResponse _Response = (string iKey, Hashtable iResponse, Hashtable iGET) => 
			{
				LPSDataManager.Instance.ReadResponse(iResponse, iGET);
				NextTask();
			};
		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.Server_Version, string.Empty, _Response);
	}
}
