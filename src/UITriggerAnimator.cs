/*
 * Adds nothing to UIPageAnimator; it is a separate component type with the same behaviour.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITriggerAnimator : UIPageAnimator
{
    
}
