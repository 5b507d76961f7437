using System;
using UnityEngine;

[Serializable]
public class SmoothFollow : MonoBehaviour{
    public Transform target;
    // Set by BotonEngancharDesenganchar: close without a trailer, far with one.
    public bool closeCamera = true;
    public float nearDistance = 10.0f;
    public float farDistance = 20.0f;
    public float height = 5.0f;
    public float damping = 3.0f;

    public void LateUpdate(){
        // Eases toward a point behind and above the pivot, so the camera follows its turns.
        float distance = closeCamera ? nearDistance : farDistance;
        Vector3 wantedPosition = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
        transform.LookAt(target);
    }
}
