/*
 * Task that runs when the data manager flags an ad update. It downloads, one at a time, each
 * banner image in the banner list that is not yet in the local banner folder, then runs the next
 * task. Each file name from the list is checked to stay inside that folder before use. Failed
 * downloads are logged and skipped.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class UpdateBannerContext : TeldatiaUpdateTask 
{
	public UpdateBannerContext(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
		
	}

	protected override void Work()
	{
		if(LPSDataManager.Instance.needUpdateAD)
		{
			TeldatiaTrhead.Start(CheckContext());
		}
		else
		{
			NextTask();
		}
	}

	IEnumerator CheckContext()
	{
		string _LocalPath = LPSConfigManager.Instance.localBannerPath;
		ArrayList _BannerList = LPSDataManager.Instance.bannerList;

		string _ServerHost = LPSDataManager.Instance.bannerContextHost;

		if(_BannerList != null)
		{
			foreach(Hashtable _BannerInfo in _BannerList)
			{
				string _FileName = _BannerInfo["img_file"] as string;

				string _FullLocalPath = _LocalPath + _FileName;
				if(!IsInsideFolder(_LocalPath, _FullLocalPath))
				{
					Debug.Log("invalid banner file name : " + _FileName);
				}
				else if(!File.Exists(_FullLocalPath))
				{
					TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(_ServerHost + _FileName);
					_Helper.Send();

					while(!_Helper.isDone)
					{
						yield return null;
					}
					if(_Helper.texture != null)
					{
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
				else
				{
					Debug.Log(_FullLocalPath + ":    OK!!");
				}
			}
		}

		NextTask();
	}

	private static bool IsInsideFolder(string iBasePath, string iFullPath)
	{
		try
		{
			// For a base ending in a separator, such as "/data/banner/", appending "_" lets
			// GetDirectoryName return "/data/banner". The separator is then restored so
			// "/data/bannerX" cannot match. A name like "../x.png" resolves outside the root and
			// fails, and an empty name fails the length check.
			string _Root = Path.GetDirectoryName(Path.GetFullPath((iBasePath ?? string.Empty) + "_"));
			if(string.IsNullOrEmpty(_Root))
			{
				return false;
			}
			if(!_Root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !_Root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				_Root += Path.DirectorySeparatorChar;
			}
			string _Full = Path.GetFullPath(iFullPath);
			return _Full.StartsWith(_Root, System.StringComparison.Ordinal) && _Full.Length > _Root.Length;
		}
		catch(System.Exception)
		{
			return false;
		}
	}
}
