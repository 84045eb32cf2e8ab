/*
 * Loads JSON settings files from the app's persistent data folder into memory and serves values
 * from them. On a first run, when no local version is stored, the constructor first copies each
 * file named by the file list from Resources into persistentDataPath. It then reads the file list
 * and every named file back from disk, keeping each decoded table under the list's key. Getters
 * look values up by settings key and entry key, and SaveSettings replaces a table and rewrites its
 * file. CreateInstance must run first, because Instance is null until then.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Reflection;

public class LPSConfigManager{


    public const string JSON_FILELIST = "FileList";

    public const string JSON_Init = "Init";
    public const string JSON_Init_Version = "version";
    public const string JSON_Init_Host = "host";
    public const string JSON_Init_Content = "contentserver";
    public const string JSON_Init_Timeout = "timeout";
    public const string JSON_Init_UseDeviveResolution = "UseDeviveResolution";//用本地設定檔 讀取圖片大小

    public const string JSON_ServerCommand = "ServerCommand";



    public const string JSON_ResolutionDefine = "ResolutionDefine";
    public const string JSON_DeviceResolution = "DeviceResolution";
    public const string JSON_CrossSizeDefine = "CrossSizeDefine";

    public const string KEY_version_version = "version";


    /// <summary>
    /// Maps each settings key, such as JSON_Init, to the file name it is stored under, as decoded
    /// from the file list.
    /// </summary>
    private Hashtable m_FileList = new Hashtable();
    /// <summary>
    /// Maps each settings key to the Hashtable decoded from its file.
    /// </summary>
    private Hashtable m_Settings = new Hashtable();

    /// <summary>
    /// Sentinel meaning "no version": the default for the stored local version and the result of
    /// versionCode when the entry is absent.
    /// </summary>
    private const int NULL = -1;

    private const string PATH_SETTING = "Teldatia/LPS/";
    private const string FILE_SETTINGS = "LPS_FileList";

    private const string LOCAL_VERSION_KEY = "TELDATIA_LPS_LOCAL_VERSION";

    /// <summary>
    /// The defaults must be copied before LoadSetting, because LoadSetting reads only from
    /// persistent storage. A later version change does not copy the defaults again; only the first
    /// run does.
    /// </summary>
    private LPSConfigManager()
    {
        int _localVersion = PlayerPrefs.GetInt(LOCAL_VERSION_KEY, NULL);
        if (_localVersion == NULL)//判斷第一  執行
        {
            ReadDefaultSettings();
        }

        LoadSetting();

        // Example: a stored version of 3 with a settings version of "4" stores 4. On a first run
        // the stored value is -1, so it is written whenever the settings hold a version.
        if (_localVersion != versionCode)//判斷是否為新版本
        {
            PlayerPrefs.SetInt(LOCAL_VERSION_KEY, versionCode);
        }
    }

    private static LPSConfigManager m_Instance=null;
    public static void CreateInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LPSConfigManager();
        }

    }

    public static LPSConfigManager Instance
    {
        get { return m_Instance; }
    }
    /// <summary>
    /// Dropping the reference makes the next CreateInstance build a new manager that reads every
    /// file again.
    /// </summary>
    public static void DestroyInstance()
    {
        m_Instance = null;
        GC.Collect();
    }

    public string localBannerPath{
        get{return Application.persistentDataPath+"/";}
    }

    /// <summary>
    /// int.Parse throws if the stored version is not numeric.
    /// </summary>
    public int versionCode
    {
        get
        {
            string _version = GetSettingValue(JSON_Init, KEY_version_version);
           return _version==null?NULL:int.Parse(_version);
        }
    }

    public string LPSHost{
        get{return GetSettingValue(JSON_Init,JSON_Init_Host);}
    }

    /// <summary>
    /// Any casing of "true" counts, so "True" gives true; a missing entry gives false.
    /// </summary>
    public bool UseDeviveResolution
    {
        get
        {
            string _temp = GetSettingValue(JSON_Init, JSON_Init_UseDeviveResolution);
            if (_temp == null)
                return false;
            else
               return _temp.ToUpper() == "TRUE";
        }
    }

    public string ContentHost{
        get{return GetSettingValue(JSON_Init,JSON_Init_Content);}
    }
    
    /// <summary>
    /// Decodes the file list from Resources and writes each listed file that exists there into
    /// persistent storage. Names with no matching resource are skipped.
    /// </summary>
    private void ReadDefaultSettings()
    {
        CheckFolder(GetFullPath(PATH_SETTING));
        TextAsset _configFile = Resources.Load(PATH_SETTING + FILE_SETTINGS, typeof(TextAsset)) as TextAsset;
        m_FileList = MiniJSON.jsonDecode(_configFile.text) as Hashtable;
        foreach (DictionaryEntry _settingFiles in m_FileList)
        {
            _configFile = Resources.Load(PATH_SETTING + _settingFiles.Value, typeof(TextAsset)) as TextAsset;
            if (_configFile != null)
            {
                WriteSetting(_settingFiles.Value as string, _configFile.text);
            }
        }
    }

    /// <summary>
    /// FileMode.Create overwrites any existing file completely.
    /// </summary>
    private void WriteSetting(string iFileName,string iJSON)
    {
        Debug.Log("write:"+GetFullPath(PATH_SETTING + iFileName));
        using (FileStream fsWrite = File.Open(GetFullPath(PATH_SETTING + iFileName), FileMode.Create))
        {
            using (StreamWriter sw = new StreamWriter(fsWrite))
            {
                sw.Write(iJSON);
                sw.Close();
            }
        }
    }

    /// <summary>
    /// m_Settings.Add throws on a key that is already present, so this can run only once on an
    /// instance.
    /// </summary>
    private void LoadSetting()
    {
        string _configFile = FILE_SETTINGS;
        m_FileList = ReadSetting(PATH_SETTING + _configFile) as Hashtable;

        foreach (DictionaryEntry _settingFiles in m_FileList)
        {
            _configFile = PATH_SETTING + _settingFiles.Value;
            m_Settings.Add(_settingFiles.Key, ReadSetting(_configFile));
        }
    }

    /// <summary>
    /// File.Open with FileMode.Open throws if the file is missing. The result is whatever MiniJSON
    /// decodes, which is not always a Hashtable.
    /// </summary>
    private object ReadSetting(string iPath)
    {
        Debug.Log("read settings: "+GetFullPath(iPath));

        using (FileStream fsRead = File.Open(GetFullPath(iPath), FileMode.Open))
        {
            using (StreamReader sr = new StreamReader(fsRead))
            {
                string _json = sr.ReadToEnd();

                sr.Close();
                return MiniJSON.jsonDecode(_json);
            }
        }
    }

    private void CheckFolder(string iPath)
    {
        if (!Directory.Exists(iPath))
        {
            Directory.CreateDirectory(iPath );
        }
    }

    private string GetFullPath(string iLocalPath)
    {
        return Application.persistentDataPath + "/" + iLocalPath;
    }

    /// <summary>
    /// Returns null when the key is unknown or its decoded value is not a Hashtable.
    /// </summary>
    public Hashtable GetSettings(string iSettingName)
    {
        return m_Settings[iSettingName] as Hashtable;
    }

    /// <summary>
    /// The (string) cast throws if the stored value is not a string, such as a number that MiniJSON
    /// decoded.
    /// </summary>
    public string GetSettingValue(string iSettingFile,string iKey)
    {
        Hashtable _dataTable = GetSettings(iSettingFile);
        if (_dataTable == null)
            return null;

        if (_dataTable.ContainsKey(iKey))
            return (string)_dataTable[iKey];
        else
            return null;
    }

    /// <summary>
    /// Finds a public static Parse(string) on T by reflection; for example, with T as int, "30"
    /// gives 30. A missing key, or a T with no such method, gives default(T).
    /// </summary>
    public static T GetSettingValue<T>(Hashtable iHashtable, string iKey)
    {
       
        if (iHashtable.ContainsKey(iKey))
        {
            Type _type = typeof(T);
            MethodInfo _methodInfo = _type.GetMethod("Parse", new Type[] { typeof(string) });
            if (_methodInfo == null)
                return default(T);

            object _v = _methodInfo.Invoke(null, new object[] { iHashtable[iKey] as string });
            return (T)_v;
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Keys that were not loaded at startup are ignored. Otherwise the file named in the file list
    /// is rewritten with the newly encoded table.
    /// </summary>
    public void SaveSettings(string iKey, Hashtable iSettings)
    {
        if (m_Settings.ContainsKey(iKey))
        {
            m_Settings[iKey] = iSettings;
            string _name =m_FileList[iKey] as string;
            WriteSetting(_name, MiniJSON.jsonEncode(iSettings));
        }
    }
}
