using System;
using UnityEngine;

[Serializable]
public class PedalAcelerador : MonoBehaviour{
    public int forward;
	
    public void Update() {
        // Reset each frame, so acceleration holds only while pressed; any touch on the button sets
        // 1.
        forward = 0;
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
                    // poner el forward
                    forward = 1;
                }
            }
        } else {
            // cambia temporalmente el transparencia del botón para efecto visual
            if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
                Color newAlpha = guiTexture.color;
                newAlpha.a = 0.35f;
                guiTexture.color = newAlpha;
                forward = 1;
            }
            // W also accelerates on desktop, and lights up the button too.
            if(Input.GetKey(KeyCode.W)){
                Color newAlpha = guiTexture.color;
                newAlpha.a = 0.35f;
                guiTexture.color = newAlpha;
                forward = 1;
            }
        }
	}
	
}
