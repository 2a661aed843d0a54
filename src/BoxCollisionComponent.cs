/*
 * Forwards Unity physics collision callbacks to a controller assigned through SetCtrl. Each
 * callback logs first, then reaches goCtrl only if the other object also carries a
 * BoxCollisionComponent and this one has a controller; the other side's controller is not checked.
 */
using UnityEngine;

public class BoxCollisionComponent : BaseCollisionComponent
{

    [HideInInspector]public ICollisionCtrl goCtrl;

    public void SetCtrl(ICollisionCtrl _ctrl)
    {
        goCtrl = _ctrl;
    }
    /// <summary>
    /// Returns false when the other object has no BoxCollisionComponent or SetCtrl has not yet
    /// given this one a controller.
    /// </summary>
    private bool DetectionValid(GameObject _go)
    {
        BoxCollisionComponent item = _go.GetComponent<BoxCollisionComponent>();
        if(item == null || goCtrl == null)
        {
            return false;
        }
        return true;
    }

    
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("检测到碰撞开始");
        if (!DetectionValid(collision.gameObject))
        {
            return;
        }
        goCtrl.OnCollisionEnter(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        Debug.Log("检测到碰撞中");
        if (!DetectionValid(collision.gameObject))
        {
            return;
        }
        goCtrl.OnCollisionStay(collision);
    }

    void OnCollisionExit(Collision collision)
    {
        Debug.Log("碰撞结束");
        if (!DetectionValid(collision.gameObject))
        {
            return;
        }
        goCtrl.OnCollisionExit(collision);
    }
}
