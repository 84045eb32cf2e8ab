/*
 * Sends HTTP requests defined by a server command table and hands each decoded JSON response to a
 * callback. ServerRequest looks up the command's URL, POST and GET tables, fills empty POST fields
 * with the caller's values, and starts HttpRequest as a coroutine. ContentRequest and FileRequest
 * build versioned content-host URLs instead. HttpRequest waits for the reply, calls the callback
 * with the key and GET table, and keeps callbacks in a list so IsWorking reports pending requests.
 * SetServerCommand must run before any request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LPSServerManager
{
	public enum ServerCMD
	{
		LPS_Version,
		Server_Version,
		CountryID,
		BannerPlayList,
		JoyStickInfo,
		LPSInfo,
		PageViewLog_Type1,
		PageViewLog_Type2,
		PageViewLog_Type3,
	}

	public enum ContentCMD
	{
		CONTENT_list,
	}

	public delegate void ServerResponse( 
		string iKey, 
		Hashtable iResponse,  
		Hashtable iGET );

	private const string JSON_URL = "URL";
	private const string JSON_POST = "POST";
	private const string JSON_GET = "GET";

	/// <summary>Proxy 物件
	/// </summary>
	private Hashtable m_ServerCommand = null;
    private readonly float m_Timeout = 3.0f;
	private ArrayList m_RequestList = new ArrayList();

	#region Private methods ...
	private LPSServerManager()
	{
		string l_str_Timeout = LPSConfigManager.Instance.GetSettings( LPSConfigManager.JSON_Init )[ LPSConfigManager.JSON_Init_Timeout ] as string;
		m_Timeout = float.Parse( l_str_Timeout );
	}


	//　為了讓單一程式做多次廣告紀錄的記憶
	private static LPSServerManager m_Instance = null;

	public static void CreateInstance()
	{
		if ( m_Instance == null )
		{
			m_Instance = new LPSServerManager();
		}
	}
		
	/// <summary>Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static LPSServerManager Instance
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

	private IEnumerator HttpRequest(
		string iURL,
		Hashtable iPOST,
		Hashtable iGET,
		string iKey,
		ServerResponse iResponse )
	{
		// The callback is the list entry, so IsWorking stays true until the reply is handled; a
		// null callback still counts.
		m_RequestList.Add( iResponse );
		TeldatiaHttpHelper l_HttpRequest = new TeldatiaHttpHelper ( iURL );
		if ( iPOST != null )
		{
			foreach ( DictionaryEntry _post in iPOST )
			{
				string _Name =  _post.Key as string;
				string _Value = _post.Value as string;
				// Each POST value goes through LPSDataManager.GetValue before it is sent,
				// including values the caller supplied.
				_Value = LPSDataManager.Instance.GetValue( _Value );
				l_HttpRequest.POST( _Name, _Value );
			}
		}

		l_HttpRequest.Send();

		while ( !l_HttpRequest.isDone )
		{
			yield return null;
		}

		// The result is cast to Hashtable, so a body that is not a JSON object gives the callback
		// a null response.
		Hashtable l_Response = MiniJSON.jsonDecode( l_HttpRequest.text ) as Hashtable;
		if ( iResponse != null )
		{
			iResponse ( 
				iKey,
				l_Response,
				iGET );
		}

		m_RequestList.Remove( iResponse );
	}

	/// <summary>取出 JSON 內定義之 Command
	/// </summary>
	/// <returns>
	/// The server command.
	/// </returns>
	private string GetServerCommand(
		ServerCMD iCommand,
		out Hashtable oPOST,
		out Hashtable oGET )
	{
		string l_URL;

		GetCommand ( iCommand.ToString(), out l_URL, out oPOST, out oGET );

		// Server command URLs are relative to LPSHost.
		return LPSConfigManager.Instance.LPSHost + l_URL;
	}

	private string GetContentCommand(
		ContentCMD iCommand,
		out Hashtable oPOST,
		out Hashtable oGET,
		int iVersionCode )
	{
		string l_URL;

		GetCommand ( iCommand.ToString(), out l_URL, out oPOST, out oGET );

		return GetContentCommand( l_URL, iVersionCode );
	}

	private string GetContentCommand(
		string iFileName,
		int iVersionCode )
	{
		// With version 12 and file list.json, the URL is ContentHost followed by 12/list.json.
		return LPSConfigManager.Instance.ContentHost + iVersionCode.ToString() + "/" + iFileName;
	}

	private void GetCommand(
		string iCommandKey,
		out string oURL,
		out Hashtable oPOST,
		out Hashtable oGET )
	{
		oURL = null; 
		oPOST = null; 
		oGET = null;

		Hashtable l_Command = null;

		if ( m_ServerCommand.ContainsKey( iCommandKey ) )
		{
			l_Command = m_ServerCommand[ iCommandKey ] as Hashtable;	
		}

		if ( l_Command.ContainsKey( JSON_URL ) )
		{
			oURL = l_Command[ JSON_URL ] as string;
		}

		if ( l_Command.ContainsKey( JSON_POST ) )
		{
			oPOST = l_Command[ JSON_POST ] as Hashtable;
		}

		if ( l_Command.ContainsKey( JSON_GET ) )
		{
			oGET = l_Command[ JSON_GET ] as Hashtable;
		}
	}
	#endregion Private methods ...

	#region Public methods ...

	public bool IsWorking
	{
		get
		{
			return m_RequestList.Count != 0;
		}
	}

	public void ServerRequest(
		ServerCMD iCommand,
		string iKey,
		ServerResponse iResponse )
	{
		// A null params array skips the substitution block, so the command's POST table is sent as
		// defined.
		ServerRequest( iCommand, iKey, iResponse, null );
	}

	public void ServerRequest(
		ServerCMD iCommand,
		string iKey,
		ServerResponse iResponse,
		params string[] iPOST)
	{
		Hashtable l_POST = null;
		Hashtable l_GET = null; 
		string l_URL = GetServerCommand ( iCommand, out l_POST, out l_GET );

		// iPOST 不為 null 代表希望達成傳入參數的替換
		if ( iPOST != null )
		{
			// The values go into a copy, so the command's own POST table keeps its empty fields.
			l_POST = new Hashtable( l_POST );
			// 是否已完成替換
			int l_i = 0;
			// 將傳入參數替換至定義內之 POST
			foreach ( object _Key in new ArrayList( l_POST.Keys ) )
			{
				// Fields with a value keep it; empty or null ones take the caller's values in the
				// table's key order. With empty fields a and b and arguments 5 and 9, the first
				// one met gets 5 and the next gets 9, and the loop stops once the arguments run
				// out.
				object _Value = l_POST[ _Key ];

				// 若定義與指定參數不為空, POST 已指定或不適合替換
				if ( _Value != null && _Value.ToString().Length != 0 )
				{
					continue;
				}

				// 替換這次的 POST 定義
				l_POST[ _Key ] = iPOST[ l_i ];

				// 結束檢查
				if ( ++l_i >= iPOST.Length )
				{
					// Empty fields past the supplied arguments stay empty.
					break;
				}

			}
		}

		TeldatiaTrhead.Start( HttpRequest ( l_URL, l_POST, l_GET, iKey, iResponse ) );
	}

	public void ContentRequest(
		ContentCMD iCommand,
		string iKey,
		ServerResponse iResponse,
		int iVersionCode )
	{
		Hashtable l_POST = null;
		Hashtable l_GET = null;
		string l_URL = GetContentCommand ( iCommand, out l_POST, out l_GET, iVersionCode );

		TeldatiaTrhead.Start( HttpRequest ( l_URL, l_POST, l_GET, iKey, iResponse ) );
	}

	public void FileRequest(
		string iFileName,
		string iKey,
		ServerResponse iResponse,
		int iVersionCode )
	{
		Hashtable l_POST = null;
		Hashtable l_GET = null;
		string l_URL = GetContentCommand ( iFileName, iVersionCode );

		// Files use the same host and version path as content commands, with no POST or GET
		// tables.
		TeldatiaTrhead.Start( HttpRequest ( l_URL, l_POST, l_GET, iKey, iResponse ) );
	}

	/// <summary>設定由 Server 而來之定義
	/// </summary>
	public void SetServerCommand
	( 
		Hashtable iServerCommand
	)
	{
		// The table is kept by reference, so later changes to it affect later requests.
		m_ServerCommand = iServerCommand;
	}

	#endregion Public methods ...
}
