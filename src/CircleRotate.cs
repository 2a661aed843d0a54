using UnityEngine;

public class CircleRotate : MonoBehaviour {
    [SerializeField] private float _speed;
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // _speed is degrees per second around z. deltaTime keeps the rotation frame-rate
        // independent.
        transform.Rotate(Vector3.forward * _speed * Time.deltaTime);    //注意调用正确，第一个向量为单位走法方向
    }
}
