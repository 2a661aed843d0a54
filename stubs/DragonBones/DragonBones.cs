// Stand-in for the DragonBones Unity runtime: the armature classes the game's Bullet and
// src/DragonBones name. An armature here has no bones or mesh to animate: Play records the animation
// asked for, and Dispose detaches the armature from its component.
using System;
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        public float timeScale = 1;
        public string lastAnimationName { get; private set; }
        public void Play(string animationName) { lastAnimationName = animationName; }
    }

    public class Armature
    {
        internal UnityArmatureComponent proxy;
        public Animation animation { get; } = new Animation();

        public void Dispose()
        {
            if (proxy != null) proxy.armature = null;
            proxy = null;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Armature armature { get; internal set; }
        public Animation animation { get { return armature == null ? null : armature.animation; } }
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        /// <summary>Builds an armature on the given object, or on a new one named after the armature.</summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = "", string skinName = "", string textureAtlasName = "", GameObject gameObject = null, bool isUGUI = false)
        {
            if (gameObject == null) gameObject = new GameObject(armatureName);
            UnityArmatureComponent component = gameObject.GetComponent<UnityArmatureComponent>() ?? gameObject.AddComponent<UnityArmatureComponent>();
            component.armature = new Armature { proxy = component };
            return component;
        }
    }

    public static class Transform
    {
        public const float RAD_DEG = (float)(180 / Math.PI);
    }

    /// <summary>Named by CombineMeshInfo; nothing reads its members.</summary>
    public class UnitySlot { }

    /// <summary>Named by IAnimatable; nothing reads its members.</summary>
    public class WorldClock { }
}
