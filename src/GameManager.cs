/*
 * Holds progress shared across scenes in static fields: which levels are unlocked, the stars
 * earned per level, and the scene the loading screen should open. The arrays are filled from
 * PlayerPrefs when the class is first used, with level 1 always unlocked. They are indexed by
 * level number minus one, so level 1 is element 0. Pressing Escape loads the start menu from any
 * scene with this component.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour{
    /// <summary>
    /// Set by the menu and result buttons just before they open the loading scene, whose LoadLevel
    /// script reads it.
    /// </summary>
    public static string levelToLoad;
    public static string[] levels = {"unlocked",
        PlayerPrefs.GetString("2", "locked"),
        PlayerPrefs.GetString("3", "locked"),
        PlayerPrefs.GetString("4", "locked"),
        PlayerPrefs.GetString("5", "locked"),
        PlayerPrefs.GetString("6", "locked"),
        PlayerPrefs.GetString("7", "locked"),
        PlayerPrefs.GetString("8", "locked"),
        PlayerPrefs.GetString("9", "locked"),
        PlayerPrefs.GetString("10", "locked"),
        PlayerPrefs.GetString("11", "locked"),
        PlayerPrefs.GetString("12", "locked"),
        PlayerPrefs.GetString("13", "locked"),
        PlayerPrefs.GetString("14", "locked"),
        PlayerPrefs.GetString("15", "locked")
    }; //nombre de niveles es == a la longitud del array
    public static string[] levelStars = {
        PlayerPrefs.GetString("1*", "0"),
        PlayerPrefs.GetString("2*", "0"),
        PlayerPrefs.GetString("3*", "0"),
        PlayerPrefs.GetString("4*", "0"),
        PlayerPrefs.GetString("5*", "0"),
        PlayerPrefs.GetString("6*", "0"),
        PlayerPrefs.GetString("7*", "0"),
        PlayerPrefs.GetString("8*", "0"),
        PlayerPrefs.GetString("9*", "0"),
        PlayerPrefs.GetString("10*", "0"),
        PlayerPrefs.GetString("11*", "0"),
        PlayerPrefs.GetString("12*", "0"),
        PlayerPrefs.GetString("13*", "0"),
        PlayerPrefs.GetString("14*", "0"),
        PlayerPrefs.GetString("15*", "0")
    }; //nombre de niveles es == a la longitud del array
    /// <summary>
    /// Filled from levels.Length in Start; LevelManager.Win compares against it to detect the last
    /// level.
    /// </summary>
    public static int totalLevels;

    public void Start() {
        totalLevels = levels.Length;
    }

    /// <summary>
    /// Takes a 1-based level number; 0, or a number larger than the array length, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string EstadoNivel(int level){
        return levels[level - 1];
    }

    public string EstrellasNivel(int level){
        return levelStars[level - 1];
    }

    public void Update() {
        if (Input.GetKey(KeyCode.Escape))
            Application.LoadLevel("start_menu");
    }
}
