// The scenes the game loads, laid out from code as the Unity editor would have saved them.
using UnityEngine;

public static class Scenes {
    /// <summary>
    /// Engine.Load clears the old objects, then calls the builder kept under the scene's name.
    /// "loading" holds only a LoadLevel script, and "start_menu" builds nothing.
    /// </summary>
    public static void Register() {
        Engine.scenes["main_menu"] = MainMenu;
        Engine.scenes["loading"] = () => Obj("Loading").AddComponent<LoadLevel>();
        Engine.scenes["start_menu"] = () => { };
        for (int n = 1; n <= 15; n++) {
            // A C# for loop shares one n across iterations. Without this copy, every level's
            // builder would see n = 16 when it is finally called.
            int level = n;
            Engine.scenes["level_" + n] = () => Level(level);
        }
    }

    /// <summary>
    /// The stub's GameObject constructor adds the object to Engine.objects, so creating it is
    /// enough to place it in the scene being loaded.
    /// </summary>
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

    /// <summary>
    /// T goes on the same object as the GUITexture, so T's guiTexture property finds that inset.
    /// </summary>
    static T Gui<T>(string name, GameObject parent, float x, float y, float width = 100, float height = 100) where T : Component, new() =>
        Gui(name, parent, x, y, width, height).gameObject.AddComponent<T>();

    static void MainMenu() {
        // Tagged so that GameObject.FindWithTag("GameManager") finds it.
        Obj("GameManager").AddComponent<GameManager>().gameObject.tag = "GameManager";
        for (int n = 1; n <= 15; n++) {
            // Five columns by three rows, 160 apart across and 180 down. Button 7 has column 6 % 5
            // = 1 and row 6 / 5 = 1, so it sits at (260, 320).
            GUITexture boton = Gui("Level" + n, null, 100 + (n - 1) % 5 * 160, 500 - (n - 1) / 5 * 180, 128, 128);
            boton.gameObject.AddComponent<LoadLevelButton>().levelToLoad = n;
            // Each star label is a child of its button, placed 40 below it.
            Gui("Level" + n + "Stars", boton.gameObject, boton.pixelInset.x, boton.pixelInset.y - 40, 128, 32);
        }
    }

    // One layout for every level; the even ones require the trailer.
    static void Level(int n) {
        Obj("GameManager").AddComponent<GameManager>().gameObject.tag = "GameManager";
        Obj("Ground").AddComponent<Collider>();
        Obj("Pared").AddComponent<Collider>();
        Obj("WinPoint").AddComponent<Collider>();
        Barrier barrier = Obj("Barrera").AddComponent<Barrier>();
        // The tube is a child of the barrier and carries an Animation of its own.
        barrier.barrierTube = Obj("Tubo", barrier.gameObject);
        barrier.barrierTube.AddComponent<Animation>();

        GameObject camion = Obj("Camion");
        camion.AddComponent<Rigidbody>();
        camion.AddComponent<AudioSource>();
        camion.AddComponent<Collider>();
        CamionManejo truck = camion.AddComponent<CamionManejo>();
        truck.CenterOfMass = Obj("CenterOfMass", camion).transform;
        // DrivingTests expects the truck's Rigidbody.centerOfMass to equal this local point once
        // the level has run.
        truck.CenterOfMass.localPosition = new Vector3(0, -0.5f, 0.3f);
        truck.FrontLeftWheel = Obj("FrontLeftWheel", camion).AddComponent<WheelCollider>();
        truck.FrontRightWheel = Obj("FrontRightWheel", camion).AddComponent<WheelCollider>();
        truck.MiddleLeftWheel = Obj("MiddleLeftWheel", camion).AddComponent<WheelCollider>();
        truck.MiddleRightWheel = Obj("MiddleRightWheel", camion).AddComponent<WheelCollider>();
        // Six ratios; the driving tests divide their expected torque by the first, 4.31.
        truck.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
        truck.CrashSound = new AudioClip { name = "CrashSound" };
        Transform pivot = Obj("CameraPivot", camion).transform;

        GameObject acoplado = Obj("Acoplado");
        acoplado.AddComponent<Collider>();
        GameObject engancheAcoplado = Obj("EngancheAcoplado", acoplado);
        engancheAcoplado.tag = "EngancheAcoplado";
        engancheAcoplado.AddComponent<Collider>();
        // The hitch is a child of the truck, so triggers and collisions sent to the truck also
        // reach its EngancheCamion script. The two hooks are told apart by their tags.
        GameObject hitch = Obj("EngancheCamion", camion);
        hitch.tag = "EngancheCamion";
        hitch.AddComponent<Collider>();
        EngancheCamion enganche = hitch.AddComponent<EngancheCamion>();
        enganche.cfgJoint = hitch.AddComponent<ConfigurableJoint>();
        // The field named engancheCamion takes the trailer's Rigidbody.
        enganche.engancheCamion = acoplado.AddComponent<Rigidbody>();
        enganche.texturaEnganchar = new Texture2D { name = "Enganchar" };
        enganche.texturatDesenganchar = new Texture2D { name = "Desenganchar" };

        SmoothFollow camara = Obj("Camera").AddComponent<SmoothFollow>();
        // The pivot is a child of the truck, so its position follows the truck's.
        camara.target = pivot;

        GameObject controls = Obj("GUIGameControls");
        truck.pedalAcelerador = Gui<PedalAcelerador>("Acelerador", controls, 900, 50);
        truck.pedalFreno = Gui<PedalFreno>("Freno", controls, 780, 50);
        truck.palancaCambios = Gui<PalancaCambios>("Palanca", controls, 650, 50);
        // gTexture is the lever's own GUITexture.
        truck.palancaCambios.gTexture = truck.palancaCambios.guiTexture;
        truck.palancaCambios.texturaForward = new Texture2D { name = "Forward" };
        truck.palancaCambios.texturaReverse = new Texture2D { name = "Reverse" };
        // At 200 by 200, the wheel's centre is (150, 150), the point the steering test drags
        // around.
        truck.volante = Gui<RotableGui>("Volante", controls, 50, 50, 200, 200);
        CameraControl izquierda = Gui<CameraControl>("CamaraIzquierda", controls, 50, 650);
        izquierda.cameraTarget = pivot;
        izquierda.direction = Directions.izquierda;
        // Both camera buttons turn the same pivot, one each way.
        CameraControl derecha = Gui<CameraControl>("CamaraDerecha", controls, 900, 650);
        derecha.cameraTarget = pivot;
        derecha.direction = Directions.derecha;
        BotonEngancharDesenganchar boton = Gui<BotonEngancharDesenganchar>("Enganche", controls, 450, 300);
        // The hitch script and the coupling button share one GUITexture through guiEnganche.
        enganche.guiEnganche = boton.guiTexture;
        boton.smoothFollow = camara;
        boton.truckScript = truck;
        boton.engancheAcopladoScript = enganche;

        LevelManager level = Obj("LevelManager").AddComponent<LevelManager>();
        truck.levelManager = level;
        level.camionManejo = truck;
        level.time = 30;
        level.timeFor3Stars = 20;
        level.timeFor2Stars = 10;
        // Level 2 gives true, level 1 false.
        level.requireTrailerToWin = n % 2 == 0;
        level.GUIGameControls = controls;
        level.TimerLabel = Obj("TimerLabel").AddComponent<GUIText>();
        level.GUITask = Obj("GUITask").AddComponent<GUIText>();
        level.GUIResults = Obj("GUIResults");
        level.resultLabel = Obj("resultLabel", level.GUIResults).AddComponent<GUIText>();
        level.starsResult = Gui("starsResult", level.GUIResults, 400, 450, 200, 64);
        Gui<BotonesResultado>("Menu", level.GUIResults, 250, 200).tipoBoton = Boton.menu;
        Gui<BotonesResultado>("Repetir", level.GUIResults, 450, 200).tipoBoton = Boton.repetir;
        BotonesResultado siguiente = Gui<BotonesResultado>("Siguiente", level.GUIResults, 650, 200);
        siguiente.tipoBoton = Boton.siguiente;
        level.GUIButtonNextLevel = siguiente.gameObject;
        // While the panel is hidden, its buttons are inactive in hierarchy. Engine therefore
        // neither starts nor updates them until the panel is shown.
        level.GUIResults.SetActive(false);
    }
}
