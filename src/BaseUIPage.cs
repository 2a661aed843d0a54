using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Base of every page. UIManager creates each page once with new T() and shows it; the page's prefab
/// is loaded and instantiated under the root for its type on the first show.
/// </summary>
public class BaseUIPage
{
    public UIPageType type = UIPageType.Normal;
    public UIPageMode mode = UIPageMode.DoNothing;
    public UIPageCollider collider = UIPageCollider.None;
    /// <summary>
    /// Set by UIManager before each show, so Start can read it.
    /// </summary>
    public object data;
    public GameObject gameobject;
    public Transform transform;
    public bool isAsyncUI = false;

    public BaseUIPage(UIPageType _type, UIPageMode _mode, UIPageCollider _collider)
    {
        this.type = _type;
        this.mode = _mode;
        this.collider = _collider;
    }

    protected virtual string PrefabPathName() { return null; }

    protected virtual void Awake() { }

    /// <summary>
    /// Runs on every show, after data is set.
    /// </summary>
    protected virtual void Start() { }

    public virtual void Update() { }

    public virtual void Hide()
    {
        this.gameobject.SetActive(false);
    }

    public virtual void Refresh() { }

    protected virtual void OnDestroy() { }

    public void Show()
    {
        Show(null);
    }

    public void Show(Action _callback)
    {
        if (this.gameobject == null)
        {
            GameObject prefab = Resources.Load<GameObject>(PrefabPathName());
            this.gameobject = Object.Instantiate(prefab);
            this.gameobject.name = prefab.name;
            this.transform = this.gameobject.transform;
            this.transform.SetParent(GetRoot(), false);
            Awake();
        }
        this.gameobject.SetActive(true);
        Start();
        UIManager.Instance.PopNode(this);
        if (_callback != null)
            _callback();
    }

    private Transform GetRoot()
    {
        if (this.type == UIPageType.Fixed)
            return UIManager.Instance.fixedRoot;
        if (this.type == UIPageType.PopUp)
            return UIManager.Instance.popupRoot;
        return UIManager.Instance.normalRoot;
    }

    public bool isActive()
    {
        return this.gameobject != null && this.gameobject.activeSelf;
    }

    /// <summary>
    /// NeedBack pages stay off the page stack: they hide nothing, and closing one refreshes the top page.
    /// </summary>
    public bool CheckIfNeedBack()
    {
        return this.mode == UIPageMode.NeedBack;
    }

    /// <summary>
    /// Plays the UIAnimator animation of that name on the object; without a UIAnimator it is done at once.
    /// </summary>
    protected void RunAnimation(GameObject _go, string _name, Action _action = null)
    {
        UIAnimator animator = _go.GetComponent<UIAnimator>();
        if (animator == null)
        {
            if (_action != null)
                _action();
            return;
        }
        animator.RunAnimation(_name, _action);
    }

    protected void RunAnimation(Transform _trans, string _name, Action _action = null)
    {
        RunAnimation(_trans.gameObject, _name, _action);
    }

    protected void Destroy(Object _obj)
    {
        Object.Destroy(_obj);
    }
}
