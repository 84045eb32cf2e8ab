/*
 * Resolves the content host by DNS and pings its first address as one step of a task chain. A
 * reply within about two seconds of summed frame time runs the next task. A failed lookup or a
 * timeout calls Stop instead. Finish passes the flag to OnUpdateFinish.
 */
using UnityEngine;
using System.Collections;
using System.Net;

public class CheckInternet : TeldatiaUpdateTask
{
	bool m_HasInternet = true;

	public CheckInternet(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}
	protected override void Work()
	{
		TeldatiaTrhead.Start(CheckTeldatiaServer());
	}

	IEnumerator CheckTeldatiaServer()
	{
		float _Timeout = 0;

		string _Host = GetHostName(LPSConfigManager.Instance.ContentHost);
		Ping _Ping = null;
		try
		{
			_Ping = new Ping(Dns.GetHostEntry(_Host).AddressList[0].ToString());
		}
		catch
		{
			_Ping = null;
			m_HasInternet = false;
		}
		if(m_HasInternet)
		{
			while(!_Ping.isDone && _Timeout <= 2.0f)
			{
				_Timeout += Time.deltaTime;
				yield return null;
			}
			if(_Timeout <= 2.0f)
			{
				NextTask();
			}
			else
			{
				//timeout...disable AD
				Stop();
			}
		}
		else
		{
			//Can't not check ping, disable AD
			Stop();
		}
	}

	protected override void Finish()
	{
		if(OnUpdateFinish != null)
		{
			OnUpdateFinish(m_HasInternet);
		}
	}

	private string GetHostName(string iURL)
	{
		iURL = iURL.Replace("//", "/");
		string[] array = iURL.Split('/');
		//http://
		//https://
		return array[1];
	}
}
