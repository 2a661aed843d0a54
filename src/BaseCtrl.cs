/*
 * Wraps a GameObject in a plain class with Unity-style lifecycle hooks that callers drive by hand.
 * The GameObject and name constructors run Awake then Start before any subclass constructor body
 * runs, while the parameterless one leaves gameobject null and runs neither. Destroy calls
 * OnDestroy and drops both references without destroying the GameObject itself.
 */
using UnityEngine;
/// <summary>
/// 基础的控制类
/// </summary>
public class BaseCtrl : BaseObject
{
    public GameObject gameobject { get; private set; }
    public Transform transform { get; private set; }

    public BaseCtrl() : base()
    {
        this.ObjType = ObjectEnum.GoCtrl;
    }

    public BaseCtrl(GameObject _go) : base()
    {
        this.gameobject = _go;
        this.transform = _go.transform;
        this.ObjType = ObjectEnum.GoCtrl;
        this.Awake();
        this.Start();
    }

    public BaseCtrl(string _name) : base()
    {
        this.gameobject = new GameObject(_name);
        this.transform = gameobject.transform;
        this.ObjType = ObjectEnum.GoCtrl;
        this.Awake();
        this.Start();
    }

    #region 生命周期

    protected virtual void Awake() { }

    protected virtual void Start() { }

    public virtual void Update() { }

    public virtual void FixedUpdate() { }

    public virtual void LateUpdate() { }

    public virtual void OnPause() { }

    public virtual void OnContinue() { }
    protected virtual void OnDestroy() { }

    #endregion

    //设置位置
    public virtual void SetPosition(Vector3 _pos) { }
    public virtual void SetLocalPosition(Vector3 _pos) { }

    public void Destroy()
    {
        this.OnDestroy();
        this.gameobject = null;
        this.transform = null;
    }

}
