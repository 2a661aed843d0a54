/*
 * Clones a template item under a parent to build list rows. The template is hidden in Start, and
 * each clone is made active.
 */
using UnityEngine;

public class UICommonList : MonoBehaviour
{
    //----------------------------  funtion  ---------------------------------//
    #region funtion
    void Start()
    {
        if (item)
        {
            item.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public Transform CreateItem<T>(int index) where T : MonoBehaviour
    {
        // The clone is named from the template plus "(Clone)", so index 3 gives for example
        // "Item(Clone)3".
        Transform trans = GameObject.Instantiate(item).transform;
        trans.gameObject.AddComponent<T>();
        trans.SetParent(parent.transform);
        // SetParent keeps world scale, so the local scale is reset to one after parenting.
        trans.localScale = Vector3.one;
        trans.name += index;
        trans.gameObject.SetActive(true);
        return trans;
    }

    public Transform CreateItem(int index)
    {
        Transform trans = GameObject.Instantiate(item).transform;
        trans.SetParent(parent.transform);
        trans.localScale = Vector3.one;
        trans.name += index;
        trans.gameObject.SetActive(true);
        return trans;
    }
    #endregion
    //----------------------------  parame  ---------------------------------//
    #region parame
    public GameObject item;
    public Transform parent;
    #endregion

}
