/*
 * Forwards Unity trigger callbacks to an ITriggerCtrl set through SetCtrl, passing along the other
 * object's BoxTriggerComponent. Callbacks are dropped unless the other object has this component
 * and this one has a controller. It also exposes the inherited Lwh vector through GetLwh and
 * SetLwh.
 */
using UnityEngine;

public class BoxTriggerComponent : BaseCollisionComponent
{
    [HideInInspector]
    public ITriggerCtrl goCtrl;
    public Vector3 GetLwh { get { return Lwh; }}

    public void SetLwh(Vector3 _lwh)
    {
        Lwh = _lwh;
    }

    public void SetCtrl(ITriggerCtrl _ctrl)
    {
        goCtrl = _ctrl;
    }

    /// <summary>
    /// Requires only that the other object carries a BoxTriggerComponent; that component's own
    /// goCtrl may still be null.
    /// </summary>
    private bool DetectionValid(GameObject _go)
    {
        BoxTriggerComponent item = _go.GetComponent<BoxTriggerComponent>();
        if (item == null || goCtrl == null)
        {
            return false;
        }
        return true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!DetectionValid(other.gameObject))
        {
            return;
        }
        // Non-null here because DetectionValid just found the same component.
        BoxTriggerComponent other_item = other.gameObject.GetComponent<BoxTriggerComponent>();
        goCtrl.OnTriggerEnter(other,other_item);
    }

    void OnTriggerStay(Collider other)
    {
        if (!DetectionValid(other.gameObject))
        {
            return;
        }
        BoxTriggerComponent other_item = other.gameObject.GetComponent<BoxTriggerComponent>();
        goCtrl.OnTriggerStay(other, other_item);
    }

    void OnTriggerExit(Collider other)
    {
        if (!DetectionValid(other.gameObject))
        {
            return;
        }
        BoxTriggerComponent other_item = other.gameObject.GetComponent<BoxTriggerComponent>();
        goCtrl.OnTriggerExit(other, other_item);
    }

}
