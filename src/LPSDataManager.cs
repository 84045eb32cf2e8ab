/*
 * Holds the client-side state. Most values live in PlayerPrefs, either as strings or as ints;
 * device details are read through Android Java classes, and banner and cross sizes are looked up
 * in the config manager's resolution tables. ReadResponse copies a server response onto these
 * properties by name through reflection, using a format table that turns response keys into
 * property names, so public property names form part of that mapping. The ADID, JOYID and
 * LPSInfoID setters record whether the value changed. TimerStart and TimerStop measure the
 * interval used by canShowCross and crossTime. CreateInstance must run before Instance is used,
 * and the size properties also need the config manager's instance.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System;
public class LPSDataManager
{

    /// <summary>
    /// OSID returns the Android value, 1, regardless of the platform running.
    /// </summary>
    public enum eOSID
    {
        Android = 1,
        IOS = 2,
        Web=3,
        Unknow=4,
    }


    /// <summary>
    /// PlayerPrefs keys. Renaming one makes the stored value unreachable and falls back to the
    /// getter's default.
    /// </summary>
    private const string KEY_COUNTRYID="CountryID";
    private const string KEY_ENABLE = "ENABLE";
    private const string KEY_OPEN_TIMES="OPEN_TIMES";
    private const string KEY_CROSS_STATUS="CROSS_STATUS";
    private const string KEY_SHOW_CROSS="SHOW_CROSS";
    private const string KEY_LPS_OPENTIME = "LPS_OPENTIME";
    private const string KEY_ADID = "ADID";
    private const string KEY_JOYID = "JOYID";
    private const string KEY_LPSINFOID = "LPSINFOID";
    private const string KEY_BANNER_LIST = "BANNER_LIST";
    private const string KEY_BANNERCONTEXTHOST = "BANNERCONTEXTHOST";
    private const string KEY_APP_OPEN_TIMES = "APP_OPEN_TIMES";
    //------------Joy-----------
    private const string KEY_JOY_TOTAL_FRAME = "JOY_TOTAL_FRAME";
    private const string KEY_JOY_IMAGE_URL = "JOY_IMAGE_URL";
    private const string KEY_JOY_LINK_URL = "JOY_LINK_URL";
    private const string KEY_JOY_FRAME_GAP = "JOY_FRAME_GAP";
    //--------------------------

    private string m_AppID = string.Empty;
    private string m_LPSID = string.Empty;
    private string m_BannerADID = string.Empty;

    /// <summary>
    /// Set only by the matching setters and kept in memory only, so they are false on a new
    /// instance until a setter runs.
    /// </summary>
    private bool m_NeedUpdateAD;
    private bool m_NeedUpdateJoy;
    private bool m_NeedUpdateLPSInfo;
    /// <summary>
    /// Cache for bannerList, filled on first read from the PlayerPrefs JSON string.
    /// </summary>
    private ArrayList m_BannerList;
    /// <summary>
    /// Start time set by TimerStart. Before TimerStart it is DateTime.MinValue, so the elapsed time
    /// is huge and canShowCross returns true.
    /// </summary>
    private DateTime m_Time;
    private TimeSpan m_CrossTime;

    private LPSDataManager()
    {
        appID = string.Empty;
        LPSID = string.Empty;
    }
    private static LPSDataManager m_Instance=null;
    public static void CreateInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LPSDataManager();
        }
    }
    public static LPSDataManager Instance{
        get{return m_Instance;}
    }
    public static void DestroyInstance()
    {
        m_Instance = null;
        GC.Collect();
    }
    /// <summary>
    /// Returned as a string so that GetValue can report it like any other value. It has no setter,
    /// so SetValue on it throws.
    /// </summary>
    public string isTest {
        get {
            return "false";
        }
    }

    public int OSID {
        get { return (int)eOSID.Android; }
    }

    public string appID
    {
        get 
        { 
            return m_AppID; 
        }
        set 
        {
            m_AppID = value;
        }
    }
    public string LPSID
    {
        get
        {
            return m_LPSID;
        }
        set
        {
            m_LPSID = value;
        }
    }

    public int screenWidth{
        get{return Screen.width;}
    }
    public int screenHeight{
        get{return Screen.height;}
    }

	/// <summary>
	/// Each read creates Java objects and calls a static GetAndroidID on the named Java class with
	/// the current activity. It works only when running on Android.
	/// </summary>
	public string memberID{
		get
		{
			AndroidJavaClass _ajc =  new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject _currentActivity = _ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass _jclass = new AndroidJavaClass("com.teldatia.lps.TeldatiaAndroidIDActivity");
			string _androidID = _jclass.CallStatic<string>("GetAndroidID",_currentActivity);
			return _androidID;
		}
	}

    public string country {
        get {
            return "Unknow";  }
    }

    public string countryID
    {
        get
        {
            return PlayerPrefs.GetString(KEY_COUNTRYID, string.Empty);
        }
        set
        {
            // A null value is stored as "Unknow".
            PlayerPrefs.SetString(KEY_COUNTRYID, value==null?"Unknow":value);
        }
    }

    /// <summary>
    /// Joins board, model and release with underscores; for example, "b", "m" and "4.4" give
    /// "b_m_4.4". It returns empty if any of them is null.
    /// </summary>
    public string userAgent {
        get {
            AndroidJavaClass _buildClass = new AndroidJavaClass("android.os.Build");
            if (_buildClass == null)
                return string.Empty;
            string _board = _buildClass.GetStatic<string>("BOARD");
            string _model = _buildClass.GetStatic<string>("MODEL");

            AndroidJavaClass _VERSIONClass = new AndroidJavaClass("android.os.Build$VERSION");
            if (_VERSIONClass == null)
                return string.Empty;
            string _release = _VERSIONClass.GetStatic<string>("RELEASE");

            if(_board!=null&&_model!=null&&_release!=null)
            return _board+"_"+_model+"_"+_release ;
            else
            return string.Empty;
        }
    }

    public string now {
        get {
            DateTime _now = System.DateTime.Now;
            // No zero padding: month 3 and day 5 give ".../3/5".
            return _now.Year + "/" + _now.Month + "/" + _now.Day;
        }
    }
    //--settings ----------
    public bool canUseLPS{
        // True when enable is "1" and the app has been opened at least openTimes times. With the
        // default "2", one open gives false and two give true. int.Parse throws on a non-numeric
        // openTimes.
        get{return enable=="1"&&!(totalAppOpenTimes<int.Parse(openTimes));}
    }

    public string enable
    {
        get {return PlayerPrefs.GetString(KEY_ENABLE,"0");}
        set {PlayerPrefs.SetString(KEY_ENABLE,value);}
    }

    public int totalAppOpenTimes
    {
        get { return PlayerPrefs.GetInt(KEY_APP_OPEN_TIMES,0); }
        set { PlayerPrefs.SetInt(KEY_APP_OPEN_TIMES,value); }
    }

    public string openTimes
    {
        get {return PlayerPrefs.GetString(KEY_OPEN_TIMES,"2");}
        set {PlayerPrefs.SetString(KEY_OPEN_TIMES,value);}
    }

    public string crossStatus
    {
        get {return PlayerPrefs.GetString(KEY_CROSS_STATUS,"0");}
        set {PlayerPrefs.SetString(KEY_CROSS_STATUS,value);}
    }

    /// <summary>
    /// Compares the seconds since TimerStart with crossOpenSec. The default "0" makes it true at
    /// once.
    /// </summary>
    public bool canShowCross {
        get{
            return (DateTime.Now - m_Time).TotalSeconds >= float.Parse(crossOpenSec);
        }
    }

    public string crossOpenSec
    {
        get {return PlayerPrefs.GetString(KEY_SHOW_CROSS,"0");}
        set { PlayerPrefs.SetString(KEY_SHOW_CROSS, value); }
    }

    public string openSec
    {
        get {return PlayerPrefs.GetString(KEY_LPS_OPENTIME,"3");}
        set { PlayerPrefs.SetString(KEY_LPS_OPENTIME, value); }
    }
    //------------------- 

    //--client version ---------
    public string ADID
    {
        get { return PlayerPrefs.GetString(KEY_ADID,"-1"); }
        // The new value is compared with the stored one before it is overwritten. For example,
        // stored "-1" and new "7" set the flag; setting "7" again clears it.
        set { m_NeedUpdateAD = ADID != value;  
            PlayerPrefs.SetString(KEY_ADID, value);}
    }

    public string BannerADID
    {
        get { return m_BannerADID; }
        set { m_BannerADID = value; }
    }

    public string JOYID
    {
        get { return PlayerPrefs.GetString(KEY_JOYID,"-1"); }
        set { m_NeedUpdateJoy = JOYID != value; 
            PlayerPrefs.SetString(KEY_JOYID, value); }
    }

    public string LPSInfoID
    {
        get { return PlayerPrefs.GetString(KEY_LPSINFOID,"-1"); }
        set { m_NeedUpdateLPSInfo = LPSInfoID != value;
            PlayerPrefs.SetString(KEY_LPSINFOID, value); }
    }
    //---------------------------

    //------------Joy-----------
    public double joyTotalFrame
    {
        // Stored as an int, so 12.7 is saved as 12.
        get { return PlayerPrefs.GetInt(KEY_JOY_TOTAL_FRAME,0); }
        set { PlayerPrefs.SetInt(KEY_JOY_TOTAL_FRAME,(int)value); }
    }
    public string joyImageURL
    {
        get { return PlayerPrefs.GetString(KEY_JOY_IMAGE_URL, string.Empty); }
        set { PlayerPrefs.SetString(KEY_JOY_IMAGE_URL, value); }
    }
    public string joyLinkURL
    {
        get { return PlayerPrefs.GetString(KEY_JOY_LINK_URL, string.Empty); }
        set { PlayerPrefs.SetString(KEY_JOY_LINK_URL, value); }
    }
    public string joyImageLocalPath
    {
        get 
        { 
           return  Application.persistentDataPath + "/Joy/";
        }
    }

    public bool needUpdateAD
    {
        get { return m_NeedUpdateAD; }
    }

    public bool needUpdateJoy
    {
        get { return m_NeedUpdateJoy; }
    }

    /// <summary>
    /// Stored as a float, with a default of 0.1.
    /// </summary>
    public double jojFrameGap
    {
        get { return PlayerPrefs.GetFloat(KEY_JOY_FRAME_GAP,0.1f); }
        set { PlayerPrefs.SetFloat(KEY_JOY_FRAME_GAP, (float)value); }
    }
    //--------------------------

    public bool needUpdateLPSInfo
    {
        get { return m_NeedUpdateLPSInfo; }
    }

    public string bannerContextHost
    {
        get { return PlayerPrefs.GetString(KEY_BANNERCONTEXTHOST, string.Empty); }
        set { PlayerPrefs.SetString(KEY_BANNERCONTEXTHOST, value); }
    }
    public ArrayList bannerList
    {
        // When the stored string decodes to null, the cache stays null and decoding is tried again
        // on each read.
        get {
            if (m_BannerList == null)
            {
                string _bannersStr = PlayerPrefs.GetString(KEY_BANNER_LIST, string.Empty);
                m_BannerList = MiniJSON.jsonDecode(_bannersStr) as ArrayList;
          
            }
            return m_BannerList;
        }
        set {
            m_BannerList = value;
            // Setting null empties only the cache and leaves the stored JSON, so the next read
            // decodes the old list again.
            if (m_BannerList != null)
            {
                PlayerPrefs.SetString(KEY_BANNER_LIST, MiniJSON.jsonEncode(m_BannerList));
            }
        }
    }

    /// <summary>
    /// Reads the property with the given name from the singleton. For example, "now" gives the date
    /// string. An unknown name, or a null value, returns the name itself.
    /// </summary>
    public string GetValue(string iName)
    {
        PropertyInfo _pro = typeof(LPSDataManager).GetProperty(iName);
        if(_pro==null)
            return iName;

        object _result = _pro.GetValue(m_Instance,null);
        if(_result!=null)
            return _result.ToString();
        else
        {
            Debug.LogWarning("return null : "+iName);
            return iName;
        }
    }

    /// <summary>
    /// Unknown names are ignored. A value whose type does not match the property, or a property
    /// without a setter, makes reflection throw.
    /// </summary>
    public void SetValue(string iName,object iValue)
    {
        PropertyInfo _pro = typeof(LPSDataManager).GetProperty(iName);
        if(_pro==null)
            return;
        _pro.SetValue(m_Instance,iValue,null);
    }

    /// <summary>
    /// Builds the screen key, such as "1280x720", and finds its resolution name in
    /// DeviceResolution. That name selects a two-number array from ResolutionDefine. MiniJSON
    /// numbers are doubles, hence the double-then-int casts. It returns Vector2.zero if the key is
    /// unknown.
    /// </summary>
    public Vector2 bastBannerSize {
        get {
            string _key = screenWidth + "x" + screenHeight;
            Hashtable _setting = LPSConfigManager.Instance.GetSettings(LPSConfigManager.JSON_DeviceResolution);

            if (_setting != null && _setting.ContainsKey(_key))
            {
                Hashtable _resolutionSetting = LPSConfigManager.Instance.GetSettings(LPSConfigManager.JSON_ResolutionDefine);
                string _resolutionName = _setting[_key] as string;

                ArrayList _resolultion = _resolutionSetting[_resolutionName] as ArrayList;
                return new Vector2((int)(double)_resolultion[0], (int)(double)_resolultion[1]);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    /// <summary>
    /// The same lookup as bastBannerSize, but the size array comes from CrossSizeDefine.
    /// </summary>
    public Vector2 bastCrossSize
    {
        get
        {
            string _key = screenWidth + "x" + screenHeight;
            Hashtable _setting = LPSConfigManager.Instance.GetSettings(LPSConfigManager.JSON_DeviceResolution);

            if (_setting != null && _setting.ContainsKey(_key))
            {
                Hashtable _resolutionSetting = LPSConfigManager.Instance.GetSettings(LPSConfigManager.JSON_CrossSizeDefine);
                string _resolutionName = _setting[_key] as string;

                ArrayList _resolultion = _resolutionSetting[_resolutionName] as ArrayList;
                return new Vector2((int)(double)_resolultion[0], (int)(double)_resolultion[1]);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Each response key is turned into a property name through iGETFormat. Keys missing from the
    /// format give an empty name, which finds no property, so SetValue skips them.
    /// </summary>
    public void ReadResponse(Hashtable iServerResponse,Hashtable iGETFormat)
    {
        if(iServerResponse==null || iGETFormat==null || iServerResponse.Count==0){
            Debug.LogWarning("Data error");
            return;
        }

        foreach(DictionaryEntry _response in iServerResponse){		
            string _value =	iGETFormat.ContainsKey(_response.Key as string)? iGETFormat[_response.Key]as string:string.Empty;
            SetValue(_value,_response.Value);
        }
    }

    public float crossTime {
        get {
            return (float)m_CrossTime.TotalSeconds;
        }
    }
    /// <summary>
    /// TimerStart marks the start time; TimerStop stores the time elapsed since then, which
    /// crossTime reports in seconds.
    /// </summary>
    public void TimerStart() {
        m_Time = System.DateTime.Now;
    }
    public void TimerStop() {
        m_CrossTime = System.DateTime.Now - m_Time;
    }
}
