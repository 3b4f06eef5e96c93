/*
 * After all Updates each frame, aligns this object's forward with the camera's forward.
 */
using UnityEngine;

public class DontRotate : MonoBehaviour
{
    public Transform cam;

    void LateUpdate()
    {
        transform.LookAt(transform.position + cam.forward);
    }
}
