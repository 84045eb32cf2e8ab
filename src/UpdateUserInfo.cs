/*
 * Task that, when the stored country ID is empty, requests it and stores the reply before moving
 * on. It also sends a page-view log request with no response handler. With a country ID already
 * set, it goes straight to the next task.
 */
using UnityEngine;
using System.Collections;

internal class UpdateUserInfo : TeldatiaUpdateTask
{
	public UpdateUserInfo(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}
	
	protected override void Work()
	{
		LPSServerManager.ServerResponse _Response = (string iKey, Hashtable iResponse, Hashtable iGET) => 
		{
			LPSDataManager.Instance.ReadResponse(iResponse, iGET);
			NextTask();
		};
		if(LPSDataManager.Instance.countryID == string.Empty)
		{
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.CountryID, string.Empty, _Response);
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type3, string.Empty, null);
		}
		else
		{
			NextTask();
		}
	}
}
