using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
    //----------------------------  funtion  ---------------------------------//
    #region funtion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both overloads are empty, so buttons using this play nothing.
    /// </summary>
    public void PlaySound()
    {
       
    }

    public void PlaySound(string soundName)
    {
        
    }
    #endregion
    /// <summary>
    /// Default sound name, not read by the methods above.
    /// </summary>
    private string _soundName = "button_normal_sfx";
}
