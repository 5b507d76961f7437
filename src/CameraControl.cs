/*
 * Turns the camera target about the vertical axis while a left or right button is held, at 90
 * degrees per second: positive for izquierda, negative for derecha. Each frame the button is first
 * dimmed to alpha 0.2 and raised to 0.35 only if pressed, so the highlight lasts just as long as
 * the press.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraControl : MonoBehaviour{
    public Transform cameraTarget;
    public Directions direction;
	
	public void Update(){
        Color espera = guiTexture.color;
        espera.a = 0.2f;
        guiTexture.color = espera;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                if (guiTexture.HitTest(touch.position)) {
                    Color newAlpha = guiTexture.color;
                    newAlpha.a = 0.35f;
                    guiTexture.color = newAlpha;
                    if(direction == Directions.izquierda){
                        // Scaling by Time.deltaTime keeps the rate independent of frame rate; at
                        // 60 frames per second each frame turns 1.5 degrees.
                        cameraTarget.Rotate(0, 90 * Time.deltaTime, 0);
                    }
                    if(direction == Directions.derecha) {
                        cameraTarget.Rotate(0, 90 * Time.deltaTime * -1, 0);
                    }
                }
            }
            
        } else{
            // GetMouseButton is true on every frame the button is held, not only the first, so the
            // turn continues for the whole press.
            if (Input.GetMouseButton(0) && guiTexture.HitTest(Input.mousePosition)) {
                Color newAlpha = guiTexture.color;
                newAlpha.a = 0.35f;
                guiTexture.color = newAlpha;
                if(direction == Directions.izquierda){
                    cameraTarget.Rotate(0, 90 * Time.deltaTime, 0);
                }
                if(direction == Directions.derecha) {
                    cameraTarget.Rotate(0, 90 * Time.deltaTime * -1, 0);
                }
			}
		}
	}
	
}
