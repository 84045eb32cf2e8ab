using UnityEngine;

/// <summary>
/// A banner that LPSManager can open, close, place and fill: the OnGUI banner (BannerOnGUI, and
/// the joystick JoyStickOnGUI) and the 3D plane banner (LPSBanner).
/// </summary>
public interface ITeldatiaLPSBanner
{
	void OpenBanner();
	void CloseBanner();
	bool IsOpen();
	/// <summary>True until the banner has loaded what it draws.</summary>
	bool IsInit();
	void SetTexture( Texture iTexture );
	void SetBannerURL( string iURL );
	void SetPosition( Vector2 iPosition );
	Vector2 GetBannerSize();
}
