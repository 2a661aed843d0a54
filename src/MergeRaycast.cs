using UnityEngine;

/// <summary>
/// Sits on a board tile's object, so a drag raycast that hits the tile finds its controller.
/// </summary>
public class MergeRaycast : MonoBehaviour
{
    public MergeItemCtrl mergeItem;
}
