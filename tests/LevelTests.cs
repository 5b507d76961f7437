/*
 * Drives level scenes through scripted host commands (enter, leave, click, hit, wait, speed) and
 * checks the resulting scene state. The checks cover the hitch button and joint, the countdown and
 * task labels, and the star ratings and unlock records kept in GameManager and PlayerPrefs. They
 * also cover crash handling, the ad counter, result-screen navigation and the barrier animation.
 * Each test calls Play with a level number and an optional platform, then sends commands and
 * asserts on objects looked up by name. One test instead runs the built game twice as separate
 * processes sharing a working folder, to check that a win survives a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
    /// <summary>
    /// Enters the hitch trigger and then clicks the button, the two steps that attach the trailer
    /// in the hitch test.
    /// </summary>
    void Attach() {
        host.Do("enter EngancheAcoplado");
        host.Do("click Enganche");
    }

    /// <summary>
    /// Returns the current text of the named GUIText, used here for the task, timer and result
    /// labels.
    /// </summary>
    static string Label(string name) => Get<GUIText>(name).text;

    /// <summary>
    /// Runs once with no platform and once as Android, so both input paths must give the same hitch
    /// behaviour.
    /// </summary>
    [Theory, InlineData(null), InlineData("Android")]
    public void TheHitchButtonAttachesAndDetachesTheTrailer(string platform) {
        Play(2, platform);
        GUITexture boton = Get<GUITexture>("Enganche");
        SmoothFollow camera = Get<SmoothFollow>("Camera");
        // The button stays disabled until the truck reaches the hitch trigger.
        Assert.False(boton.enabled);
        host.Do("enter EngancheAcoplado");
        Assert.True(boton.enabled);
        Assert.Equal("Enganchar", boton.texture.name);
        host.Do("click Enganche");
        // Attaching connects the truck's ConfigurableJoint to the trailer's Rigidbody and switches
        // the button texture to the detach image.
        Assert.Same(Get<Rigidbody>("Acoplado"), Get<ConfigurableJoint>("EngancheCamion").connectedBody);
        Assert.True(Get<CamionManejo>("Camion").AttachedTrailer);
        Assert.Equal("Desenganchar", boton.texture.name);
        // After five seconds with the trailer on, the camera's distance from its pivot must be 20
        // to two decimal places, measured horizontally by zeroing y.
        host.Do("wait 5");
        Vector3 d = Host.Find("Camera").transform.position - Host.Find("CameraPivot").transform.position;
        Assert.Equal(20, new Vector3(d.x, 0, d.z).magnitude, 2);
        host.Do("click Enganche");
        // Detaching clears the joint body, and the camera returns to its close setting.
        Assert.Null(Get<ConfigurableJoint>("EngancheCamion").connectedBody);
        Assert.False(Get<CamionManejo>("Camion").AttachedTrailer);
        Assert.True(camera.closeCamera);
    }

    [Fact]
    public void LeavingTheHitchBeforeAttachingHidesTheButton() {
        Play(2);
        host.Do("enter EngancheAcoplado");
        // Leaving the trigger without attaching disables the button again, and a click on the
        // hidden button does not attach.
        host.Do("leave EngancheAcoplado");
        Assert.False(Get<GUITexture>("Enganche").enabled);
        host.Do("click Enganche");
        Assert.False(Get<CamionManejo>("Camion").AttachedTrailer);
    }

    [Fact]
    public void TheClockCountsDownToATimeOutAndTheTaskFollowsTheTrailer() {
        Play(2);
        Assert.Equal("Task: Attach the trailer", Label("GUITask"));
        // Level 2's clock reads 29 after one second, so it starts at 30; 29 more seconds bring it
        // to 0 and the result reads Time Out.
        host.Do("wait 1");
        Assert.Equal("29", Label("TimerLabel"));
        Attach();
        // The task text moves from attaching to parking once the trailer is on.
        Assert.Equal("Task: Park in the parking zone", Label("GUITask"));
        host.Do("wait 29");
        Assert.Equal("0", Label("TimerLabel"));
        Assert.Equal("Time Out!", Label("resultLabel"));
        Assert.True(Host.Find("GUIResults").activeSelf);
    }

    [Fact]
    public void StoppingInTheParkingZoneWinsWithThreeStarsAndUnlocksTheNextLevel() {
        // Console output is captured so the test can check that a win writes the Lumos event line.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Play(1);
        Assert.Equal("Task: Park in the parking zone", Label("GUITask"));
        // Entering the win zone while moving does not finish the level; stopping inside it does.
        host.Do("speed 1 0");
        host.Do("enter WinPoint");
        Assert.False(Host.Find("GUIResults").activeSelf);
        host.Do("speed 0 0");
        Assert.True(Host.Find("GUIResults").activeSelf);
        Assert.False(Host.Find("GUIGameControls").activeSelf);
        Assert.Equal("Stars_3", TextureOf("starsResult"));
        Assert.Equal("Excellent!", Label("resultLabel"));
        // Winning level 1 unlocks level 2 in memory at index 1 and in PlayerPrefs under key "2",
        // and stores 3 stars under "1*".
        Assert.Equal("unlocked", GameManager.levels[1]);
        Assert.Equal("unlocked", PlayerPrefs.GetString("2", "locked"));
        Assert.Equal("3", PlayerPrefs.GetString("1*", "0"));
        Assert.Contains("Lumos event", output.ToString());
    }

    /// <summary>
    /// Waiting 12 seconds before reaching the zone gives 2 stars, and waiting 22 gives 1, while an
    /// immediate win gives 3; level 1's stars land at index 0.
    /// </summary>
    [Theory, InlineData(12, "2", "Good job!"), InlineData(22, "1", "Could be better...")]
    public void FewerSecondsLeftEarnFewerStars(int seconds, string stars, string label) {
        Play(1);
        host.Do("wait " + seconds);
        host.Do("enter WinPoint");
        Assert.Equal("Stars_" + stars, TextureOf("starsResult"));
        Assert.Equal(label, Label("resultLabel"));
        Assert.Equal(stars, GameManager.levelStars[0]);
    }

    [Fact]
    public void ASlowerReplayKeepsTheBestStars() {
        Play(1);
        host.Do("enter WinPoint");
        // Repetir restarts the level, and the slower second win shows 1 star while the stored best
        // stays 3.
        host.Do("click Repetir");
        host.Do("wait 22");
        host.Do("enter WinPoint");
        Assert.Equal("Stars_1", TextureOf("starsResult"));
        Assert.Equal("3", GameManager.levelStars[0]);
        Assert.Equal("3", PlayerPrefs.GetString("1*", "0"));
    }

    [Fact]
    public void TheLastLevelUnlocksNothingAndHidesTheNextButton() {
        // Winning level 15 shows the all-unlocked message and hides the Siguiente button.
        Play(15);
        host.Do("enter WinPoint");
        Assert.Equal("You've unlocked all levels!", Label("resultLabel"));
        Assert.False(Host.Find("Siguiente").activeSelf);
    }

    [Fact]
    public void ALevelThatNeedsTheTrailerIsOnlyWonWithIt() {
        Play(2);
        // Level 2 needs the trailer, so the win zone alone shows no results; attaching while still
        // in the zone then finishes the level.
        host.Do("enter WinPoint");
        Assert.False(Host.Find("GUIResults").activeSelf);
        Attach();
        Assert.True(Host.Find("GUIResults").activeSelf);
    }

    [Fact]
    public void HittingAWallCrashesButTheGroundAndTheTrailerDoNot() {
        Play(1);
        // Contacts with the ground and the trailer play no sound; only Pared triggers the crash
        // sound, the crash message and hides Siguiente.
        host.Do("hit Ground");
        host.Do("hit Acoplado");
        Assert.Null(Get<AudioSource>("Camion").playedOneShot);
        host.Do("hit Pared");
        Assert.Equal("CrashSound", Get<AudioSource>("Camion").playedOneShot.name);
        Assert.Equal("Oh no, you have crashed!", Label("resultLabel"));
        Assert.False(Host.Find("Siguiente").activeSelf);
        // After 30 more seconds the message is still the crash one, not Time Out.
        host.Do("wait 30");
        Assert.Equal("Oh no, you have crashed!", Label("resultLabel"));
        // Each game over raises the ad counter, here from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("heyzapads", 0));
    }

    [Fact]
    public void InFreeModeACrashOnlyPlaysTheSound() {
        Play(1);
        // free_mode is set on the truck after Play, so it affects only what follows.
        Get<CamionManejo>("Camion").free_mode = true;
        host.Do("hit Pared");
        Assert.Equal("CrashSound", Get<AudioSource>("Camion").playedOneShot.name);
        Assert.False(LevelManager.gameEnded);
    }

    [Fact]
    public void EveryFourthGameOverResetsTheAdCounterAndSetsTheAdFlag() {
        // With the counter at 3, this game over is the fourth, so the counter wraps to 0 and deger
        // is set to 1.
        PlayerPrefs.SetInt("heyzapads", 3);
        Play(1);
        host.Do("hit Pared");
        Assert.Equal(0, PlayerPrefs.GetInt("heyzapads", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("deger", 0));
    }

    [Theory, InlineData(null), InlineData("Android")]
    public void TheResultButtonsOpenTheNextLevelRepeatOrGoToTheMenu(string platform) {
        Play(1, platform);
        host.Do("enter WinPoint");
        // Siguiente moves from level 1 to level_2; Repetir after a crash reloads that level with
        // the results hidden and gameEnded cleared.
        host.Do("click Siguiente");
        host.Do("wait 0.1");
        Assert.Equal("level_2", Application.loadedLevelName);
        host.Do("hit Pared");
        host.Do("click Repetir");
        host.Do("wait 0.1");
        Assert.Equal("level_2", Application.loadedLevelName);
        Assert.False(Host.Find("GUIResults").activeSelf);
        Assert.False(LevelManager.gameEnded);
        host.Do("hit Pared");
        // Menu returns to main_menu, checked without a wait.
        host.Do("click Menu");
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheBarrierGoesUpAndDownUntilTheLevelEnds() {
        Play(1);
        Animation tubo = Get<Animation>("Tubo");
        // The barrier alternates between up and down every five seconds and stops once a crash
        // ends the level.
        Assert.Equal("BarrierUp", tubo.playing);
        host.Do("wait 5");
        Assert.Equal("BarrierDown", tubo.playing);
        host.Do("wait 5");
        Assert.Equal("BarrierUp", tubo.playing);
        host.Do("hit Pared");
        Assert.Null(tubo.playing);
    }

    [Fact]
    public void AWinIsSavedAndShownWhenTheGameStartsAgain() {
        // A fresh temporary folder gives both runs the same working directory with no state from
        // other tests.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Run(folder, "click Level1\nwait 0.1\nenter WinPoint\n");
        // The second run only prints the menu's level 2 button and level 1 stars, which must show
        // the unlock and 3 stars from the first run.
        string menu = Run(folder, "show Level2\nshow Level1Stars\n");
        Assert.Contains("texture=BotonLevel2", menu);
        Assert.Contains("texture=Stars_3", menu);
    }

    /// <summary>
    /// Starts example.dll from the test output folder under dotnet, feeds the script on standard
    /// input and returns everything the program printed.
    /// </summary>
    static string Run(string folder, string input) {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) {
            WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process program = Process.Start(start);
        program.StandardInput.Write(input);
        // Closing standard input marks the end of the script for the child process.
        program.StandardInput.Close();
        // Output is read to the end before waiting for exit, so the child cannot block on a full
        // output pipe.
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return output;
    }
}
