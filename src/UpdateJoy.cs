/*
 * Task that, when a joystick update is flagged, requests the joystick info and then downloads its
 * image frames one after another into the local joystick folder. It runs the next task once the
 * frames are done. Frames are named 1.png up to the total frame count, prefixed by the image URL
 * and the local path from the data manager.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class UpdateJoy : TeldatiaUpdateTask 
{
	private string FILE_FORMAT = ".png";

	public UpdateJoy(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}
	
	protected override void Work()
	{
		if(LPSDataManager.Instance.needUpdateJoy)
		{
			Debug.Log("UpdateJoy");
			LPSServerManager.ServerResponse _Response = (string iKey, Hashtable iResponse, Hashtable iGET) => 
				{
					LPSDataManager.Instance.ReadResponse(iResponse, iGET);
					TeldatiaTrhead.Start(DownloadJoyImage());
				};
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.JoyStickInfo, string.Empty, _Response);
		}
		else
		{
			NextTask();
		}
	}

	IEnumerator DownloadJoyImage()
	{
		string _ImageHost = LPSDataManager.Instance.joyImageURL;
		// A frame count of zero or less skips the loop and goes straight to the next task. A frame
		// whose texture is null is logged and not saved.
		int _TotalFrame = (int)LPSDataManager.Instance.joyTotalFrame;
		Debug.Log("Start Download Joy Image, count : " + _TotalFrame);

		if(!Directory.Exists(LPSDataManager.Instance.joyImageLocalPath))
		{
			Directory.CreateDirectory(LPSDataManager.Instance.joyImageLocalPath);
		}
		for(int i = 0; i < _TotalFrame; ++i)
		{
			int _Index = i + 1;

			Debug.Log("DownloadJoyImage: " + _ImageHost + _Index.ToString() + FILE_FORMAT);

			TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(_ImageHost + _Index.ToString() + FILE_FORMAT);
			_Helper.Send();
			while(!_Helper.isDone)
			{
				yield return null;
			}
			//Save File
			
			string _FullLocalPath = LPSDataManager.Instance.joyImageLocalPath + _Index.ToString() + FILE_FORMAT;
			if(_Helper.texture != null)
			{
				Debug.Log("Start Save JOY Texture : " + _FullLocalPath);
				using(FileStream _Stream = File.Open(_FullLocalPath, FileMode.Create))
				{
					using(BinaryWriter _Writer = new BinaryWriter(_Stream))
					{
						_Writer.Write(_Helper.bytes);
						_Writer.Close();
					}
				}
			}
			else
			{
				Debug.Log("texture is null");
			}
		}
		NextTask();
	}
}
