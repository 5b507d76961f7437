/*
 * Checks the level-select menu: unlocked levels show their numbered button and stored stars and
 * open through the loading scene. Locked levels show a padlock and ignore clicks, and Escape
 * returns to the start menu. Each test builds a fresh Host, optionally for Android, after setting
 * any GameManager state it needs.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
    [Theory, InlineData(null), InlineData("Android")]
    public void AnUnlockedLevelShowsItsButtonAndStarsAndOpensThroughLoading(string platform) {
        // State is set before the Host is created so the menu shows it; index 2 is level 3.
        GameManager.levels[2] = "unlocked";
        GameManager.levelStars[2] = "3";
        host = new Host(platform);
        Assert.Equal("BotonLevel1", TextureOf("Level1"));
        Assert.Equal("Stars_0", TextureOf("Level1Stars"));
        Assert.Equal("BotonLevel3", TextureOf("Level3"));
        Assert.Equal("Stars_3", TextureOf("Level3Stars"));
        // Pressing opens the loading scene with level_1 queued, and the level itself loads on
        // release.
        host.Do("press Level1");
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal("level_1", GameManager.levelToLoad);
        host.Do("release");
        Assert.Equal("level_1", Application.loadedLevelName);
    }

    [Theory, InlineData(null), InlineData("Android")]
    public void ALockedLevelShowsThePadlockAndIgnoresAClick(string platform) {
        host = new Host(platform);
        Assert.Equal("BotonLevelCandado", TextureOf("Level2"));
        Assert.Equal("Stars_0", TextureOf("Level2Stars"));
        host.Do("click Level2");
        host.Do("wait 0.1");
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeGoesBackToTheStartMenu() {
        host = new Host();
        host.Do("key Escape 0.1");
        Assert.Equal("start_menu", Application.loadedLevelName);
    }
}
