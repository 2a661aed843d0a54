// Stand-in for the Unity engine: the Android bridge. "com.unity3d.player.UnityPlayer".currentActivity is
// an activity that does no native work: every CallStatic on it prints "[android] Name(args)".
// Its purchase calls answer unpaid, so nothing comes back, unless a test sets AnswerPaid: then they
// answer as the Android side's UnitySendMessage would: OnBuyGoogs, OnBuySubscribe and OnRestoreIAP with
// "BuyGoods <product id>" to the object named PlatformUtil (method SDKCallBack), order_pay with its goods
// id to the object named AndroidCall (method OnOrderSuccess).
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Set only by a test's own call: purchases then answer as paid.</summary>
        public static bool AnswerPaid;

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
            if (!AnswerPaid) return;
            if (methodName == "OnBuyGoogs" || methodName == "OnBuySubscribe" || methodName == "OnRestoreIAP")
                GameObject.Find("PlatformUtil")?.SendMessage("SDKCallBack", "BuyGoods " + args[0]);
            else if (methodName == "order_pay")
                GameObject.Find("AndroidCall")?.SendMessage("OnOrderSuccess", args[0]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)activity;
            throw new ArgumentException("No static field " + fieldName + " on " + className);
        }
    }
}
