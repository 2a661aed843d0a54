/*
 * Hides its own GameObject as soon as a pointer is pressed on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDownHide : MonoBehaviour, IPointerDownHandler
{
    //----------------------------  funtion  ---------------------------------//
    #region funtion
    public void OnPointerDown(PointerEventData eventData)
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
