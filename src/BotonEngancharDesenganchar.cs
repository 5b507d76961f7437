/*
 * Makes a screen button toggle the trailer hitch. A touch that begins on the button (iOS or
 * Android), or a left click on it elsewhere, detaches the trailer when the hitch reports
 * enganchado, or attaches it when permitirEnganchar is set. Each toggle updates the truck's
 * AttachedTrailer flag, which the win check reads. It also switches the follow camera: close when
 * detached, far when attached, and close at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class BotonEngancharDesenganchar : MonoBehaviour{
    public SmoothFollow smoothFollow;
    public CamionManejo truckScript;
    public EngancheCamion engancheAcopladoScript;
    private float newCameraPosition;
    private float newCameraPivotPosition;

    public void Start() {
        NearCamera();
    }

    public void Update(){
        // A tap detaches when hooked and attaches otherwise.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                // Only TouchPhase.Began counts, so keeping a finger on the button does not toggle
                // again on later frames.
                if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began){
                    if(engancheAcopladoScript.enganchado){
                        truckScript.AttachedTrailer = false;
                        engancheAcopladoScript.Desenganchar();
                        NearCamera();
                    } else if(engancheAcopladoScript.permitirEnganchar) {
                        truckScript.AttachedTrailer = true;
                        engancheAcopladoScript.Enganchar();
                        FarCamera();
                    }
                }
            }
        } else {
            if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)){
                if(engancheAcopladoScript.enganchado){
                    truckScript.AttachedTrailer = false;
                    engancheAcopladoScript.Desenganchar();
                    NearCamera();
                } else if(engancheAcopladoScript.permitirEnganchar) {
                    truckScript.AttachedTrailer = true;
                    engancheAcopladoScript.Enganchar();
                    FarCamera();
                }
            }
        }
    }

    public void FarCamera() {
        smoothFollow.closeCamera = false;
    }

    public void NearCamera() {
        smoothFollow.closeCamera = true;
    }
}
