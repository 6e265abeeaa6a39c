/*
 * On Awake, for the Windows editor or player, Android and iOS, this component reads the Resources
 * text asset "defaults_setting" as JSON and copies twenty of the key constants into a dictionary
 * as strings. GetString on Android and iOS first asks NativePlantformCallHelper for a remote value
 * and falls back to the dictionary when that value is empty. On Windows it reads the dictionary
 * directly, and on any other platform it returns an empty string. GetFloat, GetInt and GetBool
 * read only the dictionary and parse its string, returning 0 or false on other platforms.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 远程配置器
/// </summary>
public class RemoteHelper : MonoBehaviour
{
    /// <summary>
    /// These strings serve both as the JSON field names and as the keys passed to the remote
    /// lookup.
    /// </summary>
    public const string TOTAL_EXP = "total_exp";
    public const string DIFFCULT_INTERAL = "diffcult_interval";
    public const string DIFFCULT_DEGREEN = "diffcult_degreen";
    public const string MIN_HP_DEGREEN = "min_hp_degreen";
    public const string MAX_HP_DEGREEN = "max_hp_degreen";
    public const string RELAXED_BALL_NUMBER = "relaxed_ball_number";
    public const string PARENT_BALL_NUMBER = "parent_ball_number";
    public const string EXP_BALL_MIN_INTERVAL = "exp_ball_min_interval";
    public const string EXP_BALL_MAX_INTERVAL = "exp_ball_max_interval";
    public const string COIN_GAIN_DEGREEN = "coin_gain_degreen";
    /// <summary>
    /// This key is not copied by LoadGameSettingFromJson, so a dictionary read for it finds
    /// nothing.
    /// </summary>
    public const string DIE_LEVEL_COUNT = "die_level_count";
    public const string FIRST_GAP_TIME = "first_gap_time";
    public const string GAP_TIME = "gap_time";
    public const string ADJUST_DIFFCULTY_EXP_MIN_K = "adjust_diffculty_exp_min_k";
    public const string ADJUSt_DIFFCULTY_EXP_MAX_K = "adjust_diffculty_exp_max_k";
    public const string REDUCE_DIFFCULTY_HP_PARAMS = "reduce_diffculty_hp_param";
    public const string REDUCE_DIFFCULTY_EXP_MIN = "reduce_diffculty_exp_min";
    public const string REDUCE_DIFFCULTY_EXP_MAX = "reduce_diffculty_exp_max";
    public const string GAP_COUNTER = "gap_counter";
    public const string BOSS_HP_MULTI = "boss_hp_multi";
    public const string FIRE_SPEED_ADD_PARAMS = "firespeed_add_params";
    /// <summary>
    /// Values are stored as strings, so the typed getters parse them on every call.
    /// </summary>
    private Dictionary<string, object> defualtSettingDictionary = new Dictionary<string, object>();

    private void Awake()
    {
        // On any other platform the load is skipped and the dictionary stays empty, so the typed
        // getters' dictionary branches are never reached there.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LoadGameSettingFromJson();
        }
    }
    /// <summary>
    /// 加载本地默认配置Json
    /// </summary>
    /// <returns></returns>
    private bool LoadGameSettingFromJson()
    {
        // Resources.Load returns null when the asset is missing, which makes this ToString throw;
        // for a TextAsset, ToString yields the file text.
        string jsonFile = Resources.Load("defaults_setting").ToString();
        Debug.Log("读取到的文件为:" + jsonFile);
        // Empty text returns false before parsing and leaves the dictionary empty.
        if (jsonFile == string.Empty)
        {
            return false;
        }
        JsonData jsonData = JsonMapper.ToObject(jsonFile);
        // Dictionary.Add throws on a duplicate key, so this load can run only once per component
        // instance.
        defualtSettingDictionary.Add(TOTAL_EXP, jsonData[TOTAL_EXP].ToString());
        defualtSettingDictionary.Add(DIFFCULT_INTERAL, jsonData[DIFFCULT_INTERAL].ToString());
        defualtSettingDictionary.Add(DIFFCULT_DEGREEN, jsonData[DIFFCULT_DEGREEN].ToString());
        defualtSettingDictionary.Add(MIN_HP_DEGREEN, jsonData[MIN_HP_DEGREEN].ToString());
        defualtSettingDictionary.Add(MAX_HP_DEGREEN, jsonData[MAX_HP_DEGREEN].ToString());
        defualtSettingDictionary.Add(RELAXED_BALL_NUMBER, jsonData[RELAXED_BALL_NUMBER].ToString());
        defualtSettingDictionary.Add(PARENT_BALL_NUMBER, jsonData[PARENT_BALL_NUMBER].ToString());
        defualtSettingDictionary.Add(EXP_BALL_MIN_INTERVAL, jsonData[EXP_BALL_MIN_INTERVAL].ToString());
        defualtSettingDictionary.Add(EXP_BALL_MAX_INTERVAL, jsonData[EXP_BALL_MAX_INTERVAL].ToString());
        defualtSettingDictionary.Add(COIN_GAIN_DEGREEN, jsonData[COIN_GAIN_DEGREEN].ToString());
        defualtSettingDictionary.Add(REDUCE_DIFFCULTY_HP_PARAMS, jsonData[REDUCE_DIFFCULTY_HP_PARAMS].ToString());
        defualtSettingDictionary.Add(REDUCE_DIFFCULTY_EXP_MIN, jsonData[REDUCE_DIFFCULTY_EXP_MIN].ToString());
        defualtSettingDictionary.Add(REDUCE_DIFFCULTY_EXP_MAX, jsonData[REDUCE_DIFFCULTY_EXP_MAX].ToString());
        defualtSettingDictionary.Add(ADJUST_DIFFCULTY_EXP_MIN_K, jsonData[ADJUST_DIFFCULTY_EXP_MIN_K].ToString());
        defualtSettingDictionary.Add(ADJUSt_DIFFCULTY_EXP_MAX_K, jsonData[ADJUSt_DIFFCULTY_EXP_MAX_K].ToString());
        defualtSettingDictionary.Add(FIRST_GAP_TIME, jsonData[FIRST_GAP_TIME].ToString());
        defualtSettingDictionary.Add(GAP_TIME, jsonData[GAP_TIME].ToString());
        defualtSettingDictionary.Add(GAP_COUNTER, jsonData[GAP_COUNTER].ToString());
        defualtSettingDictionary.Add(BOSS_HP_MULTI, jsonData[BOSS_HP_MULTI].ToString());
        defualtSettingDictionary.Add(FIRE_SPEED_ADD_PARAMS,jsonData[FIRE_SPEED_ADD_PARAMS].ToString());
        Debug.Log("解析完成");
        return true;
    }
    public string GetString(string key) //配置文件
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string value = NativePlantformCallHelper._instance.GetRemoteString(key);
            Debug.Log("远程配置读取到的数据为:" + value);
            // An empty remote value means the local JSON default is used instead.
            if (value == string.Empty)
            {
                // A key absent from the dictionary leaves result null, and the ToString call then
                // throws NullReferenceException; the same holds in the getters below.
                defualtSettingDictionary.TryGetValue(key, out object result);
                return result.ToString();
            }
            else
                return value;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string value = NativePlantformCallHelper._instance.GetRemoteString(key);
            Debug.Log("远程配置读取到的数据为:" + value);
            if (value == string.Empty)
            {
                defualtSettingDictionary.TryGetValue(key, out object result);
                return result.ToString();
            }
            else
                return value;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return result.ToString();
        }
        // Platforms other than Android, iOS and Windows get an empty string.
        return string.Empty;
    }
    /// <summary>
    /// Unlike GetString, this never consults the remote source on any platform; float.Parse follows
    /// the current culture's number format.
    /// </summary>
    public float GetFloat(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return float.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return float.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return float.Parse(result.ToString());
        }
        return 0;
    }
    /// <summary>
    /// A value that is not an integer, such as "1.5", makes int.Parse throw FormatException.
    /// </summary>
    public int GetInt(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return int.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return int.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return int.Parse(result.ToString());
        }
        return 0;
    }
    public bool GetBool(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            // bool.Parse accepts "True" or "False" in any case and throws FormatException for
            // anything else.
            return bool.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return bool.Parse(result.ToString());
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            defualtSettingDictionary.TryGetValue(key, out object result);
            return bool.Parse(result.ToString());
        }
        return false;
    }

}
