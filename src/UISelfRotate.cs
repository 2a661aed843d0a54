using UnityEngine;

public class UISelfRotate : MonoBehaviour
{
    public Vector3 angle;

    // Update is called once per frame
    void Update()
    {
        // angle is degrees per second per axis. deltaTime keeps the speed frame-rate independent.
        transform.Rotate(angle*Time.deltaTime);
    }
}
