/*
 * Moves a DragonBones armature in a straight line by a fixed step each frame, and disposes of it
 * once it leaves a square area. Init turns an angle and a speed into that step and turns the
 * armature to face along it. It can also build a separate effect armature at the same spot, with a
 * random flip and scale. Update then moves the bullet each frame and disposes of both armatures
 * when it leaves the area.
 */
using UnityEngine;
using DragonBones;

[RequireComponent(typeof(UnityArmatureComponent))]
public class Bullet : MonoBehaviour {

    UnityArmatureComponent _armatureComponent;
    UnityArmatureComponent _effectComponent;
    Vector3 _speed;

    /// <summary>
    /// Caches the armature component that Init and Update both read, so Init relies on this having
    /// run first.
    /// </summary>
    void Awake() {
        _armatureComponent = gameObject.GetComponent<UnityArmatureComponent>();
    }

    public void Init(string effectArmatureName, float radian, float speed) {
        // The step is per frame, not per second, and is scaled by the animation timeScale. For
        // radian 0, speed 0.1 and timeScale 1 the step is (0.1, 0); for radian π/2 it is about (0,
        // -0.1).
        _speed.x = Mathf.Cos(radian) * speed * _armatureComponent.animation.timeScale;
        _speed.y = -Mathf.Sin(radian) * speed * _armatureComponent.animation.timeScale;

        var rotation = transform.localEulerAngles;
        rotation.z = -radian * DragonBones.Transform.RAD_DEG;
        transform.localEulerAngles = rotation;

        _armatureComponent.armature.animation.Play("idle");

        if (effectArmatureName != null) {
            _effectComponent = UnityFactory.factory.BuildArmatureComponent(effectArmatureName, string.Empty, string.Empty, string.Empty, null, false);

            var effectRotation = _effectComponent.transform.localEulerAngles;
            var effectScale = _effectComponent.transform.localScale;
            effectRotation.z = -radian * DragonBones.Transform.RAD_DEG;
            // Half the time the effect is flipped 180 degrees around x, and z is negated so it
            // still points along the same path.
            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5) {
                effectRotation.x = 180.0f;
                effectRotation.z = -effectRotation.z;
            }

            effectScale.x = UnityEngine.Random.Range(1.0f, 2.0f);
            effectScale.y = UnityEngine.Random.Range(1.0f, 1.5f);

            _effectComponent.animation.timeScale = _armatureComponent.animation.timeScale;
            _effectComponent.transform.localPosition = transform.localPosition;
            _effectComponent.transform.localEulerAngles = effectRotation;
            _effectComponent.transform.localScale = effectScale;
            _effectComponent.animation.Play("idle");
        }
    }

    void Update () {
        if (_armatureComponent.armature == null) {
            return;
        }

        transform.localPosition += _speed;

        // Past ±7 on either axis, the bullet and its effect, if there is one, are disposed of.
        if (
            transform.localPosition.x < -7.0f || transform.localPosition.x > 7.0f ||
            transform.localPosition.y < -7.0f || transform.localPosition.y > 7.0f
        ) {
            _armatureComponent.armature.Dispose();

            if (_effectComponent != null) {
                _effectComponent.armature.Dispose();
            }
        }
	}
}
