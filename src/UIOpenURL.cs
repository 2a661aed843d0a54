using UnityEngine;
using UnityEngine.EventSystems;

public class UIOpenURL : MonoBehaviour,IPointerClickHandler
{
    public string Url;

    /// <summary>
    /// Opens Url with the platform's handler on every click.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Application.OpenURL(Url);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
