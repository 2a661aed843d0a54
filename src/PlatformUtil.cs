/*
 * A single scene object bridges the game and Android. Instance creates it on first use, and Awake
 * fetches the current Activity through UnityPlayer. Each public method then calls a static Java
 * method of the same name with its arguments. Replies come back as string messages to SDKCallBack,
 * which passes them on unchanged to GameSdkManager. Every call uses activity, which is set only in
 * Awake.
 */
using UnityEngine;

/// <summary>
/// 平台接口：每个调用都以同名方法转给 Android 的 Activity；Android 的回答经 SDKCallBack 回到 GameSdkManager
/// </summary>
public class PlatformUtil : MonoBehaviour
{
    private static PlatformUtil instance;
    private AndroidJavaObject activity;

    /// <summary>
    /// One object named PlatformUtil, the name the Android side sends its answers to.
    /// </summary>
    public static PlatformUtil Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("PlatformUtil");
            // The object is kept across scene loads, so answers sent to it by object name still
            // find it after a scene changes.
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PlatformUtil>();
        }
        return instance;
    }

    void Awake()
    {
        // Awake runs inside AddComponent in Instance, so activity is already set when Instance
        // first returns.
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    // 统计事件
    public void OnTDEvent(string _eventName)
    {
        activity.CallStatic("OnTDEvent", _eventName);
    }

    // 统计等级
    public void OnTDLevel(int _level)
    {
        activity.CallStatic("OnTDLevel", _level);
    }

    // 上传排行榜
    public void OnUploadGameCenter(string _boardId, int _score)
    {
        activity.CallStatic("OnUploadGameCenter", _boardId, _score);
    }

    public void OnShowRanking()
    {
        activity.CallStatic("OnShowRanking");
    }

    public void OnGoAppStore()
    {
        activity.CallStatic("OnGoAppStore");
    }

    // 显示互推面板
    public void OnShowElect(int _x, int _y, int _width, int _height)
    {
        activity.CallStatic("OnShowElect", _x, _y, _width, _height);
    }

    public void OnCloseElect()
    {
        activity.CallStatic("OnCloseElect");
    }

    public void OnCloseAdBanner()
    {
        activity.CallStatic("OnCloseAdBanner");
    }

    // 购买商品
    public void OnBuyGoogs(string _goodsId, double _price, int _type)
    {
        // The price goes as a double and the type as an int, as IAPManager passes them.
        activity.CallStatic("OnBuyGoogs", _goodsId, _price, _type);
    }

    // 购买订阅
    public void OnBuySubscribe(string _goodsId, double _price, int _type)
    {
        activity.CallStatic("OnBuySubscribe", _goodsId, _price, _type);
    }

    // 恢复购买
    public void OnRestoreIAP(string _goodsId)
    {
        activity.CallStatic("OnRestoreIAP", _goodsId);
    }

    /// <summary>
    /// Android 的回答
    /// </summary>
    public void SDKCallBack(string _value)
    {
        // The raw string is passed on unparsed; GameSdkManager decides what it means.
        Singleton<GameSdkManager>.Instance.SDKCallBack(_value);
    }
}
