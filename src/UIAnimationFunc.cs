/*
 * An interface that runs a named animation with an optional Action, and a serializable description
 * of one tween: which target to use, the animation kind, delay, duration, and start and end values
 * for position, scale, color and fade.
 */
using System;
using UnityEngine;
using DG.Tweening;


public interface IUIAnimator
{
    void RunAnimation(string _name, Action _action = null);
}

[Serializable]
public struct UIAnimatorInfo
{
    public enum AniType
    {
        None,
        Move,
        Scale,
        Color,
        Fade
    }

    public enum AniTargetType
    {
        None,
        Self,
        Other,
        parent
    }

    public AniTargetType targetType;  
    public GameObject Target;
    public AniType aniType;
    public float delayTime;
    public float AniTime;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Vector3 StartScale;
    public Vector3 EndScale;
    public Color StartColor;
    public Color EndColor;
    public float StartFade;  
    public float EndFade; 
}
