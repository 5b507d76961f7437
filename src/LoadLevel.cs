/*
 * Opens the scene named in the static GameManager.levelToLoad as soon as it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadLevel : MonoBehaviour{
    public string levelToLoad;

    public void Start() {
        Application.LoadLevel(GameManager.levelToLoad);
    }
}
