/*
 * Plays a window-open effect with DOTween. The window grows from zero scale, and then a child
 * named Mask, if present, fades in from fully transparent black.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UIWindowOpenAnimation : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayOpenAnimation()
    {
        // X and Y start at zero while Z stays 1, so the window is invisible until the tween grows
        // it.
        transform.localScale = new Vector3(0, 0, 1);
        Transform mask_trans = transform.Find("Mask");
        if (mask_trans != null)
        {
            mask_trans.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
        // SetUpdate(true) runs the tweens on unscaled time, so they still play when Time.timeScale
        // is 0. The mask fade is appended, so it starts after the 0.3 second scale and the whole
        // sequence takes 0.5 seconds.
        Sequence sequence = DOTween.Sequence()
            .Append(transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetUpdate(true).SetEase(Ease.OutBack).SetAutoKill(true));
        if (mask_trans != null)
        {
            sequence.Append(mask_trans.GetComponent<Image>().DOFade(0.64705884f, 0.2f).SetUpdate(true).SetEase(Ease.Linear).SetAutoKill(true));
        }
        sequence.Play();
    }
}
