using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as a first run: nothing saved, only level 1 unlocked.
public abstract class GameTest {
    protected Host host;

    protected GameTest() {
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < 15; i++) {
            GameManager.levels[i] = i == 0 ? "unlocked" : "locked";
            GameManager.levelStars[i] = "0";
        }
    }

    // Opens the level from the menu, as a player would, and runs its first frames.
    protected void Play(int level, string platform = null) {
        GameManager.levels[level - 1] = "unlocked";
        host = new Host(platform);
        host.Do("click Level" + level);
        host.Do("wait 0.1");
    }

    protected static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    protected static string TextureOf(string name) => Get<GUITexture>(name).texture?.name;
}
