/*
 * Half a second after Awake, a coroutine builds a DOTween sequence that moves this object's
 * RectTransform linearly to anchored position (169,145) and then to (169,175), 0.8 s each.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIFactoryProductEffect : MonoBehaviour 
{
    private void Awake()
	{
		StartCoroutine(waitForOneSecond());
	}
	IEnumerator waitForOneSecond()
	{
		yield return new WaitForSeconds(0.5f);
		RectTransform t = this.transform as RectTransform;
		var fpEffect = DOTween.Sequence();
		fpEffect.Append(t.DOAnchorPos3D(new Vector3(169,145,0), 0.8f).SetEase(Ease.Linear));
		fpEffect.Append(t.DOAnchorPos3D(new Vector3(169,175,0), 0.8f).SetEase(Ease.Linear));
		// A loop count of -1 makes the sequence repeat without end, restarting from its first
		// tween each time.
		fpEffect.SetLoops(-1, LoopType.Restart);
	}

    // Use this for initialization
    void Start () 
    {
        
	}

    // Update is called once per frame
	void Update () 
    {

	}
}
