/*
 * Task that brings the local LPS settings up to the server's version one version at a time. It
 * compares versions, fetches the content list for the next version and requests every file in it.
 * Once all files are saved, it stores the new version, rebuilds the config manager and starts
 * over. When the server version is not higher or a reply is missing, it runs the next task.
 */
using UnityEngine;
using System.Collections;

public class UpdateLPSClient : TeldatiaUpdateTask
{
	/// <summary>
	/// Names of files still awaiting a reply; each name is removed when its file is saved, and an
	/// empty list marks the version complete.
	/// </summary>
	private ArrayList m_WorkList;

	public UpdateLPSClient(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}
	
	protected override void Work()
	{
		int _LocalVersion = LPSConfigManager.Instance.versionCode;
		int _ServerVersion = -1;

		Debug.Log("Now LPS version is : " + _LocalVersion);

		LPSServerManager.ServerResponse _VersionResponse = (string iName, Hashtable iResponse, Hashtable iGET) => 
		{				
			if(iResponse != null)
			{
				_ServerVersion = LPSConfigManager.GetSettingValue<int>(iResponse, "version");
				if(_LocalVersion < _ServerVersion)
				{
					Debug.Log("Start update LPS, target is " + _ServerVersion);
					DownloadContent(_LocalVersion + 1);
				}
				else
				{
					NextTask();
				}
			}
			else
			{
				NextTask();
			}
		};

		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.LPS_Version, null, _VersionResponse);
	}

	void DownloadContent(int iVersionCode)
	{
		LPSServerManager.ServerResponse _ReceiveData = (string iName, Hashtable iJSON, Hashtable iGET) => 
		{
			if(iName != null)
			{
				LPSConfigManager.Instance.SaveSettings(iName, iJSON);
				m_WorkList.Remove(iName);
			}
		};

		//Send
		LPSServerManager.ServerResponse _Response = (string iName, Hashtable iFileList, Hashtable iGET) => 
		{
			if(iFileList == null || iFileList.Count == 0)
			{
				NextTask();
				Debug.LogWarning("file list error");
				return;
			}
			if(m_WorkList == null)
			{
				m_WorkList = new ArrayList();
			}
			
			foreach(DictionaryEntry _Info in iFileList)
			{
				m_WorkList.Add(_Info.Key as string);
				LPSServerManager.Instance.FileRequest(_Info.Value as string, _Info.Key as string, _ReceiveData, iVersionCode);
			}
			
			TeldatiaTrhead.Start(CheckWorkList(iVersionCode));
		};
		LPSServerManager.Instance.ContentRequest(LPSServerManager.ContentCMD.CONTENT_list, null, _Response, iVersionCode);
	}

	IEnumerator CheckWorkList(int iVersionCode)
	{
		while(true)
		{
			if(m_WorkList.Count == 0)
			{
				// The version is saved and the config manager recreated before Work runs again, so
				// the next comparison starts from the reloaded settings.
				PlayerPrefs.SetInt("version", iVersionCode);
				LPSConfigManager.DestroyInstance();
				LPSConfigManager.CreateInstance();				
				Work();
				break;
			}
			yield return null;
		}
	}
}
