/*
 * Wraps a Unity WWW request. POST gathers form fields. Send starts a coroutine through the thread
 * helper; it issues a plain request when no fields were added and a form POST otherwise, and
 * isDone turns true once the request ends. text, texture, bytes and GET read the WWW object that
 * Send creates, so they need Send first and give complete results only after isDone.
 */
using UnityEngine;
using System.Collections;

public class TeldatiaHttpHelper {
	

	string m_URL;
	WWW		m_WWW;
    Hashtable m_PostArgs;
	bool m_IsDone;

    public TeldatiaHttpHelper(string iURL)
    {
		m_URL = iURL;
		m_WWW = null;
		m_IsDone=false;
    }

	public bool isDone{
		get{return m_IsDone;}
	}

	public string text{
		get{
			if (m_WWW.error != null) {
				Debug.LogWarning (m_WWW.error);
				return string.Empty;
			}else
				return m_WWW.text;
		}
	}

	public Texture texture{
		get{return m_WWW.texture;}
	}

	public byte[] bytes{
		get{return m_WWW.bytes;}
	}

	/// <summary>
	/// The first value given for a name is kept; later calls with the same name are ignored.
	/// </summary>
	public void POST(string iName,string iValue)
	{
        if (m_PostArgs == null)
        {
            m_PostArgs = new Hashtable();
        }

        if (m_PostArgs.ContainsKey(iName) == false)
        {
            m_PostArgs.Add(iName, iValue);
        }
	}

	public string GET(string iPropertyName)
	{
        if (m_WWW.text != null)
        {
            // Reads "name=value" lines; the result runs from after '=' up to the newline or the
            // end, e.g. "a=12\n" gives "12". An absent name gives string.Empty.
            int _startIndex = m_WWW.text.IndexOf(iPropertyName);
            if (_startIndex < 0)
                return string.Empty;
            int _valueStart = m_WWW.text.IndexOf("=", _startIndex);
            int _valueEnd = m_WWW.text.IndexOf("\n", _valueStart);
            if (_valueEnd < 0)
                _valueEnd = m_WWW.text.Length;
            return m_WWW.text.Substring(_valueStart + 1, _valueEnd - _valueStart - 1);
        }
        else
        {
            return string.Empty;
        }
	}

	public void Send()
	{
		// Resetting here lets a helper be sent again and be polled for completion afresh.
		m_IsDone = false;
		TeldatiaTrhead.Start (RunWWW());
	}

    IEnumerator RunWWW()
    {
        if (m_PostArgs == null)
            m_WWW = new WWW(m_URL);
        else
            m_WWW = new WWW(m_URL,GetPostData());
		yield return m_WWW;
		m_IsDone = true;
	}

    WWWForm GetPostData()
    {
        WWWForm _postArg_Form = new WWWForm();

        foreach (DictionaryEntry _key in m_PostArgs)
        {
            _postArg_Form.AddField(_key.Key.ToString(), _key.Value.ToString());
        }

        return _postArg_Form;
    }

    /// <summary>
    /// Built from the same fields as the form POST; with no fields it returns "?".
    /// </summary>
    public string GetPostString()
    {
        // Produces "?k1=v1&k2=v2&", with the trailing '&'.
        string _result = "?";
        if (m_PostArgs != null)
        foreach (DictionaryEntry _key in m_PostArgs)
        {
            Debug.Log(_key.Key + " , " + (_key.Key == null) + " , " + (_key.Value == null));
            _result += _key.Key.ToString() + "=" + _key.Value.ToString() + "&";
        }

        return _result;
    }
}
