/*
 * Builds the UI hierarchy on first access and tracks which pages are registered, updated and
 * stacked. The Instance getter creates a UIRoot object with a camera-space canvas, an orthographic
 * UI camera, a screen-size scaler, three stretched child containers and a new EventSystem. Pages
 * live in three collections. pageDict maps a type-name string to the one instance shown under that
 * name. updateList receives per-frame Update calls. pageList is a stack with the top page last.
 * ShowPage registers a page and shows it with its data, and PopNode moves a page to the top of the
 * stack. ClosePage pops a page, re-shows the one below and then hides the closed page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this and OnDestroy clears it, so after the manager is destroyed the next Instance
    /// access builds a fresh hierarchy.
    /// </summary>
    private static UIManager instance;

    public Transform root;
    public Transform fixedRoot;
    public Transform normalRoot;
    public Transform popupRoot;

    public Camera uiCamera;

    public static UIManager Instance
    {
        get
        {
            // A null value means no manager has awakened or the last one was destroyed. Inside
            // InitRoot, AddComponent<UIManager> runs Awake at once, so instance is set before the
            // getter returns.
            if (instance == null)
            {
                InitRoot();
            }

            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    private static void InitRoot()
    {
        GameObject uiRoot = new GameObject("UIRoot");
        // Objects go on the built-in UI layer so the UI camera's culling mask includes them.
        uiRoot.layer = LayerMask.NameToLayer("UI");
        instance = uiRoot.AddComponent<UIManager>();
        uiRoot.AddComponent<RectTransform>();
        Canvas canvas = uiRoot.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.pixelPerfect = true;
        uiRoot.AddComponent<GraphicRaycaster>();
        instance.root = uiRoot.transform;

        GameObject go = new GameObject("UICamera")
        {
            layer = LayerMask.NameToLayer("UI"),
            transform =
            {
                parent = uiRoot.transform,
                localPosition = new Vector3(0, 0, -100),
            }
        };
        Camera cam = go.AddComponent<Camera>();
        // Clearing only depth keeps whatever other cameras drew, so the UI renders over the scene.
        cam.clearFlags = CameraClearFlags.Depth;
        cam.orthographic = true;
        cam.farClipPlane = 200;
        canvas.worldCamera = cam;
        // Restricts the camera to layer 5, Unity's built-in UI layer.
        cam.cullingMask = 1 << 5;
        cam.nearClipPlane = -50;
        cam.farClipPlane = 50;
        instance.uiCamera = cam;
        go.AddComponent<GUILayer>();

        CanvasScaler cs = uiRoot.AddComponent<CanvasScaler>();
        // Expand scales the canvas by the smaller of the width and height ratios, so the whole
        // reference area stays visible. For example, a 1080x1920 screen gives ratios of about 0.83
        // and 0.87. The scaler uses 0.83, so the canvas becomes 1300 wide by about 2311 tall.
        cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        cs.referenceResolution = new Vector2(1300,2208);
        cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        // The containers are siblings in creation order (normal, fixed, popup), and uGUI draws
        // later siblings on top. Popup content therefore covers fixed content, which covers normal
        // content.
        go = CreateSubCanvasForRoot(uiRoot.transform, 0);
        go.name = "NormalRoot";
        instance.normalRoot = go.transform;

        instance.normalRoot.transform.localScale = Vector3.one;

        go = CreateSubCanvasForRoot(uiRoot.transform, 250);
        go.name = "FixedRoot";
        instance.fixedRoot = go.transform;
        instance.fixedRoot.transform.localScale = Vector3.one;

        go = CreateSubCanvasForRoot(uiRoot.transform, 500);
        go.name = "PopupRoot";
        instance.popupRoot = go.transform;

        instance.popupRoot.transform.localScale = Vector3.one;
        // Any existing object named EventSystem is removed immediately, so the one created below
        // under UIRoot handles input.
        GameObject eventSystem = GameObject.Find("EventSystem");
        if (eventSystem != null)
        {
            DestroyImmediate(eventSystem);
        }
        GameObject esObj = new GameObject("EventSystem")
        {
            layer = LayerMask.NameToLayer("UI")
        };
        esObj.transform.SetParent(uiRoot.transform);
        esObj.AddComponent<EventSystem>();
        esObj.AddComponent<StandaloneInputModule>();
    }

    /// <summary>
    /// Creates a plain RectTransform child without adding a Canvas component.
    /// </summary>
    private static GameObject CreateSubCanvasForRoot(Transform root, int sort)
    {
        GameObject go = new GameObject("canvas")
        {
            transform = {parent = root},
            layer = LayerMask.NameToLayer("UI")
        };

        RectTransform rt = go.AddComponent<RectTransform>();
        // The two inset calls zero the position and size on both axes. With anchors then spanning
        // 0 to 1 and a zero size delta, the child fills its parent.
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        return go;
    }

    /// <summary>
    /// Clearing the static field makes the next Instance access rebuild the UI root instead of
    /// returning a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Keys come from typeof(T).ToString(), which is the namespace-qualified type name.
    /// String-based calls must pass that same form to reach pages shown generically.
    /// </summary>
    private Dictionary<string, BaseUIPage> pageDict = new Dictionary<string, BaseUIPage>();
    /// <summary>
    /// A page is appended here only when it is first added to pageDict, and ClearPanelDict empties
    /// both collections together.
    /// </summary>
    private List<BaseUIPage> updateList = new List<BaseUIPage>();
    /// <summary>
    /// 管理页面显示的栈
    /// </summary>
    private List<BaseUIPage> pageList = new List<BaseUIPage>();

    #region 外部接口
    /// <summary>
    /// Forgets the stack order without hiding any page.
    /// </summary>
    public void ClearList()
    {
        pageList.Clear();
    }

    public void ClearPanelDict()
    {
        pageDict.Clear();
        updateList.Clear();
    }

    /// <summary>
    /// 释放所有面板
    /// </summary>
    public void ClearAllPanel()
    {
        ClearList();
        ClearPanelDict();
    }

    /// <summary>
    /// Reuses the registered instance for T when one exists; otherwise it constructs a new T, which
    /// the string overload then registers.
    /// </summary>
    private void ShowPage<T>(Action callback, object pageData, bool isAsync) where T : BaseUIPage, new()
    {
        string pageName = typeof(T).ToString();

        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ShowPage(pageName, pageDict[pageName], callback, pageData, isAsync);
        }
        else
        {
            var instance = new T();
            ShowPage(pageName, instance, callback, pageData, isAsync);
        }
    }

    /// <summary>
    /// A name already in pageDict wins over pageInstance, so passing a different object under a
    /// known name shows the registered one. The page's data is overwritten on every call, including
    /// with null from the overloads that take no data.
    /// </summary>
    private void ShowPage(string pageName, BaseUIPage pageInstance, Action callback, object pageData, bool isAsync)
    {
        if (string.IsNullOrEmpty(pageName) || pageInstance == null)
        {
            Debug.LogError("[UI] show page error with :" + pageName + " maybe null instance.");
            return;
        }

        if (pageDict == null)
            pageDict = new Dictionary<string, BaseUIPage>();

        BaseUIPage page;
        if (pageDict.ContainsKey(pageName))
        {
            page = pageDict[pageName];
        }
        else
        {
            pageDict.Add(pageName, pageInstance);
            updateList.Add(pageInstance);
            page = pageInstance;
        }
        page.data = pageData;
        if (isAsync)
            page.Show(callback);
        else
            page.Show();
    }

    /// <summary>
    /// Overloads without an Action use the synchronous Show(), and the ones taking a callback use
    /// Show(callback).
    /// </summary>
    public void ShowPage<T>() where T : BaseUIPage, new()
    {
        ShowPage<T>(null, null, false);
    }

    public void ShowPage<T>(object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(null, pageData, false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance)
    {
        ShowPage(pageName, pageInstance, null, null, false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, object pageData)
    {
        ShowPage(pageName, pageInstance, null, pageData, false);
    }

    public void ShowPage<T>(Action callback) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, null, true);
    }

    public void ShowPage<T>(Action callback, object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, pageData, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, Action callback)
    {
        ShowPage(pageName, pageInstance, callback, null, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, Action callback, object pageData)
    {
        ShowPage(pageName, pageInstance, callback, pageData, true);
    }
    /// <summary>
    /// 压入新页面，并管理页面栈
    /// </summary>
    public void PopNode(BaseUIPage page)
    {
        if (pageList == null)
            pageList = new List<BaseUIPage>();

        if (page == null)
        {
            Debug.LogError("[UI] page popup is null.");
            return;
        }
        // The page is raised to last sibling before the back check, so it draws above its siblings
        // even when it is not pushed.
        page.transform.SetAsLastSibling();
        // When the page's CheckIfNeedBack returns true, the stack is left untouched.
        if (CheckIfNeedBack(page))
            return;

        var hasSame = false;

        // A page already on the stack moves to the top instead of being duplicated: pushing A onto
        // [A,B,C] gives [B,C,A].
        for (var i = 0; i < pageList.Count; i++)
        {
            if (pageList[i].Equals(page))
            {
                pageList.RemoveAt(i);
                pageList.Add(page);
                hasSame = true;
                break;
            }
        }
        if (!hasSame)
            pageList.Add(page);
        
        HideOldNodes();
    }

    private static bool CheckIfNeedBack(BaseUIPage page)
    {
        if (page != null && page.CheckIfNeedBack())
            return true;
        return false;
    }

    private void HideOldNodes()
    {
        if (pageList.Count < 0) return;

        // Only a top page in HideOther mode hides the pages beneath it; every active one below is
        // hidden, from top to bottom.
        if (pageList[pageList.Count - 1].mode == UIPageMode.HideOther)
        {
            for (var i = pageList.Count - 2; i >= 0; i--)
            {
                if (pageList[i].isActive())
                    pageList[i].Hide();
            }
        }
    }

    /// <summary>
    /// 关闭顶部页面，并激活其下一个页面
    /// </summary>
    public void ClosePage()
    {
        // A stack with one page or fewer returns, so the bottom page cannot be closed through this
        // overload.
        if (pageList == null || pageList.Count <= 1) return;

        var closePage = pageList[pageList.Count - 1];
        pageList.RemoveAt(pageList.Count - 1);

        if (pageList.Count > 0)
        {
            var pageNameStr = pageList[pageList.Count - 1].GetType().ToString();
            var page = pageList[pageList.Count - 1];
            // For an async page below, the closed page is hidden in the show callback, after the
            // page below has appeared. Otherwise it is hidden right after the synchronous show.
            if (page.isAsyncUI)
                ShowPage(pageNameStr, page, () => { closePage.Hide(); }, page.data);
            else
            {
                ShowPage(pageNameStr, page, page.data);
                closePage.Hide();
            }
        }
    }

    public void ClosePage(BaseUIPage target)
    {
        if (target == null)
            return;
        // An inactive target is only removed from wherever it sits in the stack; it is not hidden.
        if (!target.isActive() && pageList != null)
        {
            for (var i = 0; i < pageList.Count; i++)
            {
                if (pageList[i] == target)
                {
                    pageList.RemoveAt(i);
                    return;
                }
            }
            return;
        }
        // Closing the top page mirrors ClosePage(). If the target was the only page, control falls
        // through to the Hide at the end.
        if (pageList != null && pageList.Count >= 1 && pageList[pageList.Count - 1] == target)
        {
            pageList.RemoveAt(pageList.Count - 1);
            if (pageList.Count > 0)
            {
                var type = pageList[pageList.Count - 1].GetType().ToString();
                var page = pageList[pageList.Count - 1];

                if (page.isAsyncUI)
                    ShowPage(type, page, () =>
                    {
                        target.Hide();
                    }, page.data);
                else
                {
                    ShowPage(type, page, page.data);
                    target.Hide();
                }
                return;
            }
        }
        else if (target.CheckIfNeedBack() && pageList.Count > 0)
        {
            // When the target is not on top and its CheckIfNeedBack returns true, the current top
            // page is refreshed before the target hides.
            pageList[pageList.Count - 1].Refresh();
        }
        target.Hide();
    }

    public void ClosePage<T>() where T : BaseUIPage
    {
        var pageType = typeof(T).ToString();
        if (pageDict != null && pageDict.ContainsKey(pageType))
        {
            ClosePage(pageDict[pageType]);
        }
        else
        {
            // Only pages registered in pageDict can be closed by type; otherwise an error is
            // logged.
            Debug.LogError(pageType + "havnt show yet!");
        }
    }

    public void ClosePage(string pageName)
    {
        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ClosePage(pageDict[pageName]);
        }
        else
        {
            Debug.LogError(pageName + " havnt show yet!");
        }
    }

    /// <summary>
    /// 返回已经打开的页面(打开后需再次调用显示)
    /// </summary>
    public T GetPage<T>() where T : BaseUIPage,new()
    {
        // Returns the registered instance without showing it, or null when the page was never
        // shown.
        if (pageDict == null) return null;
        var pageNameStr = typeof(T).ToString();
        if (pageDict.ContainsKey(pageNameStr))
        {
            return (T)pageDict[pageNameStr];
        }
        return null;
    }

    /// <summary>
    /// 得到最顶层页面
    /// </summary>
    public BaseUIPage GetTopPage()
    {
        if (pageList == null || pageList.Count == 0)
            return null;
        return pageList[pageList.Count - 1];
    }

    #endregion

    /// <summary>
    /// Registered pages receive Update each frame only while active; hidden pages are skipped.
    /// </summary>
    void Update()
    {
        if (updateList == null) return;
        for (int i = 0; i < updateList.Count; i++)
        {
            if (updateList[i].isActive())
                updateList[i].Update();
        }
    }
}
