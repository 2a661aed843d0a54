/*
 * Connects the game to the Android activity and tracks daily state. Awake sets the static Instance
 * and, on the first run of each calendar day, deletes three PlayerPrefs keys. Start then caches
 * the activity object and the table from item ids to pay code strings. mmHandle and RangeAd call
 * static Java methods through that cached object, so they rely on AndroidSingle having run.
 * SwitchPay, BlackPay and OnOrderSuccess take string messages and parse or compare them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AndroidCall : MonoBehaviour {

    public static AndroidCall Instance;
    public int m_count = 1;
    void Start()
    {
        print("你走没走");
        AndroidSingle();
        print("你走没走Assignment");
        print("你走没走AndroidSingle");
        StartCoroutine(NTopen());
    }
    /// <summary>
    /// Records each day in the "AllDay" pref as a '/'-joined list of long date strings, so it
    /// returns true only on its first call for a date. For example, "" becomes "/" plus today's
    /// date, and a second call that day finds it and returns false.
    /// </summary>
    public static bool isNewDay()
    {
        // 判断是新的一天！
        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))
        {
            var str = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", str + "/" + DateTime.Now.ToLongDateString());
            return true;
        }
        return false;
    }
    void Awake()
    {

        Instance = this;

        if (isNewDay())
        {
            // 清空所有记录
            PlayerPrefs.DeleteKey("HeiBao");
            PlayerPrefs.DeleteKey("UnlockWYJ");
            PlayerPrefs.DeleteKey("UnlockBX");
        }
    }
    public static AndroidJavaObject s_jo;

    private static Dictionary<ItemId_a, string> s_payCodes;
    public ItemId_a m_payCode;
    public GameObject m_target;
    public mmFunc_a m_mmF;
    public bool m_isNextCycle;

    public void AndroidSingle()
    {
        // Both tables are static, so later instances reuse them. If the activity lookup returns
        // null, s_jo stays null and the next call tries again.
        if (s_jo == null)        //封装方便 以后重复使用
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
            }
            else
            {
                Debug.Log("jni init finish");
            }
        }
        if (s_payCodes == null) {      //对int类型进行id 和goodsid绑定
            s_payCodes = new Dictionary<ItemId_a, string>();
            s_payCodes.Add(ItemId_a.item1, "YOUR_PAY_CODE_1");
            s_payCodes.Add(ItemId_a.item2, "YOUR_PAY_CODE_2");
            s_payCodes.Add(ItemId_a.item3, "YOUR_PAY_CODE_3");
            s_payCodes.Add(ItemId_a.item4, "YOUR_PAY_CODE_4");

            Debug.Log("mm payCodes init finish");
        }
    }
    IEnumerator Starts()
    {
        yield return new WaitForSeconds(3);
    }
    IEnumerator NTopen()
    {
        yield return new WaitForSeconds(3);
    }

    public void RangeAd()
    {
        // The upper bound is exclusive, so b is 0, 1 or 2 and the Java call runs on about one call
        // in three, and only while KeyAd is nonzero.
        int b = UnityEngine.Random.Range(0, 3);

        print("======走没走是几==" + b);

        if (KeyAd != 0 && b == 2)
        {
            s_jo.CallStatic("endPushAd");
            print("======显示内推");
        }
    }

    public int KeyAd;
    public int KeyHb;
    public int KeyHb2;
    public int KeyHb2CPD;
    public void SwitchPay(string b)
    {
        print("==========+++++++++==call set ad switchUnity" + b);
        // int.Parse throws on text that is not a whole number, leaving KeyAd unchanged.
        KeyAd = int.Parse(b);
    }
    public void BlackPay(string a)
    {
        KeyHb2 = int.Parse(a);
        print("+++++++++++" + KeyHb2);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // This also clears "AllDay", so the next isNewDay call counts as a new day.
            PlayerPrefs.DeleteAll();
            print("xingbuxing");
        }
        //黑包
        if (PlayerPrefs.GetInt("HeiBao") == 10)
        {
            // Checked every frame, so once HeiBao is 10 any value set by BlackPay is reset to 0 on
            // the next Update.
            KeyHb2 = 0;
        }
        if (Input.GetKeyDown(KeyCode.O))
        {

            PlayerPrefs.SetInt("TOTAL_CASH", PlayerPrefs.GetInt("TOTAL_CASH", 0) + 5000);
        }
    }

    public void mmHandle()
    {
        print("dasdas");
        // The indexer throws if m_payCode has no entry, so the check below only catches an entry
        // stored as null or empty.
        string goodsid = s_payCodes[m_payCode];
        print("duanle");
        if (goodsid == null || goodsid == "")
        {
            Debug.LogError("get item id error!!!!");
            return;
        }
        print("dsadasdasd");
        if (m_target == null)
        {
            m_target = this.gameObject;
        }
        print("dsadasdasd");
        string func = m_mmF.ToString();

        Debug.Log("mm function name : " + func + "!!!!");
        Debug.Log("item id : " + goodsid);
        Debug.Log("callBack object name : " + m_target.name);
        Debug.Log("buy count : " + m_count);

        // Only order_n sends a request. Any other value only logs.
        switch (m_mmF)
        {
            case mmFunc_a.order_n:

                s_jo.CallStatic("order_pay", goodsid);       //call一个java函数  可以传一个值
                break;
            default:
                break;
        }
    }


    public void OnOrderSuccess(string msg)
    {
        print(msg);
        // The four strings match the values in s_payCodes; any other message falls through to the
        // last print.
        if (msg.Equals("YOUR_PAY_CODE_1") == true)
        {
            print("========给望远镜");
            return;
        }
        if (msg.Equals("YOUR_PAY_CODE_2") == true)
        {
            print("========给屏息");
            return;
        }
        if (msg.Equals("YOUR_PAY_CODE_3") == true)
        {
            print("========给子弹");
            return;
        }
        if (msg.Equals("YOUR_PAY_CODE_4") == true)
        {
            print("========解锁关卡");
            return;
        }

        print("=======掉单 " + msg);
    }

}
