/*
 * Task that, when the data manager flags an ad update, requests the banner play list and stores
 * the reply before moving on; otherwise it goes straight to the next task.
 */
using UnityEngine;
using System.Collections;

public class UpdateBannerList : TeldatiaUpdateTask 
{
	public UpdateBannerList(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{

	}

	protected override void Work()
	{
		if(LPSDataManager.Instance.needUpdateAD)
		{
			Debug.Log("UpdateBannerList");
			LPSServerManager.ServerResponse _Response = (string iKey, Hashtable iResponse, Hashtable iGET) => 
				{
					LPSDataManager.Instance.ReadResponse(iResponse, iGET);
					NextTask();
				};
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.BannerPlayList, string.Empty, _Response);
		}
		else
		{
			NextTask();
		}
	}
}
