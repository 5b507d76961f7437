using System;
using UnityEngine;

[Serializable]
public class EngancheCamion : MonoBehaviour{
	public bool permitirEnganchar;
	public bool enganchado;
	public GUITexture guiEnganche;
	public Texture2D texturaEnganchar;
	public Texture2D texturatDesenganchar;
	public ConfigurableJoint cfgJoint; //Joint en la parte trasera del camion
	public Rigidbody engancheCamion;
	
	
	public void Start(){
		guiEnganche.enabled = false;
	}
	
	public void OnTriggerStay(Collider other){
		//si el colisión es el enganche del camion y del acoplado
		if (collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && enganchado == false){
			guiEnganche.enabled = true;
			guiEnganche.texture = texturaEnganchar;
			permitirEnganchar = true;
		}
    }

    public void OnTriggerExit(Collider other){
		//si el colisión es el enganche del camion y del acoplado
		if (collider.tag == "EngancheCamion" && other.tag == "EngancheAcoplado" && enganchado == false){
			guiEnganche.enabled = false;
        }
		// Cleared on every exit, so attaching is only possible while the hitches touch.
		permitirEnganchar = false;
    }

    public void Enganchar(){
		//conecta el joint al acolplado, asi se puede engancharlo con el botón
		enganchado = true;
		// Connecting the rear joint to the trailer's rigidbody is what drags the trailer.
		cfgJoint.connectedBody = engancheCamion;
		guiEnganche.texture = texturatDesenganchar;
	}

	public void Desenganchar(){
		//desconecta el joint al acoplado
		enganchado = false;
		// Clearing the connected body frees the trailer; the button stays on the detach texture.
		cfgJoint.connectedBody = null;
	}
}
