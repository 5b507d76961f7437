using System;
using UnityEngine;

[Serializable]
public class RotableGui : MonoBehaviour{
    public float angle;
    // 150 degrees of wheel give the front wheels 30 through angle/5.
    public float maxAngle = 150.0f;
    private bool agarrado;
    private float anguloAnterior;

    public void Update(){
        bool presionado = false;
        Vector3 puntero = Input.mousePosition;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                if (guiTexture.HitTest(touch.position) && touch.phase != TouchPhase.Ended) {
                    presionado = true;
                    puntero = touch.position;
                }
            }
        } else {
            presionado = Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition);
        }
        // Released, the wheel goes back to the centre.
        if (!presionado){
            agarrado = false;
            angle = 0;
            return;
        }
        // Follows the pointer's turn around the wheel's centre since the grab, counter-clockwise
        // positive.
        Vector2 centro = guiTexture.pixelInset.center;
        float anguloPuntero = Mathf.Atan2(puntero.y - centro.y, puntero.x - centro.x) * Mathf.Rad2Deg;
        if (agarrado) angle = Mathf.Clamp(angle + Mathf.DeltaAngle(anguloAnterior, anguloPuntero), -maxAngle, maxAngle);
        anguloAnterior = anguloPuntero;
        agarrado = true;
    }
}
