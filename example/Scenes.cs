// The scenes the game loads, laid out from code as the Unity editor would have saved them.
using UnityEngine;

public static class Scenes {
    public static void Register() {
        Engine.scenes["main_menu"] = MainMenu;
        Engine.scenes["loading"] = () => Obj("Loading").AddComponent<LoadLevel>();
        Engine.scenes["start_menu"] = () => { };
        for (int n = 1; n <= 15; n++) Engine.scenes["level_" + n] = () => { };
    }

    static GameObject Obj(string name, GameObject parent = null) {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    static GUITexture Gui(string name, GameObject parent, float x, float y, float width = 100, float height = 100) {
        GUITexture gui = Obj(name, parent).AddComponent<GUITexture>();
        gui.pixelInset = new Rect(x, y, width, height);
        return gui;
    }

    static void MainMenu() {
        Obj("GameManager").AddComponent<GameManager>().gameObject.tag = "GameManager";
        for (int n = 1; n <= 15; n++) {
            GUITexture boton = Gui("Level" + n, null, 100 + (n - 1) % 5 * 160, 500 - (n - 1) / 5 * 180, 128, 128);
            boton.gameObject.AddComponent<LoadLevelButton>().levelToLoad = n;
            Gui("Level" + n + "Stars", boton.gameObject, boton.pixelInset.x, boton.pixelInset.y - 40, 128, 32);
        }
    }
}
