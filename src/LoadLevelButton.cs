/*
 * Draws and handles one level-select button. Start finds the GameManager by tag and checks whether
 * levelToLoad is unlocked. It then shows either the numbered button with its stars, or a padlock
 * with no stars. Pressing an unlocked button stores the scene name in GameManager.levelToLoad and
 * opens the loading scene, which then loads the level.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevelButton : MonoBehaviour{
    public int levelToLoad;
    public bool nivelDesbloqueado;
    private GameManager gameManagerScript;
    private GUITexture levelStars;

    public void Start() {
        gameManagerScript = GameObject.FindWithTag("GameManager").GetComponent("GameManager") as GameManager;
        if(gameManagerScript.EstadoNivel(levelToLoad) == "unlocked") nivelDesbloqueado = true;
        else nivelDesbloqueado = false;

        // Needs at least two GUITextures across this object and its children; the one at index 1
        // shows the stars.
        levelStars = (GUITexture)gameObject.GetComponentsInChildren(typeof(GUITexture))[1];
        
        if (nivelDesbloqueado) {
            guiTexture.texture = Resources.Load("BotonLevel" + levelToLoad) as Texture;
            // The texture name is built from the saved count, for example Stars_2 for two stars.
            levelStars.guiTexture.texture = Resources.Load("Stars_"+gameManagerScript.EstrellasNivel(levelToLoad)) as Texture;
        } else {
            guiTexture.texture = Resources.Load("BotonLevelCandado") as Texture;
            levelStars.guiTexture.texture = Resources.Load("Stars_0") as Texture;
        }
    }

	public void Update(){
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
            foreach (Touch touch in Input.touches){
                if (guiTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began && nivelDesbloqueado) {
                    CargarNivel ("" + levelToLoad);
                }
            }
        } else {
            if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition) && nivelDesbloqueado) {
                CargarNivel ("" + levelToLoad);
			}
		}
	}

    public void CargarNivel(string levelToLoad){
        // Level 3 becomes "level_3", the prefix_number form that LevelManager.LevelId splits.
        string levelAux = "level_" + levelToLoad;
        GameManager.levelToLoad = levelAux; //se pone en la variable estática del gamemanager para que persista a través de las escenas
        Application.LoadLevel("loading");
    }
}
