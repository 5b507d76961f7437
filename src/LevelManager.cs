/*
 * Runs one level. A repeating one-second Clock counts time down and ends the level at zero. Win
 * and GameOver stop the clock, swap the controls for the results panel, and raise the static
 * gameEnded flag that the truck, barriers and buttons read. Win turns the remaining time into
 * stars, keeps the best rating, and unlocks the next level both in PlayerPrefs and in
 * GameManager's static arrays. Update keeps the task text in step with whether the trailer still
 * has to be attached.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelManager : MonoBehaviour {
    public static bool gameEnded;
	/// <summary>
	/// Seconds left; Clock lowers it by one each second, and Win compares what remains with
	/// timeFor3Stars and timeFor2Stars.
	/// </summary>
	public double time = 30;
	public int timeFor3Stars;
	public int timeFor2Stars;
    public static int nextLevel;
    public bool requireTrailerToWin = false;

    public GameObject GUIGameControls;
    public GameObject GUIResults;
    public GameObject GUIButtonNextLevel;
    public CamionManejo camionManejo;
    public GUIText TimerLabel;
    public GUIText GUITask;
    public GUITexture starsResult;
    public GUIText resultLabel;

    public void Awake() {
		
	}
	
	public void Start () {
		// First tick after one second, then one tick every second.
		InvokeRepeating("Clock",1,1);
        // Reset here because the static flag would otherwise carry over from the previous level's
        // end.
        gameEnded = false;
	}

    public void Win(){
        StopClock();
        GUIGameControls.SetActive(false);
        GUIResults.SetActive(true);
        GUIResults.tag = "aktif";
        // The scene name must be prefix_number; level_7 gives 7, so nextLevel becomes 8.
        int levelActual = int.Parse(LevelId(Application.loadedLevelName));
        nextLevel = levelActual + 1;
        gameEnded = true;
        if (time >= timeFor3Stars){
            // Stars are saved and updated in memory, so the menu shows them without reloading
            // prefs; a slower win keeps the best stars already earned.
            PlayerPrefs.SetString(levelActual + "*", "3");
            GameManager.levelStars[levelActual-1] = "3";
            starsResult.texture = Resources.Load("Stars_3") as Texture;
            resultLabel.text = "Excellent!";
        } else if (time >= timeFor2Stars) {
            // Stars are stored as strings, so they are parsed before comparing.
            if (int.Parse(GameManager.levelStars[levelActual-1]) < 2) {
                PlayerPrefs.SetString(levelActual + "*", "2");
                GameManager.levelStars[levelActual-1] = "2";
            }
            starsResult.texture = Resources.Load("Stars_2") as Texture;
            resultLabel.text = "Good job!";
        } else {
            if (int.Parse(GameManager.levelStars[levelActual-1]) < 1) {
                PlayerPrefs.SetString(levelActual + "*", "1");
                GameManager.levelStars[levelActual-1] = "1";
            }
            starsResult.texture = Resources.Load("Stars_1") as Texture;
            resultLabel.text = "Could be better...";
        }
        // With 15 levels, winning level 15 makes nextLevel 16, and 16 − 1 equals totalLevels, so
        // nothing is unlocked and the next button is hidden.
        if ((nextLevel - 1) == GameManager.totalLevels) {
            resultLabel.text = "You've unlocked all levels!";
            GUIButtonNextLevel.SetActive(false);
        } else {
            // After level 7 this sets element 7, which is level 8, and saves it under key "8".
            GameManager.levels[nextLevel-1] = "unlocked";
            PlayerPrefs.SetString(nextLevel + "", "unlocked");
            Lumos.Event("Leadbolts showed.");
            PlayerPrefs.SetInt("deger", 1);
        }
    }

    public void Update() {
		if (requireTrailerToWin && !camionManejo.AttachedTrailer){
            GUITask.text = "Task: Attach the trailer";
        } else { 
            GUITask.text = "Task: Park in the parking zone";
        }
    }

    public void GameOver(string reason){
        // A crash ends the level too, so the clock must not time it out afterwards.
        StopClock();
        resultLabel.text = reason;
        GUIGameControls.SetActive(false);
        GUIResults.SetActive(true);
        GUIButtonNextLevel.SetActive(false);
        GUIResults.tag = "aktif";
        gameEnded = true;
        // Counts game overs in PlayerPrefs: the counter runs 1, 2, 3, and on the fourth game over
        // it resets to 0, sets the deger pref and sends the event.
        int heyzapTimer = PlayerPrefs.GetInt ("heyzapads", 0);
        if(heyzapTimer == 3) {
            heyzapTimer = 0;
            PlayerPrefs.SetInt("deger", 1);
            Lumos.Event("Leadbolts showed.");
        } else {
            heyzapTimer++;
        }
        PlayerPrefs.SetInt("heyzapads", heyzapTimer);
    }

    public void Clock () {
		time -=1;
		TimerLabel.text = time.ToString();

        // Reaching 0 ends the level through GameOver with a time-out message.
        if (time <= 0) {
			StopClock();
			GameOver("Time Out!");
		}
	}

    public void StartClock() {
        InvokeRepeating("Clock",1,1);
    }
    
    public void StopClock() {
        CancelInvoke("Clock");
    }

    /// <summary>
    /// Splits on underscores and returns the second piece; a name with no underscore throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string LevelId(string name){
        string[] pieces = name.Split('_');
        return pieces[1];
    }
}
