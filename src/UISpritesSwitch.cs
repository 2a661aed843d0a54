/*
 * Cycles an image through a sprite list on each click and wraps back to the first sprite after the
 * last. SpriteState holds the current index, Start applies it once, and each click advances it and
 * reports the new index through pointerCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISpritesSwitch : MonoBehaviour,IPointerClickHandler
{
    public List<Sprite> Sprites;
    [HideInInspector]
    public Image image;
    public int SpriteState { get; set; }
    public Action<int> pointerCallback;
    private void Awake()
    {
        // The Image is taken from the first child, not from this object.
        image = transform.GetChild(0).GetComponent<Image>();
    }

    // Use this for initialization
    private void Start ()
    {
        // An initial index past the end falls back to 0.
        if (SpriteState>=Sprites.Count)
        {
            SpriteState = 0;
        }
        image.sprite = Sprites[SpriteState];
    }

    #region Implementation of IPointerClickHandler
    public void OnPointerClick(PointerEventData eventData)
    {
        // With three sprites, a click at state 2 moves to 3, which wraps to 0; the callback
        // receives 0.
        SpriteState = SpriteState + 1;
        if (SpriteState >= Sprites.Count)
        {
            SpriteState = 0;
        }
        image.sprite = Sprites[SpriteState];
        if (pointerCallback!=null)
        {
            pointerCallback(SpriteState);
        }
    }
    #endregion
}
