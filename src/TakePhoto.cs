using System;
using UnityEngine;

/// <summary>
/// 截图：把界面上一块矩形区域读进新的贴图
/// </summary>
public class TakePhoto : Singleton<TakePhoto>
{
    public void Shoot(RectTransform _rect, Camera _camera, Action<Texture2D> _action)
    {
        // The rectangle in screen points: its centre through the camera, its size scaled as drawn.
        Vector3 center = _camera.WorldToScreenPoint(_rect.position);
        float width = _rect.sizeDelta.x * _rect.lossyScale.x;
        float height = _rect.sizeDelta.y * _rect.lossyScale.y;
        Texture2D texture = new Texture2D((int)width, (int)height);
        texture.ReadPixels(new Rect(center.x - width / 2, center.y - height / 2, width, height), 0, 0);
        texture.Apply();
        _action(texture);
    }
}
