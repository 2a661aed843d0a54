/*
 * Tutorial overlay page that points a finger at one merge slot and the first card, chosen by
 * GameManager.CourseStep. Awake gives the page and both finger images their own sorting canvases.
 * Start shows the finger for step 1 or 2 and lifts that step's slot and card above the page. Hide
 * removes the components added to them, advances CourseStep, and after step 2 saves the finished
 * flag before the base page hides. Start and Hide both read CourseStep, so it must stay the same
 * while the page is open or the wrong objects get cleaned up.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameCourse : BaseUIPage 
{
    public GameObject course01;
    public GameObject course02;

    public UIGameCourse() : base(UIPageType.Fixed, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameCourse";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        course01 = transform.Find("Image_Finger01").gameObject;
        course02 = transform.Find("Image_Finger02").gameObject;

        // Sorting orders layer the tutorial: the page sits at 1, the raised slot and card at 2
        // (set in Start) and both fingers at 3. The fingers draw over the raised items and the
        // items draw over the page. The raycaster lets the page's own canvas receive clicks.
        gameobject.AddComponent<Canvas>().overrideSorting = true;
        gameobject.GetComponent<Canvas>().sortingOrder = 1;
        gameobject.AddComponent<GraphicRaycaster>();

        course01.AddComponent<Canvas>().overrideSorting = true;
        course01.GetComponent<Canvas>().sortingOrder = 3;
        course02.AddComponent<Canvas>().overrideSorting = true;
        course02.GetComponent<Canvas>().sortingOrder = 3;
    }

    protected override void Start()
    {
        base.Start();

        // Both fingers start hidden so only the current step's finger shows; any CourseStep other
        // than 1 or 2 leaves both hidden and raises nothing.
        course01.SetActive(false);
        course02.SetActive(false);

        if (Singletion<GameManager>.Instance.CourseStep == 1)
        {
            course01.SetActive(true);
            // mergeItemCtrls[1][2] is the slot raised for step 1; its GraphicRaycaster keeps it
            // clickable while it sits above the overlay.
            Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.AddComponent<Canvas>().overrideSorting = true;
            Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.GetComponent<Canvas>().sortingOrder = 2;
            Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.AddComponent<GraphicRaycaster>();
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<Canvas>().overrideSorting = true;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>().sortingOrder = 2;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<GraphicRaycaster>();
        }
        else if (Singletion<GameManager>.Instance.CourseStep == 2)
        {
            course02.SetActive(true);
            Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.AddComponent<Canvas>().overrideSorting = true;
            Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.GetComponent<Canvas>().sortingOrder = 2;
            Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.AddComponent<GraphicRaycaster>();
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<Canvas>().overrideSorting = true;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>().sortingOrder = 2;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<GraphicRaycaster>();
        }
    }

    public override void Hide()
    {
        if (Singletion<GameManager>.Instance.CourseStep == 1)
        {
            // The GraphicRaycaster is destroyed before the Canvas it depends on. CourseStep then
            // moves on so the next showing uses the other finger.
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.GetComponent<Canvas>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>());
            Singletion<GameManager>.Instance.CourseStep = Singletion<GameManager>.Instance.CourseStep + 1;
        }
        else if (Singletion<GameManager>.Instance.CourseStep == 2)
        {
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.GetComponent<Canvas>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>());
            // Saving GameCourse as 1 marks the tutorial done once its second step closes.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameCourse", 1);
            Singletion<GameManager>.Instance.CourseStep = Singletion<GameManager>.Instance.CourseStep + 1;
        }
        // 想 退出就退出吧
        base.Hide();
    }
}
