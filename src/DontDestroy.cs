/*
 * Keeps one set of listed objects alive across scene loads. The first Awake marks them
 * DontDestroyOnLoad and sets the static flag, and any later instance destroys its own listed
 * objects instead.
 */
using UnityEngine;
/// <summary>
/// 此脚本用于在开始场景中的背景音乐不被销毁,
/// unity内置API DontDestroyOnLoad()
/// </summary>
public class DontDestroy : MonoBehaviour
{
    private static bool isExist;
    public GameObject[] DontDestroyObjects;
    void Awake()
    {
        if (!isExist)
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                DontDestroyOnLoad(DontDestroyObjects[i]);
            }
            isExist = true;
        }
        else
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                Destroy(DontDestroyObjects[i]);
            }
        }
    }
}
