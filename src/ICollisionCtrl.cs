/*
 * Collision enter, stay and exit callbacks with the same signatures as Unity's physics messages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public interface ICollisionCtrl
{
    void OnCollisionEnter(Collision collision);
    void OnCollisionStay(Collision collision);
    void OnCollisionExit(Collision collision);
}
