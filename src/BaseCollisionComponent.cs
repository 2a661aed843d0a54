using UnityEngine;
//设置碰撞体（标签）
public class BaseCollisionComponent : MonoBehaviour
{
    //碰撞体标签类型
    [HideInInspector]
    public string tagType = string.Empty;
    //碰撞体类型 diff：差异点碰撞体，tar：目标点碰撞体
    [HideInInspector]
    public string boxType = string.Empty;
    //碰撞体大小
    public Vector3 Lwh=Vector3.zero;
}
