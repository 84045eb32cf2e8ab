/*
 * Runs the LPS ad system as a singleton. Creating it sets up the data, config and server
 * singletons and starts a chain of update tasks headed by a network check. Whether or not that
 * check reports an error, the closing task is then started, and its finish runs InitLPSManager.
 * That method builds the banner and joystick, waits until neither is initializing and clears the
 * updating flag. After that, OpenLPS shows the next banner in a rotation saved in PlayerPrefs and
 * closes it after a timeout. Any error recorded during the update makes OpenLPS and OpenJoyStick
 * do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>管理 LPS 的運作
/// </summary>
public class LPSManager
{
	private const string KEY_BannerPlayIndex = "PLAY_INDEX";

	public delegate void EventHandler();

	private LPSManager (
		string iLPSID,
		string iAppID,
		bool iUseOnGUI )
	{
		m_UseOnGUI = true;
		LPSDataManager.CreateInstance();
		LPSConfigManager.CreateInstance();

		Hashtable l_Server_Command = LPSConfigManager.Instance.GetSettings( LPSConfigManager.JSON_ServerCommand );
		LPSServerManager.CreateInstance();
		LPSServerManager.Instance.SetServerCommand( l_Server_Command );
		LPSDataManager.Instance.appID = iAppID;
		LPSDataManager.Instance.LPSID = iLPSID;
        // An exception thrown while the chain is starting still ends the update, through
        // OnNetworkException, so IsUpdating does not stay true and the banners exist.
        try
		    { CheckUpdate(); }
        catch (Exception e)
        {
            OnNetworkException(e);
        }

		// Counted each time a manager is built; CreateInstance builds one only while none exists.
		LPSDataManager.Instance.totalAppOpenTimes++;
	}

	//　為了讓單一程式做多次廣告紀錄的記憶
	private static LPSManager m_Instance = null;

	public static void CreateInstance(
		string iLPSID,
		string iAppID,
		bool iUseOnGUI = false )
	{
		if ( m_Instance == null )
		{
			m_Instance = new LPSManager( iLPSID, iAppID, iUseOnGUI );
		}
	}
		
	/// <summary>Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static LPSManager Instance
	{
		get
		{
			return m_Instance;
		}
	}
	
	public static void DestroyInstance()
	{
		m_Instance = null;
		GC.Collect();
	}

	public event EventHandler OnBannerClose;

	#region Private methods ...
	/// <summary>初始化LPSManager
	/// </summary>
	private IEnumerator InitLPSManager()
	{
		if ( m_UseOnGUI )
		{
			GameObject l_Banner = new GameObject( "LPSBanner" );
			m_Banner = l_Banner.AddComponent<BannerOnGUI>();
		}
		else
		{
			m_Banner = new LPSBanner();
		}

		GameObject l_JoyStick = new GameObject( "JoyStick" );
		m_JoyStick = l_JoyStick.AddComponent<JoyStickOnGUI>();

		m_Banner.CloseBanner();

		// Both objects start their loading on their own; polling IsInit holds back UpdateFinish,
		// and so keeps IsUpdating true, until both are ready.
		while ( m_JoyStick.IsInit() || m_Banner.IsInit() )
		{
			yield return null;
		}

		UpdateFinish();
	}

	/// <summary>初始化Banner
	/// </summary>
	private IEnumerator InitBanner( 
		ITeldatiaLPSBanner iBanner )
	{
		// The stored index is the banner shown last time and is advanced before use: with 3
		// banners and a stored 2, index 0 is shown next and 0 is saved.
		int l_PlayIndex = PlayerPrefs.GetInt( KEY_BannerPlayIndex, 0 );
		ArrayList l_BannerList = LPSDataManager.Instance.bannerList; 
		if ( l_BannerList == null || l_BannerList.Count == 0 )
		{
			// With no banners an error is marked, which makes later OpenLPS and OpenJoyStick calls
			// return at once.
			m_error = true;
			yield break;	
		}

		++l_PlayIndex;

		if ( l_PlayIndex >= l_BannerList.Count )
		{
			l_PlayIndex = 0;
		}
		PlayerPrefs.SetInt( KEY_BannerPlayIndex, l_PlayIndex );

		Hashtable l_BannerInfo = l_BannerList[ l_PlayIndex ] as Hashtable;
		if ( l_BannerInfo == null )
		{
			yield break;
		}

		string l_File = Application.persistentDataPath + "/" + l_BannerInfo[ "img_file" ];
		WWW l_Loader = new WWW ( "file:///" + l_File );
		yield return l_Loader;
		// A missing or unreadable image leaves the banner's previous texture and URL in place.
		if ( l_Loader.texture == null)
		{
			l_Loader.Dispose();
			yield break;
		}

		LPSDataManager.Instance.BannerADID = l_BannerInfo[ "ad_id" ].ToString();

		iBanner.SetTexture( l_Loader.texture );

		iBanner.SetBannerURL( l_BannerInfo[ "http_url" ] as string );
		l_Loader.Dispose();
	}

	private bool m_IsNetworkException = false;

	private void OnNetworkException( Exception e )
	{
		m_IsNetworkException = true;
		// As on a failed CheckInternet: the error is marked and the banners are still built, and
		// InitLPSManager ends the update once they are.
		m_error = true;
		TeldatiaTrhead.Start( InitLPSManager() );
		Debug.Log("OnNetworkException:/n" + e);
	}


	/// <summary>檢查網路狀態並且更新現有資料
	/// </summary>
	private void CheckUpdate( )
	{
		// Set before the chain starts, so IsUpdating is true until UpdateFinish runs.
		m_IsWorking = true;
		LastUpdate _EndUpdate = new LastUpdate( null );
		_EndUpdate.OnUpdateFinish = delegate( object[] iParmas ) {
			TeldatiaTrhead.Start( InitLPSManager() );
		};

		// 檢查網路連線情況，檢查方式為向程式指定之網址是否可連線，如連線(網路可用)執行更新其他資料之過程
		CheckInternet _Check  = new CheckInternet
		( 
			new UpdateUserInfo 
			( 
				new UpdateLPSClient
				(
					new UpdataVersionCode
					(
						new UpdateLPSInfo 
						(
							new UpdateBannerList 
							(
								new UpdateBannerContext
								(
									new UpdateJoy( _EndUpdate )
								)
							)
						)
					)
				)
			) 
		);
		_Check.OnUpdateFinish = delegate( object[] iParmas ) 
			{ 
				// A non-empty parameter array from the network check is taken as a failure.
				if ( iParmas != null && iParmas.Length > 0 )
				{
					m_error = true;
					Debug.LogWarning( "network error" );	
				}
				
				_EndUpdate.Start(); 
			};
		_Check.Start();
	}

	private void UpdateFinish()
	{
		m_IsWorking = false;
		Debug.Log( "UpdateFinish" );
	}

	private class LastUpdate : TeldatiaUpdateTask
	{
		public LastUpdate( TeldatiaUpdateTask iNextTask ) : base( iNextTask ) {}

		protected override void Work ()
		{
			NextTask();
		}
	}
	#endregion  Private methods ...
	#region Public methods ...

	public bool IsOpenLPS()
	{
		return m_Banner.IsOpen();
	}

	public bool IsUpdating()
	{
		return m_IsWorking;
	}

	public void OpenLPS( float iActiveTime = -1 )
	{
		if ( m_error == true ) 
		{
			return;
		}

		// An already open banner is left as it is, and its close timer keeps running.
		if ( m_Banner.IsOpen() == true )
		{
			return;
		}

		if ( LPSDataManager.Instance.canUseLPS == false )
		{
			CloseLPS();
			return;
		}

		// The image load inside InitBanner waits on a yield, so the banner can be opened before
		// its new texture and URL are set.
		TeldatiaTrhead.Start( InitBanner( m_Banner ) );

		m_Banner.OpenBanner();

		if ( iActiveTime < 0 )
		{
			// A negative time means the configured openSec is used; int.Parse throws if that value
			// is not an integer.
			iActiveTime = int.Parse( LPSDataManager.Instance.openSec );
		}

		TeldatiaTrhead.Start( ShowBanner( iActiveTime ) );
	}

	public void CloseLPS()
	{
		m_Banner.CloseBanner();

		if ( OnBannerClose != null )
		{
			OnBannerClose();
		}
	}

	public void OpenJoyStick(
		Vector2 iPos )
	{
		if ( m_error == true ) 
		{
			return;
		}

		m_JoyStick.SetPosition( iPos );
		m_JoyStick.OpenBanner();
	}

	public void CloseJoyStick()
	{
		m_JoyStick.CloseBanner();
	}
	public void SetPosition( Vector2 iPosition )
	{
		m_Banner.SetPosition( iPosition );
	}

	public void OpenMoreGame()
	{
	}

	public Vector2 GetJoyStickSize()
	{
		// Null until InitLPSManager has run, so a zero size is returned while updating.
		if ( m_JoyStick == null )
		{
			return Vector2.zero;
		}

		return m_JoyStick.GetBannerSize();
	}
	#endregion  Public methods ...

	private bool  m_IsWorking = false;  //　更新資料程序中...

	private bool m_error = false;

	private ITeldatiaLPSBanner m_Banner = null;

	private ITeldatiaLPSBanner m_JoyStick = null;

	private bool m_UseOnGUI = false;

	/// <summary>Counts the OpenLPS showings, so a timer only closes the showing that started it.
	/// </summary>
	private int m_ShowCount = 0;

	/// <summary>
	/// Closes the banner after iTime seconds, unless OpenLPS has shown it again since.
	/// </summary>
	private IEnumerator ShowBanner( float iTime )
	{
		// Each call takes a new number; if OpenLPS shows the banner again before this wait ends,
		// the numbers differ and only the latest timer closes it.
		int l_ShowCount = ++m_ShowCount;
		yield return new WaitForSeconds( iTime );
		if ( l_ShowCount == m_ShowCount )
			CloseLPS();
	}
}
