/*
 * Toggles the gear lever between forward and reverse and swaps the texture to match. On touch
 * devices it acts when a touch is released on the button; elsewhere it acts on a mouse click.
 * CamionManejo reads palancaReversa every physics step to choose the sign of the motor torque and
 * which speed cap applies.
 */
using System;
using UnityEngine;

[Serializable]
public class PalancaCambios : MonoBehaviour{
	public Texture2D texturaForward;
	public Texture2D texturaReverse;
    public GUITexture gTexture;
    public bool palancaReversa = false;

	public void Start(){
	}
	
	public void Update(){
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                // Acting on TouchPhase.Ended means a held finger toggles once, on release, rather
                // than every frame.
                if (gTexture.HitTest(touch.position) && touch.phase == TouchPhase.Ended) {
                    if(palancaReversa){
                        palancaReversa = false;
                        gTexture.texture = texturaForward;
                    } else {
                        palancaReversa = true;
                        gTexture.texture = texturaReverse;
                    }
                }
            }
        } else {
		    if (Input.GetMouseButtonDown(0) && gTexture.HitTest(Input.mousePosition)) {
                if (palancaReversa == true) {
                    palancaReversa = false;
                    gTexture.texture = texturaForward;
                } else {
                    if (palancaReversa == false) {
                        palancaReversa = true;
                        gTexture.texture = texturaReverse;
                    }
                }
		    }
        }
	}
}
