/*
 * Forwards a click to every other UI object under the pointer, not only the topmost one. This lets
 * objects hidden underneath react as well.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventPasser : MonoBehaviour {
	void Awake () {
        EventTriggerListener.Get(gameObject).onClick += OnClick;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnClick(GameObject go, BaseEventData data)
    {
        Debug.Log("UIEventPasser OnClick!");
        // The as cast gives null for data that is not pointer data.
        PassEvent<IPointerClickHandler>(data as PointerEventData, ExecuteEvents.pointerClickHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll collects every hit at the pointer position, not only the first.
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            // The object that already got the click is skipped, so it does not handle the click
            // twice.
            if (current != results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
            }
        }
    }
}
