/*
 * Receives text messages from the native SDK and turns them into game actions. A message is split
 * on spaces: the first word picks the category (rewarded ad, interstitial ad, purchase, or launch
 * source), and the following words pick the action. Diamonds and flags are written through
 * GamePlayerPrefsManager, pages are shown or closed through UIManager, and game state moves
 * through GameStateManager.
 */
using System;

public class GameSdkKey
{
	public GameSdkKey()
	{

	}
}


/// <summary>
/// The string constants are the words expected in SDK messages. Only the ones compared in
/// SDKCallBack trigger any action.
/// </summary>
public class GameSdkManager : Singleton<GameSdkManager>
{
    public const string Rewarded = "Rewarded";              //播放方式：视频广告播放完成
    public const string ReviveReward = "ReviveReward";      //操作：激活广告，奖励使用者复活
    public const string FillCard = "FillCard";              //操作：激活广告，奖励使用者发牌
    public const string TokenReward = "TokenReward";        //操作：激活广告，领取钻石

    public const string DoubleToken = "DoubleToken";        //操作：激活广告，双倍钻石奖励

    public const string Interstitial = "Interstitial";      //播放方式：插屏广告播放完成
    public const string Pause = "Pause";                    //激活广告：暂停界面
    public const string Result = "Result";                  //激活广告：结算界面
    public const string LevelUp = "LevelUp";                //激活广告：升级界面

    public const string AppPause = "AppPause";              //应用被挂起操作（按主菜单键）
    public const string ResultSwitch = "ResultSwitch";      //切换到gameScene到statuscheck状态
    public const string Again = "Again";                    //操作取消。重新开始游戏。同 ResultSwitch
    public const string SettingSwitch = "SettingSwitch";    //操作取消。营养界面关闭。同ResultSwitch
    
    public const string BuyGoods = "BuyGoods";              //购买商品结果

    public const string FromTypeName = "FromType";          //表示从SDK外部开始游戏

    public void Init()
    {

    }

    /// <summary>
    /// Example: "Rewarded 1 TokenReward" gives a kind of 1 and an action of TokenReward, which
    /// credits the free diamonds. "Rewarded 0 TokenReward" stops at the kind check and does
    /// nothing.
    /// </summary>
    public void SDKCallBack(string _value)
    {
        string[] str = _value.Split(' ');
        if (str.Length == 0)
        {
            return;
        }

        string _case = str[0];
        if(_case == Rewarded)
        {
            if (str.Length == 1)
            {
                return;
            }
            int kind = int.Parse(str[1]);
            if (kind == 0)
            {
                return;
            }
            string _str = str[2];
            if (_str == TokenReward)//广告里面的，领取钻石
            {
                // The new total is the current GameData.GameToken plus FreeReward, stored under
                // PlayerToken. The next free reward then opens FreeInterval seconds from now.
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken,(GameData.GameToken + GameStaticData.FreeReward));
                GameManager.Instance.nextFreeDate = DateTime.Now.AddSeconds(GameStaticData.FreeInterval);
                UIManager.Instance.ShowPage<UIGameReward>(GameStaticData.FreeReward);
            }
            else if (_str == ReviveReward)
            {
                UIManager.Instance.GetPage<UIGameResurrection>().ReviveCallback();
            }
            else if(_str == DoubleToken)
            {
                // Credits the pending rewardDiamond amount a second time, then resets it to 0 so
                // the same amount cannot be credited again, closes the offer page and moves to the
                // Over state.
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken,(GameData.GameToken + GameManager.Instance.rewardDiamond));
                UIManager.Instance.ShowPage<UIGameReward>(GameManager.Instance.rewardDiamond);
                GameManager.Instance.rewardDiamond = 0;
                UIManager.Instance.ClosePage<UIGameMoreGems>();
                GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
            }
        }
        else if(_case == Interstitial)
        {
            if(str.Length == 1)
            {
                return;
            }
            // For interstitials the action is the second word. There is no success flag as there
            // is for rewarded ads.
            string _str = str[1];
            if (_str == Pause)
            {
                UIManager.Instance.ShowPage<UIGamePause>();
                UnityEngine.MonoBehaviour.print("===========================调出广告");
                AndroidCall.s_jo.CallStatic("ADxianshi", new object[] { "0" });
            }
            else if (_str == Result)
            {
                GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
            }
        }
        else if (_case == BuyGoods)
        {
            // Each gems product id adds its configured diamond amount. The shop page then gets the
            // slot number (1 to 3) together with that amount.
            if (str[1] == "gems1")
            {
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken,(GameData.GameToken + GameStaticData.ShopItemDiamond01));
                UIManager.Instance.GetPage<UIGameShop>().SetToken(1, GameStaticData.ShopItemDiamond01);
            }
            else if (str[1] == "gems2")
            {
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken,(GameData.GameToken + GameStaticData.ShopItemDiamond02));
                UIManager.Instance.GetPage<UIGameShop>().SetToken(2, GameStaticData.ShopItemDiamond02);
            }
            else if (str[1] == "gems3")
            {
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.PlayerToken,(GameData.GameToken + GameStaticData.ShopItemDiamond03));
                UIManager.Instance.GetPage<UIGameShop>().SetToken(3, GameStaticData.ShopItemDiamond03);
            }
            else if (str[1] == "mp_removeads")
            {
                // Sets the NotAds flag to 1 and then closes the banner on the platform side.
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.NotAds,1);
                //移除广告，调取原生界面
                PlatformUtil.Instance().OnCloseAdBanner();
            }
            else if (str[1] == GameStaticData.Subscribe)
            {
                GamePlayerPrefsManager.Instance.SaveData(GamePlayerPrefsManager.Subscribe,1);
            }
        }
        else if (_case == FromTypeName)
        {
            // Records that the game was launched from the SDK.
            GameLogic.fromType = FromType.SDK;
        }
    }
}
