/*
 * Bridges the game to the Android host activity: Awake fetches the current activity from
 * com.unity3d.player.UnityPlayer, and each call method then invokes a Java method on it by name.
 * On other platforms the methods make no native call and return a default of 0, false or an empty
 * string. The methods cover reward, interstitial and native ads, analytics events, vibration,
 * remote config strings, and picking a photo from the gallery or camera. The native side reports
 * back through the public string handlers, which raise the C# events or load the saved image from
 * persistentDataPath. The newest instance replaces earlier ones as _instance.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NativePlantformCallHelper : MonoBehaviour
{
    private const string PACKAGE_PRO = "com.dormezo.";

    private const string PACKAGE_ADS_FRAME = "adsframe.";
    private const string PACKAGE_REMOTE = "remote.";
    private const string PACKAGE_TOOLS = "tools.";
    private const string PACKAGE_NATIVE = "com.unity3d.player.UnityPlayer";

    private const string CLASS_NATIVE = "currentActivity";
    private const string CLASS_ADS = "AdPlayer";
    private const string CLASS_REMOTET = "RemoteHelper";
    private const string CLASS_TOOLS = "Tools";

    /// <summary>
    /// Placement ids passed to the ad load and show calls; Start preloads REWARD_REVIVAL and
    /// INSTITIAL_REVIVAL.
    /// </summary>
    public const string INSTITIAL_REVIVAL = "INSTITIAL_REVIVAL";
    public const string INSTITIAL_WIN = "INSTITIAL_WIN";

    public const string REWARD_REVIVAL = "REWARD_REVIVAL";
    public const string REWARD_LOSE_COIN = "REWARD_LOSE_COIN";
    public const string REWARD_OFFLINE_DOUBLE = "REWARD_OFFLINE_DOUBLE";
    public const string REWARD_UPGRADE_SPEED = "REWARD_UPGRADE_SPEED";
    public const string REWARD_NEW_PHOTO = "REWARD_NEW_PHOTO";




    /// <summary>
    /// Analytics event names, passed as eventName to LogEvent.
    /// </summary>
    public const string EVENT_WILL_SHOW_LOSE_INSTI = "will_lose_sti";
    public const string EVENT_WILL_SHOW_WIN_INST = "will_win_reward";
    public const string EVENT_WILL_SHOW_RIVIVAL_REWARD = "will_revival_reward";
    public const string EVENT_WILL_SHOW_OFFLINE_REWARD = "will_offline_reward";
    public const string EVENT_WILL_SHOW_UPGRADE_REWARD = "will_upgrade_reward";
    public const string EVENT_WILL_SHOW_LOSECOIN_REWARD = "will_losecoin_reward";

    public const string EVENT_CLICK_REVIVAL_REWARD_BTN = "click_revival_rw_btn";
    public const string EVENT_CLICK_OFFLINE_REWARD_BTN = "click_offline_rw_btn";
    public const string EVENT_CLICK_UPGRADE_REWARD_BTN = "click_upgrade_rw_btn";
    public const string EVENT_CLICK_LOSECOIN_REWARD_BTN = "click_losecoin_rw_btn";
    public const string EVENT_CLICK_SETPHOTO_REWARD_BTN = "click_setphoto_rw_btn";
    public const string EVENT_CLICK_BOSS_REVIVAL_REWARD_BTN = "click_boss_revival_rw_btn";


    public const string EVENT_REVIVAL_AD_FINISH = "revival_rw_finish";
    public const string EVENT_OFFLINE_AD_FINISH = "offline_rw_finish";
    public const string EVENT_UPGRADE_AD_FINISH = "upgrade_rw_finish";
    public const string EVENT_LOSECOIN_AD_FINISH = "losecoin_rw_finish";


    public const string EVENT_UPGRADE_SPEED = "upgrade_speed";
    public const string EVENT_UPGRADE_DAMAGE = "upgrade_damage";
    public const string EVENT_UPGRADE_ONLINEDEGREEN = "upgrade_online_degeen";
    public const string EVENT_UPGRADE_OFFLINEDEGREEN = "upgrade_offline_degeen";

    public const string EVENT_NEW_LEVEL = "new_level";



    public const string EVENT_GAME_OVER = "game_over";
    public const string EVENT_REVIVAL = "game_revival";
    public const string EVENT_BUY_CAR = "buy_car";
    public const string EVENT_BOSS_ENTRANCE_CLICK = "boss_entrance_click";
    public const string EVENT_BOSS_START_CLICK = "boss_start";
    public const string EVENT_BOSS_LOSE = "boss_lose";
    public const string EVENT_BOSS_REVIVAL = "boss_revival";
    public const string EVENT_BOSS_WIN = "boss_win";

    public const string EVENT_NETWORK_STATE = "network_state";

    public const string EVENT_GAME_WIN = "game_win";
    public const string EVETNT_LOSE_PERCENT = "lose_percent";



    /// <summary>
    /// Ad callbacks carry the raw string message received from the native side.
    /// </summary>
    public delegate void RewardAdDelegate(string msg);


    public static NativePlantformCallHelper _instance = null;

    /// <summary>
    /// mainActivityInstance is assigned only on Android in Awake, and each use of it below sits
    /// behind the same platform check.
    /// </summary>
    private AndroidJavaClass jc = null;
    private AndroidJavaObject mainActivityInstance;
    private AndroidJavaClass addPlayerInstance;

    public delegate void InstitialAdDelegate(string msg);

    public event RewardAdDelegate mRewardAdFinishEvent;
    public event RewardAdDelegate mRewardAdCloseEvent;
    public event InstitialAdDelegate mInstitialAdCloseEvent;


    private void Awake()
    {
        // A later instance destroys the earlier one's whole GameObject and takes over _instance,
        // so handlers subscribed to the old instance's events are not carried over.
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
        }

        _instance = this;

        if (Application.platform == RuntimePlatform.Android)
        {
            jc = new AndroidJavaClass(PACKAGE_NATIVE);
            mainActivityInstance = jc.GetStatic<AndroidJavaObject>(CLASS_NATIVE);
        }

    }
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            CallLoadRewardAd(REWARD_REVIVAL);
            CallLoadInstatialAd(INSTITIAL_REVIVAL);
        }
    }


    public void CallVibrating(int vibratingParam)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Vibration also requires the player setting UseVebrating to equal 1; the int
            // parameter goes to the Java method unchanged.
            if (GamePoorManager._instance.UseVebrating == 1)
            {
                mainActivityInstance.Call("Vibrating", vibratingParam);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }

        Debug.Log("原生Vibrating");
    }

    public void CallLoadNativeAd(string placeId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("loadNativeAd", placeId);
        }

        Debug.Log("加载原生广告");
    }

    public int CallNetworkState()
    {
        int networkState = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            // The Java method receives an empty string argument; off Android the state stays 0.
            networkState = mainActivityInstance.Call<int>("getNetWorkStateType", string.Empty);
        }



        Debug.Log("当前的网络状态是 : " + networkState);
        return networkState;
    }

    public void LogEvent(string eventName, string strJson)
    {
        // Builds one flat string map holding eight snapshot fields of player progress plus
        // eventName mapped to strJson. LitJson serialises it into a single JSON object, which is
        // sent along with the event name. Dictionary.Add throws if eventName equals one of the
        // eight fixed keys, such as CoinNumber.
        var dataDictionary = new Dictionary<string, string>();

        dataDictionary.Add("CurrentLevelIndex", GamePoorManager._instance.CurrentLevelIndex.ToString());
        dataDictionary.Add("TotalLevelNumber", GamePoorManager._instance.TotalLevel.ToString());
        dataDictionary.Add("CoinNumber", GamePoorManager._instance.PlayerCoinNumber.ToString());
        dataDictionary.Add("EmiteSpeed", GamePoorManager._instance.BulletNumberPerSecond.ToString());
        dataDictionary.Add("BulletDamage", GamePoorManager._instance.BulletDamage.ToString());
        dataDictionary.Add("OnLineCoinDegreen", GamePoorManager._instance.OnLineCoinGainDegreen.ToString());
        dataDictionary.Add("OffLineCoinDegreen", GamePoorManager._instance.OffLineCoinGainDegreen.ToString());
        dataDictionary.Add("winPercent", GamePoorManager._instance.GetWinOrDiePointer().ToString());

        dataDictionary.Add(eventName, strJson);
        var result = JsonMapper.ToJson(dataDictionary);
        Debug.Log("Unity 层级埋点数据 ："+result);        



        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("LogEvent", eventName, result);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }


    public void LogEvent(string eventName, Dictionary<string, string> dataDictionary)
    {

        // Adds the same eight fields to the caller's dictionary, so the caller's object is
        // changed. Passing a dictionary that already holds one of these keys, or the same
        // dictionary twice, makes Add throw. Unlike the string overload, this one does not add
        // eventName as a key.
        dataDictionary.Add("CurrentLevelIndex", GamePoorManager._instance.CurrentLevelIndex.ToString());
        dataDictionary.Add("TotalLevelNumber", GamePoorManager._instance.TotalLevel.ToString());
        dataDictionary.Add("CoinNumber", GamePoorManager._instance.PlayerCoinNumber.ToString());
        dataDictionary.Add("EmiteSpeed", GamePoorManager._instance.BulletNumberPerSecond.ToString());
        dataDictionary.Add("BulletDamage", GamePoorManager._instance.BulletDamage.ToString());
        dataDictionary.Add("OnLineCoinDegreen", GamePoorManager._instance.OnLineCoinGainDegreen.ToString());
        dataDictionary.Add("OffLineCoinDegreen", GamePoorManager._instance.OffLineCoinGainDegreen.ToString());
        dataDictionary.Add("winPercent", GamePoorManager._instance.GetWinOrDiePointer().ToString());


        var result = JsonMapper.ToJson(dataDictionary);
        Debug.Log("Unity 层级埋点数据 ："+result); 
               


        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("LogEvent", eventName, result);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }


    public void CallShowNativeAd(string placeId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("showNativeAd", placeId);
        }
        Debug.Log("显示原生广告");
    }

    public void CallShowRewardAd(string adPlaceId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Calls GamePoorManager.ResetPlayInstitialAdTime before the reward ad is shown; off
            // Android neither step happens.
            GamePoorManager._instance.ResetPlayInstitialAdTime();
            mainActivityInstance.Call("showRewardAd", adPlaceId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }
    public void CallLoadRewardAd(string adPlaceId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("loadRewardAd", adPlaceId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }
    public void CallShowInstatialAd(string adPlaceId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("showInstitialAd", adPlaceId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }
    public void CallLoadInstatialAd(string adPlaceId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityInstance.Call("loadInstitialAd", adPlaceId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public bool isRewardAdLoaded(string adPlaceId)
    {
        bool isloaded = false;

        if (Application.platform == RuntimePlatform.Android)
        {
            // The string must match the Java method name character for character, because
            // AndroidJavaObject.Call looks the method up by name; off Android this reports false.
            isloaded = mainActivityInstance.Call<bool>("isRewaredAdLoaded", adPlaceId);
            Debug.Log("激励视屏" + adPlaceId + "状态" + isloaded);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            isloaded = false;
        }

        return isloaded;
    }

    public bool isInstatialAdLoaded(string adPlaceId)
    {
        bool isloaded = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            isloaded = mainActivityInstance.Call<bool>("isInstitialAdLoaded", adPlaceId);
            Debug.Log("插屏" + adPlaceId + "状态" + isloaded);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            isloaded = false;
        }
        return isloaded;
    }

    public string GetRemoteString(string key)
    {
        string response = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Looks up a remote config value by key through the activity's getString; off Android
            // the result is string.Empty.
            response = mainActivityInstance.Call<string>("getString", key);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        return response;
    }

    public void OnRewardWatchFinished(string msg)
    {
        // Invoke on an event with no subscribers throws NullReferenceException, so each of these
        // three callbacks needs a handler attached before the native side reports.
        mRewardAdFinishEvent.Invoke(msg);
    }


    public void OnRewardAdClosed(string msg)
    {
        mRewardAdCloseEvent.Invoke(msg);
    }

    public void OnInstitialAdClosed(string msg)
    {
        Debug.Log("游戏层 ：      插屏广告关闭 ");

        mInstitialAdCloseEvent.Invoke(msg);
    }


    public void OpenGallery(string fileName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            //param1 当前的gameObject的名字，param2 path
            var param = new string[] { gameObject.name, fileName };
            // A string[] converts to the object[] params array, so the Java method receives two
            // separate arguments: this object's name and the file name.
            mainActivityInstance.Call("OpenGallery", param);
        }
    }

    public void OpenCamera(string fileName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            var param = new string[] { gameObject.name, fileName };
            mainActivityInstance.Call("OpenCamera", param);
        }
    }

    public void onImagePath(string imageName)
    {
        // Any message containing Fail is treated as an error; otherwise it is a file name relative
        // to persistentDataPath, loaded by coroutine.
        if (imageName.Contains("Fail"))
        {
            Debug.Log("原生照片解析出错");
        }
        else
        {
            Debug.Log("从临时文件目录加载并更新图片");
            StartCoroutine(LoadImage(imageName));
        }
    }

    public IEnumerator LoadImage(string imageName)
    {
        WWW www = new WWW("file://" + Application.persistentDataPath + "/" + imageName);
        yield return www;
        if (www.error == null && www.isDone == true)
        {
            Debug.Log("协程 ---> 图片裁剪对象加载完毕");

            // On success this sets IsFirstBossOpen to 1, calls ReDuceReadyPhotoTimes, then invokes
            // updateDelegate, which must be set; the loaded texture itself is not used by this
            // overload.
            GamePoorManager._instance.IsFirstBossOpen = 1;
            GamePoorManager._instance.ReDuceReadyPhotoTimes();

            GamePoorManager._instance.updateDelegate.Invoke();
        }
        else
        {
            Debug.LogError("LoadImage>>>www.error:" + www.error);
        }
    }

    /// <summary>
    /// Variant for a gallery cell: on success it hands the item an unlocked model built from the
    /// loaded texture and changes no GamePoorManager state.
    /// </summary>
    public IEnumerator LoadImage(string imageName, GalleryItemContro item)
    {
        WWW www = new WWW("file://" + Application.persistentDataPath + "/" + imageName);
        yield return www;
        if (www.error == null && www.isDone == true)
        {
            Debug.Log("协程 ---> 图片裁剪对象加载完毕");
            //更新对象的纹理
            item.LoadFinishImageSetItemModel(new GalleryItemModel(EGalleryItemState.UnLocked, www.texture));

        }
        else
        {
            Debug.LogError("LoadImage>>>www.error:" + www.error);
        }
    }
}
