/*
 * Handles one result-screen button whose role comes from tipoBoton: menu opens the main menu,
 * repetir reloads the current scene, and siguiente queues the next level for the loading scene.
 * Repeating or advancing first clears LevelManager.gameEnded, a static flag that survives scene
 * loads.
 */
using System;
using UnityEngine;

[Serializable]
public class BotonesResultado : MonoBehaviour{
    public Boton tipoBoton;

    public void Update(){
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began){
                    if (tipoBoton == Boton.menu) Application.LoadLevel("main_menu");
                    if (tipoBoton == Boton.repetir) {LevelManager.gameEnded = false; Application.LoadLevel(Application.loadedLevelName);}
                    // With nextLevel 4 this stores "level_4", which the loading scene's LoadLevel
                    // script then opens.
                    if (tipoBoton == Boton.siguiente) {LevelManager.gameEnded = false;GameManager.levelToLoad = "level_" + LevelManager.nextLevel;Application.LoadLevel("loading");}
                }
            }
        } else {
            if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)){
                if (tipoBoton == Boton.menu) Application.LoadLevel("main_menu");
                if (tipoBoton == Boton.repetir) {LevelManager.gameEnded = false; Application.LoadLevel(Application.loadedLevelName);}
                if (tipoBoton == Boton.siguiente) {LevelManager.gameEnded = false;GameManager.levelToLoad = "level_" + LevelManager.nextLevel;Application.LoadLevel("loading");}
            }
        }
    }
}
