/*
 * Turns a shop button into a platform purchase. Each public Buy method passes a fixed goods id to
 * Buy, which looks it up in the shop table loaded when the singleton is first made. It then sends
 * the id, the rounded price and the product type to PlatformUtil.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 内购：把商店的购买和恢复交给平台，价格来自 GameShopData 表；结果由平台回答给 GameSdkManager
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    private Dictionary<int, GameShopData> shopDataDic = GameShopDataLoad.LoadAll();

    private void Buy(string _goodsId)
    {
        foreach (GameShopData data in shopDataDic.Values)
        {
            // An id with no row sends nothing; if rows share an id, each one sends its own
            // purchase.
            if (data.GoodsId == _goodsId)
                // Prices are whole cents; rounding drops what the float adds past them.
                PlatformUtil.Instance().OnBuyGoogs(_goodsId, Math.Round(data.ProductPrice, 2), data.ProductType);
        }
    }

    public void BuyPackageNoAds()
    {
        Buy(GameStaticData.Notads);
    }

    public void BuyPackageGems1()
    {
        Buy(GameStaticData.ShopItem01);
    }

    public void BuyPackageGems2()
    {
        Buy(GameStaticData.ShopItem02);
    }

    public void BuyPackageGems3()
    {
        Buy(GameStaticData.ShopItem03);
    }

    public void RestorePurchases()
    {
        PlatformUtil.Instance().OnRestoreIAP(GameStaticData.Notads);
    }
}
