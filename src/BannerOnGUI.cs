/*
 * Draws a banner texture and an optional close cross with Unity's immediate-mode GUI, behind the
 * same interface LPSManager uses for its banners. Start runs the overridable OnStart coroutine and
 * clears m_IsInit when it ends, so callers can poll IsInit. OnGUI draws only while the banner is
 * opened and has a texture. Clicking the cross closes the LPS, stops the timer and sends a
 * PageViewLog_Type1 request with the cross time. Clicking the banner sends PageViewLog_Type2 and
 * opens m_URL.
 */
using UnityEngine;
using System.Collections;

public class BannerOnGUI : MonoBehaviour, ITeldatiaLPSBanner
{
  	protected Texture m_BannerTexture = null;
	private Texture m_CrossTexture = null;
	protected bool m_GUIEnable = false;
	protected Rect m_BannerRect = new Rect( 0, 0, 0, 0 );
	private Rect m_CrossRect = new Rect( 0, 0, 0, 0 );
    protected string m_URL = string.Empty;
    protected GUIStyle m_Style = new GUIStyle();
	/// <summary>
	/// Starts true so IsInit reports busy from construction until Start's coroutine finishes.
	/// </summary>
	protected bool m_IsInit = true;
	
	private IEnumerator Start()
	{
		m_IsInit = true;
		yield return StartCoroutine( OnStart() );
		m_IsInit = false;
	}

	protected virtual IEnumerator OnStart()
	{
		m_Style.alignment = TextAnchor.MiddleCenter;
        DontDestroyOnLoad(gameObject);

		string l_FileName =	LPSConfigManager.Instance.GetSettingValue( LPSConfigManager.JSON_Init, "corsstexture" );
		m_CrossTexture = Resources.Load( l_FileName, typeof( Texture2D ) ) as Texture2D;

		if ( m_CrossTexture != null )
        {
			Vector2 l_CrossSize = LPSDataManager.Instance.bastCrossSize;
			m_CrossRect.width = l_CrossSize.x;
			m_CrossRect.height = l_CrossSize.y;
        }

		if ( LPSConfigManager.Instance.UseDeviveResolution )
		{
			Vector2 l_BastSize = LPSDataManager.Instance.bastBannerSize;
			SetBannerSize( l_BastSize );
		}

		MiddleCenter();
		yield return null;
	}

	void OnGUI()
	{
		if ( m_GUIEnable == false || 
		     m_BannerTexture == null )
		{
			return;
		}

		// A very low depth draws this GUI in front of other OnGUI layers.
		GUI.depth = -10000;

		GUI.DrawTexture( m_BannerRect, m_BannerTexture );

		if ( m_CrossTexture != null && LPSDataManager.Instance.canShowCross )
		{
			GUI.DrawTexture( m_CrossRect, m_CrossTexture );

			// The invisible button over the cross is checked before the banner button, and the
			// return keeps one click from also triggering the banner.
			if ( GUI.Button (m_CrossRect, string.Empty, m_Style )  )
	        {
				LPSManager.Instance.CloseLPS();
				LPSDataManager.Instance.TimerStop();

				// 向 Server 發送 關閉廣告事件
				string l_StayTime = LPSDataManager.Instance.crossTime.ToString();
				LPSServerManager.Instance.ServerRequest( LPSServerManager.ServerCMD.PageViewLog_Type1, string.Empty, null, l_StayTime );
				return;
			}
		}

		if ( GUI.Button( m_BannerRect, string.Empty, m_Style ) )
		{
			LPSServerManager.Instance.ServerRequest( LPSServerManager.ServerCMD.PageViewLog_Type2, string.Empty, null );
			Application.OpenURL( m_URL );
		}
	}

	#region Private methods ...
	protected void MiddleCenter()
	{
		// Banner 置中
		m_BannerRect.x = ( Screen.width - m_BannerRect.width ) * 0.5f;
		m_BannerRect.y = ( Screen.height - m_BannerRect.height ) * 0.5f;

		// Cross 置於右上角
		m_CrossRect.x = m_BannerRect.x + m_BannerRect.width - m_CrossRect.width* 0.5f - 4;
		m_CrossRect.y = m_BannerRect.y - m_CrossRect.height * 0.5f;
	}
	#endregion Private methods ...

	#region Public methods ...

	public void OpenBanner()
	{
		m_GUIEnable =  true;
		LPSDataManager.Instance.TimerStart();
	}

	public void CloseBanner()
	{
 		m_GUIEnable = false;
	}

	public void SetBannerSize( Vector2 iSize )
	{
		m_BannerRect.width = iSize.x;
		m_BannerRect.height = iSize.y;
	}

	public Vector2 GetBannerSize()
	{
		return new Vector2( m_BannerRect.width, m_BannerRect.height );
	}

	public void SetPosition( Vector2 iPos )
	{
		m_BannerRect.x = iPos.x;
		m_BannerRect.y = iPos.y;
	}

	public void SetTexture( Texture iTexture )
	{
		m_BannerTexture = iTexture;
		// Only a zero width or height counts as unset, so a size from OnStart or SetBannerSize is
		// kept and the banner is not re-centered.
		if ( m_BannerRect.width == 0 || m_BannerRect.height == 0 )
		{
			if ( m_BannerTexture != null )
			{
				m_BannerRect.width = m_BannerTexture.width;
				m_BannerRect.height = m_BannerTexture.height;

				if ( m_CrossRect.width == 0 || m_CrossRect.height == 0 )
				{
					m_CrossRect.width = 60;
					m_CrossRect.height = 60;
				}

				MiddleCenter();
			}
		}
	}

	public bool IsOpen()
	{
		return m_GUIEnable;
	}

	public void SetBannerURL( string iURL )
	{
		m_URL = iURL;
	}

	public bool IsInit()
	{
		return m_IsInit;
	}

	#endregion Public methods ...
} 
