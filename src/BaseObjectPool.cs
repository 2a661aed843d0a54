using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 此脚本是对象池脚本
/// 把不用的子弹物体暂时隐藏，用的时候去取出来
/// 避免大量实例化操作　频繁销毁　节省计算机资源
/// </summary>
public class BaseObjectPool : BaseObject
{
    /// <summary>
    /// 对象池创建时创建个数
    /// </summary>
    int initCount;
    /// <summary>
    /// 对象池不够时扩充个数
    /// </summary>
    int reallocCount;
    /// <summary>
    /// 定义最大数量
    /// </summary>
    int maxCount;
    /// <summary>
    /// 预设实体
    /// </summary>
    GameObject poolPrefab;
    /// <summary>
    /// 保存池中物体对象
    /// </summary>
    List<GameObject> pool;

    /// <summary>
    /// 创建对象池
    /// </summary>
    /// <param name="_prefab">预设实体</param>
    public BaseObjectPool(GameObject _prefab)
    {
        // By default 10 objects are made up front, and 5 more whenever the pool runs dry.
        this.ObjType = ObjectEnum.Data;
        this.poolPrefab = _prefab;
        this.initCount = 10;
        this.reallocCount = 5;
        this.maxCount = 30;
        this.pool = new List<GameObject>();
        CreatePoolObject(this.initCount);
    }

    /// <summary>
    /// 创建对象池
    /// </summary>
    /// <param name="_prefab">预设实体</param>
    /// <param name="_initCount">创建对象池时一次创建数量</param>
    /// <param name="_reallocCount">扩充时创建数量</param>
    /// <param name="_maxCount">对象池最大个数</param>
    public BaseObjectPool(GameObject _prefab, int _initCount, int _reallocCount, int _maxCount)
    {
        this.ObjType = ObjectEnum.Data;
        this.poolPrefab = _prefab;
        this.initCount = _initCount;
        this.reallocCount = _reallocCount;
        this.maxCount = _maxCount;
        this.pool = new List<GameObject>();
        CreatePoolObject(this.initCount);
    }

    //方法（从池中拿出物体）
    public GameObject CreateObject()
    {
        // reallocCount must be at least 1, or pool[0] below throws on an empty pool.
        if (this.pool.Count <= 0)
        {
            //实例化指定数量物体
            CreatePoolObject(reallocCount);
        }
        //将的对象池中的第一个对象返回
        GameObject go = this.pool[0];
        //拿出来以后，将该对象从池列表中去掉
        this.pool.Remove(go);
        go.SetActive(true);
        return go;
    }

    //方法（把物体放到池中）
    public void DestroyObject(GameObject _go)
    {
        if (_go == null)
            return;
        // A full pool keeps no more: the object is destroyed instead.
        if (this.pool.Count >= this.maxCount)
        {
            GameObject.Destroy(_go);
            return;
        }
        // Detaching keeps a pooled object from being destroyed along with its former parent.
        _go.transform.SetParent(null);
        // There is no duplicate check. Return each object once, or it can be handed out twice.
        this.pool.Add(_go);
        _go.SetActive(false);
    }

    //清空对象池
    public void ClearPool()
    {
        // Only idle objects are destroyed. Objects currently handed out stay alive.
        for (int i = 0; i < this.pool.Count; i++)
        {
            //真正的销毁对象
            GameObject.Destroy(this.pool[i]);
        }
        this.pool.Clear();
    }

    //实例化指定数量的物体
    private void CreatePoolObject(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            // A null prefab makes Instantiate throw. New copies have no parent and start inactive.
            GameObject go = GameObject.Instantiate(this.poolPrefab);
            go.SetActive(false);
            this.pool.Add(go);
        }
    }
}
