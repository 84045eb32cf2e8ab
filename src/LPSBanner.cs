using UnityEngine;
using System.Collections;

// Create an invisible 3D plane given the specified size.
// Set the banner texture.

public class LPSBanner : ITeldatiaLPSBanner {
	private LPSPlane m_Plane;
	private LPSPlane m_Cross;
	private GameObject m_Banner;
	private string m_URL;
	protected bool m_IsInit;
	
	public LPSBanner()
	{
		m_IsInit = true;
		// 建立 Banner
		m_Plane = new LPSPlane( LPSDataManager.Instance.bastBannerSize, "VertexLit" );
		// 建立 Cross
		m_Cross =  new LPSPlane( new Vector2( 64, 64 ), "Transparent/VertexLit" );
		// 設定 Cross 座落於 Banner 前方
		m_Cross.BannerObject.transform.position += m_Cross.BannerObject.transform.forward * 0.1f; 
		// Banner 內含 Cross
		m_Cross.BannerObject.transform.parent = m_Plane.BannerObject.transform;

		// 設定 Banner 點擊事件
		m_Plane.OnClick += OnBannerDown;

		// 設定 CROSS 點擊事件
		m_Cross.OnClick += OnCloseBanner;

		m_Banner = m_Plane.BannerObject;

		// 預設狀態為置於中間
		SetPosition( ( new Vector2( Screen.width, Screen.height ) - m_Plane.GetBannerSize() ) * 0.5f );
		
		// 設定 Cross 圖形
		SetCrossTexture();
		m_IsInit = false;
	}

	public string URL
	{
		get
		{
			return m_URL;
		}

		set
		{
			m_URL = value;
		}
	}

	private void SetCrossTexture ()
	{
		Texture2D l_CrossTexture = ( Texture2D ) Resources.Load( "Image/LPS_Close_Buttom", typeof( Texture2D ) );
		m_Cross.SetTexture (l_CrossTexture);
	}

	void OnCloseBanner()
	{
		CloseBanner();

		LPSDataManager.Instance.TimerStop();
	}
	
	void OnBannerDown()
	{
 		Application.OpenURL( m_URL );
	    TeldatiaTrhead.Start ( ServerReport () );
	}

	/// <summary>
	/// The report is delayed one frame so that it runs after OpenURL has been called.
	/// </summary>
	IEnumerator ServerReport()
	{
		yield return null;

		// 向 Server 發送 報關事件
		LPSServerManager.Instance.ServerRequest( LPSServerManager.ServerCMD.PageViewLog_Type2, string.Empty, null );
	}


	#region Public method ...
	public bool IsOpen()
	{
		return m_Banner.active;
	}

	public void OpenBanner()
	{
		LPSDataManager.Instance.TimerStart();
		m_Banner.SetActiveRecursively( true );
	}
	
	public void CloseBanner()
	{
		m_Banner.SetActiveRecursively( false );
	}

	/// <summary>
	/// The scale is the ratio of the new size to the plane's base size, whatever the scale was
	/// before. For a plane of base size 200, a new size of 400 gives a scale of 2.
	/// </summary>
	public void SetBannerSize( Vector2 iSize )
	{
		// 先找到目前比例
		Vector2 l_Size = m_Plane.GetBannerSize();
		Vector3 l_LocalScale = m_Banner.transform.localScale;
		l_LocalScale.x = iSize.x / l_Size.x;
		l_LocalScale.y = iSize.y / l_Size.y;
		m_Banner.transform.localScale = l_LocalScale;
	}

	public Vector2 GetBannerSize()
	{
		Vector2 l_baSize = m_Plane.GetBannerSize();
		Vector3 l_Size = m_Banner.transform.localScale;
		return new Vector2( l_baSize.x * l_Size.x, l_baSize.y * l_Size.y );
	}

	public void SetPosition( Vector2 iPos )
	{
		m_Plane.SetPosition( iPos );
		Vector2 l_CrosPos = iPos;
		// The cross is placed at the banner's right edge, half over it, and raised by half its
		// height. This uses the plane's base size, so it does not follow any scale set by
		// SetBannerSize.
		l_CrosPos.x = iPos.x + m_Plane.GetBannerSize().x
			- m_Cross.GetBannerSize().x * 0.5f;
		l_CrosPos.y = iPos.y  - m_Cross.GetBannerSize().y * 0.5f;

		m_Cross.SetPosition( l_CrosPos );
	}

	public void SetTexture( Texture iTexture)
	{
		m_Plane.SetTexture( iTexture );
	}

	public void SetBannerURL ( string iURL )
	{
		URL = iURL;
	}

	public bool IsInit()
	{
		return m_IsInit;
	}

	public void SetADID( int iADID)
	{
	}
	#endregion Public method ...
}
