/*
 * Shared game types: a serializable pair of per-store product names, source and task kinds, item
 * and request enums, and the purchase success/failure callback interface.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct ProductPurchase
{
    public string productNameApple;
    public string productNameGooglePlay;
}

public enum FromType
{
    None,
    Backstage,
    SDK,
}

public enum TaskType
{
    None,
    Pass,
    Consume,
}

public enum ItemId_a
{
    /// <summary>
    /// The explicit values run from 0 to 3, so the items cast directly to those integers.
    /// </summary>
    item1 = 0,
    item2 = 1,
    item3 = 2,
    item4 = 3,
}

public enum mmFunc_a
{
    order_n,    // 订购接口
    order_time, // 订购带计费方式接口
    query,      // 查询接口
    unsubscribe,// 退订接口
}
/// <summary>
/// IAP成功回调
/// </summary>
public interface IAPListener
{
    void OnPurchaseSuccess(string productId);

    void OnPurchaseFailue(string productId);
}
