/*
 * Contract for adding and removing BoxTriggerComponent subclasses on an object and for receiving
 * their trigger enter, stay and exit events, each passed together with the component that raised
 * it.
 */
using UnityEngine;

public interface ITriggerCtrl
{
    /// <summary>
    /// 添加Trigger组件
    /// </summary>
    /// <typeparam name="T">BoxTriggerComponent的子类</typeparam>
    /// <param name="_ctrl">GameController of 指针</param>
    /// <param name="_tagType">标签类型Plane OR Collecter</param>
    /// <param name="_boxType">Box,Sphere,Capsule</param>
    T AddTriggerComponent<T>(ITriggerCtrl _ctrl, string _tagType, string _boxType) where T : BoxTriggerComponent;
    /// <summary>
    /// Overload that takes one more Vector3 argument, _lwh.
    /// </summary>
    T AddTriggerComponent<T>(ITriggerCtrl _ctrl, string _tagType, string _boxType, Vector3 _lwh) where T : BoxTriggerComponent;
    void RemoveComponent<T>() where T : BoxTriggerComponent;
    void OnTriggerEnter(Collider other, BoxTriggerComponent comp);
    void OnTriggerStay(Collider other, BoxTriggerComponent comp);
    void OnTriggerExit(Collider other, BoxTriggerComponent comp);
}
