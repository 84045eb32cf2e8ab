/*
 * Plays a looping frame animation as a clickable GUI button, reusing BannerOnGUI's rect, style and
 * open state. OnStart loads numbered PNG frames one at a time from a local path, skips any that
 * fail, and sizes the rect from the first frame that loaded; IsInit stays true until every load
 * has finished. A click opens the link URL with user and screen data appended as a POST-style
 * string.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

class JoyStickOnGUI : BannerOnGUI 
{
	List<Texture> m_JoyTextures;
	int m_PlayIndex;
	float m_GapTime;
	float m_FrameSleepTime;

	protected override IEnumerator OnStart()
	{
		m_IsInit = true;

		// The null check makes a second OnStart run skip loading.
		if ( m_JoyTextures == null )
		{
        	DontDestroyOnLoad(gameObject);
			m_JoyTextures = new List<Texture>();


			int l_TextureCount = (int)LPSDataManager.Instance.joyTotalFrame;
			m_GapTime = (float)LPSDataManager.Instance.jojFrameGap;
			m_FrameSleepTime = 0;
			
			for ( int l_i = 0; l_i < l_TextureCount; ++l_i )
			{
				// Frames are numbered from 1: with a count of 3 the files are 1.png, 2.png and
				// 3.png under the local path.
				string l_Path = "file:///" + LPSDataManager.Instance.joyImageLocalPath + ( l_i + 1 ) + ".png";
				
				TeldatiaHttpHelper l_Helper = new TeldatiaHttpHelper ( l_Path );
				l_Helper.Send();
				while ( !l_Helper.isDone )
				{
					yield return null;
				}
				
				if ( l_Helper.texture != null) 
				{
					m_JoyTextures.Add( l_Helper.texture );
				}
			}
			
			if ( m_JoyTextures.Count != 0 )
			{
				SetBannerSize( new Vector2(  m_JoyTextures[ 0 ].width, m_JoyTextures[ 0 ].height ) );
			}
		}
		
		m_IsInit = false;
	}

	void OnGUI()
	{
		if ( m_GUIEnable == false ||
		     m_JoyTextures.Count == 0 )
		{
			return;
		}

		// The reset frame adds no time, so each frame is held slightly longer than the gap. Only
		// the repaint counts, since OnGUI runs for each event of a frame.
		if ( m_FrameSleepTime >= m_GapTime && Event.current.type == EventType.Repaint )
		{
			m_FrameSleepTime = 0;
			if ( ++m_PlayIndex >= m_JoyTextures.Count )
			{
				m_PlayIndex = 0;
			}
		}
		else if ( Event.current.type == EventType.Repaint )
		{
			m_FrameSleepTime +=  Time.deltaTime;
		}
		
		if (GUI.Button(m_BannerRect, m_JoyTextures[ m_PlayIndex ], m_Style))
		{
			TeldatiaHttpHelper l_http = new TeldatiaHttpHelper( string.Empty );
			l_http.POST( "lps_id", LPSDataManager.Instance.LPSID );
			l_http.POST( "member_id", LPSDataManager.Instance.memberID );
			l_http.POST( "country_id", LPSDataManager.Instance.countryID );
			l_http.POST( "ua", LPSDataManager.Instance.userAgent );
			l_http.POST( "width", LPSDataManager.Instance.screenWidth.ToString() );
			l_http.POST( "height", LPSDataManager.Instance.screenHeight.ToString() );

			Application.OpenURL( LPSDataManager.Instance.joyLinkURL + l_http.GetPostString() );
		}
	}
} 
