/*
 * Turns a held brake button, or the S key off mobile, into a brake value of 0 or 1. CamionManejo
 * multiplies that value by BrakeTorque each physics step. Update clears the value and dims the
 * button to alpha 0.2 every frame, then sets it and highlights the button only while it is
 * pressed, so braking stops on the first frame after release.
 */
using System;
using UnityEngine;

[Serializable]
public class PedalFreno : MonoBehaviour{
    public int brake;

    public void Update() {
        // inicializamos el brake como 0
        brake = 0;
        // estado original del cuadro de colisión
        Color espera = guiTexture.color;
        espera.a = 0.2f;
        guiTexture.color = espera;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                if (guiTexture.HitTest(touch.position)) {
                    // cambia temporalmente el transparencia del botón para efecto visual
                    Color newAlpha = guiTexture.color;
                    newAlpha.a = 0.35f;
                    guiTexture.color = newAlpha;
                    // poner el brake
                    brake = 1;
                }
            }
        } else {
            if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
                Color newAlpha = guiTexture.color;
                newAlpha.a = 0.35f;
                guiTexture.color = newAlpha;
                brake = 1;
            }
            // On desktop the S key brakes as well as a mouse hold, and either one sets brake to 1.
            if(Input.GetKey(KeyCode.S)){
                Color newAlpha = guiTexture.color;
                newAlpha.a = 0.35f;
                guiTexture.color = newAlpha;
                brake = 1;
            }
        }
    }
}
