// The scenes, built in code as the engine would load them: the objects, the inspector values and
// the wiring that the scripts of src/ expect. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null) {
        var g = new GameObject(name);
        if (parent != null) {
            g.transform.SetParent(parent.transform, false);
        }
        g.transform.localPosition = new Vector3(x, y);
        g.tag = tag ?? g.tag;
        return g;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Blank(string name, float width, float height) =>
        new Sprite { name = name, bounds = new Bounds { size = new Vector3(width, height) } };

    static SpriteRenderer Picture(string name, GameObject parent, float x, float y, Sprite sprite) {
        SpriteRenderer renderer = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    static Text Label(string name, GameObject parent, string text = "") {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Boton Button(string name, GameObject parent) {
        GameObject g = Obj(name, parent);
        g.AddComponent<AudioSource>().clip = Clip("Click");
        return g.AddComponent<Boton>();
    }

    static Animator Animate(GameObject g, float clipLength, bool enabled = true, string endEvent = null) {
        Animator animator = g.AddComponent<Animator>();
        animator.clipLength = clipLength;
        animator.endEvent = endEvent;
        animator.enabled = enabled;
        return animator;
    }

    static GameObject Canvas(string name) {
        GameObject canvas = Obj(name);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasGetCamera>();
        return canvas;
    }

    /// <summary>
    /// A panel under a canvas of its own, whose animation ends with an event to AnimEnd.
    /// </summary>
    static GameObject Panel(string tag) {
        GameObject panel = Obj(tag, Canvas(tag + "Canvas"), tag: tag);
        Animate(panel, 0.5f, true, "endAnim");
        panel.AddComponent<AnimEnd>();
        return panel;
    }

    public static void MainMenu() {
        GameObject managerObject = Obj("Manager");
        Manager manager = managerObject.AddComponent<Manager>();
        managerObject.AddComponent<MyPHP>();
        managerObject.AddComponent<AudioSource>();
        SoundMusicManager music = managerObject.AddComponent<SoundMusicManager>();
        music.mainMenuTheme = Clip("MenuTheme");
        music.gameThemes = new[] { Clip("GameTheme1"), Clip("GameTheme2") };
        manager.meta = Clip("Finish");
        manager.record = Clip("Record");
        managerObject.GetComponent<LoadinScreen>().sp = Picture("Fade", managerObject, 0, 0, Blank("Fade", 20, 40));
        Splash splash = managerObject.AddComponent<Splash>();
        splash.splash = Picture("SplashImage", managerObject, 0, 0, Blank("Splash", 10, 18)).gameObject;
        splash.splash.SetActive(false);
        splash.time = 1.5f;
        managerObject.AddComponent<DontDestroyOnLoad>();

        GameObject camera = Obj("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CamaraFollow>();
        camera.AddComponent<FPSDisplay>();

        GameObject ui = Obj("MainMenuUI", tag: "MainMenuUI");
        Animate(ui, 0.5f, false);
        ui.AddComponent<GraphicRaycaster>();
        MainMenuManager menu = Obj("MainMenuManager", ui, tag: "Manager").AddComponent<MainMenuManager>();
        menu.UI = ui;
        menu.teamName = Label("TeamName", ui);
        menu.medallas = Label("Medals", ui);
        menu.dinero = Label("Money", ui);
        menu.Play = Button("Play", ui);
        menu.Tournaments = Button("Tournaments", ui);
        menu.Tienda = Button("Shop", ui);
        menu.Logros = Button("Achievements", ui);
        menu.Leaderboards = Button("Leaderboards", ui);
        menu.Options = Button("Options", ui);
        menu.Stats = Button("Stats", ui);
        menu.atleta = Button("Athlete", ui);
        Animate(menu.atleta.gameObject, 1);
        menu.atletaSound = Clip("AthleteShout");

        GameObject games = Panel("GamesUI");
        GamesManager gamesManager = Obj("GamesManager", games, tag: "Manager").AddComponent<GamesManager>();
        gamesManager.gamesUI = games.transform;
        gamesManager.Back = Button("GamesBack", games);
        gamesManager.CienMetros = Button("100m", games);
        gamesManager.Maraton = Button("Marathon", games);
        gamesManager.Vallas = Button("Hurdles", games);
        gamesManager.Piragua = Button("Canoe", games);

        GameObject options = Panel("OptionsUI");
        OptionsManager optionsManager = Obj("OptionsManager", options, tag: "Manager").AddComponent<OptionsManager>();
        optionsManager.optionsUI = options;
        optionsManager.back = Button("OptionsBack", options);
        optionsManager.twitter = Button("Twitter", options);
        optionsManager.facebook = Button("Facebook", options);
        optionsManager.instagram = Button("Instagram", options);
        optionsManager.musicaBoton = Button("Music", options);
        optionsManager.musicaSprites = new[] { Blank("MusicOn", 1, 1), Blank("MusicOff", 1, 1) };
        optionsManager.sonidoBoton = Button("Sound", options);
        optionsManager.sonidoSprites = new[] { Blank("SoundOn", 1, 1), Blank("SoundOff", 1, 1) };

        GameObject stats = Panel("StatsUI");
        StatsManager statsManager = Obj("StatsManager", stats, tag: "Manager").AddComponent<StatsManager>();
        statsManager.statsUI = stats;
        statsManager.back = Button("StatsBack", stats);
        statsManager.gamesPlayed = Label("GamesPlayed", stats);
        statsManager.timePlayed = Label("TimePlayed", stats);
        statsManager.favGame = Label("FavouriteGame", stats);
    }

    /// <summary>
    /// The game over or pause panel, with its manager on its canvas: score, best, back and restart.
    /// </summary>
    static dynamic ScorePanel(string name, Type type, out GameObject panel) {
        GameObject canvas = Canvas(name + "Canvas");
        dynamic manager = canvas.AddComponent(type);
        panel = Obj(name + "UI", canvas, tag: name + "UI");
        Animate(panel, 0.5f);
        manager.score = Label(name + "Score", panel);
        manager.bestScore = Label(name + "Best", panel);
        manager.back = Button(name + "Back", panel);
        manager.restart = Button(name + "Restart", panel);
        return manager;
    }

    public static void GameOver() {
        dynamic gameOver = ScorePanel("GameOver", typeof(GameOverManager), out GameObject panel);
        gameOver.newRecord = Label("NewRecord", panel, "New record!").gameObject;
    }

    public static void Pause() {
        dynamic pause = ScorePanel("Pause", typeof(PauseManager), out GameObject panel);
        pause.play = Button("Resume", panel);
    }

    /// <summary>
    /// The countdown, the tutorial, the timer texts and the pause button that every race has.
    /// </summary>
    static GameObject Common(dynamic race, GameObject controls) {
        GameObject countdown = Obj("CuentaAtras", tag: "CuentaAtras");
        Animate(countdown, 3, false, "endAnim");
        countdown.AddComponent<AnimEnd>();
        race.tuto = Label("Tuto", null, "Touch to start").gameObject;
        GameObject timer = Obj("timer", Obj("HUD"), 0, 8);
        timer.transform.parent.gameObject.AddComponent<DestroyOnCreate>();
        race.scoreInt = Label("ScoreInt", timer);
        race.scoreDec = Label("ScoreDec", timer);
        race.pauseBoton = Button("PauseButton", controls);
        return countdown;
    }

    static void Tap(string name, GameObject controls, UnityAction click) {
        GameObject g = Obj(name, controls);
        g.AddComponent<Image>();
        g.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(click);
    }

    /// <summary>
    /// A running race over a track of tiles of the given height, with its ghost prefab.
    /// </summary>
    public static dynamic Runner(Type type, float tile, int tiles) {
        GameObject raceObject = Obj(type.Name);
        raceObject.AddComponent<AudioSource>();
        dynamic race = raceObject.AddComponent(type);
        race.aceleracionCurve = new AnimationCurve(new Keyframe(0, 1.5f), new Keyframe(1, 0));
        GameObject track = Obj("Pista");
        race.AtletismoParent = track;
        race.pistaUnidad = Picture("PistaUnidad", track, 0, 0, Blank("Pista", 8, tile)).gameObject;
        race.pistaEnd = Picture("PistaEnd", track, 0, -tile * tiles, Blank("Meta", 8, 1)).gameObject;
        race.pista50m = Picture("Pista50m", track, 0, 0, Blank("Marca", 8, 1)).gameObject;

        GameObject player = Obj("Player", tag: "Player");
        player.AddComponent<SpriteRenderer>().sprite = Blank("Atleta", 1, 2);
        Animate(player, 0.5f, false);
        race.player = player.transform;
        race.target = player.transform;

        GameObject controls = Canvas("Controls");
        race.startAnim = Common(race, controls);
        Tap("Izq", controls, () => race.OnClick("i"));
        Tap("Der", controls, () => race.OnClick("d"));

        GameObject ghost = Engine.Asset(Obj("Fantasma"));
        ghost.AddComponent<SpriteRenderer>().sprite = Blank("Fantasma", 1, 2);
        ghost.AddComponent<Fantasma>();
        race.fantasma = ghost;
        return race;
    }

    /// <summary>
    /// The 110 m hurdles: ten hurdles, 13.72 m to the first and 9.14 m apart, at 3.06 units a metre.
    /// </summary>
    public static void Vallas() {
        dynamic race = Runner(typeof(Vallas), 30.6f, 11);
        Transform player = race.player;
        BoxCollider2D body = player.gameObject.AddComponent<BoxCollider2D>();
        body.size = new Vector3(1, 1);
        player.gameObject.AddComponent<VallaPlayer>().caida = Blank("VallaCaida", 2, 0.5f);
        for (int i = 0; i < 10; i++) {
            SpriteRenderer hurdle = Picture("Valla" + i, race.AtletismoParent, 0, -(13.72f + 9.14f * i) * 3.06f, Blank("Valla", 2, 0.5f));
            BoxCollider2D bar = hurdle.gameObject.AddComponent<BoxCollider2D>();
            bar.size = new Vector3(2, 0.5f);
            bar.isTrigger = true;
        }
        Tap("Jump", GameObject.Find("Controls"), () => race.OnClick("v"));
    }

    static GameObject Trail(string name, GameObject boat, float x, float y) {
        TrailRendererWith2DCollider trail = Obj(name, boat, x, y).AddComponent<TrailRendererWith2DCollider>();
        trail.trail = Obj(name + "Points");
        return trail.gameObject;
    }

    static void Pad(string name, GameObject controls, UnityAction down, UnityAction up) {
        Pad pad = Obj(name, controls).AddComponent<Pad>();
        pad.down = down;
        pad.up = up;
    }

    public static void Piragua() {
        GameObject raceObject = Obj("Piragua");
        raceObject.AddComponent<AudioSource>();
        PiraguaManager race = raceObject.AddComponent<PiraguaManager>();
        race.speed = 5;
        race.minSpeed = 5;
        race.aceleracion = 300;
        race.angularSpeed = 60;
        race.maxAngulo = 40;
        race.controlIzq = true;
        race.controlDer = true;
        race.checkpointaudio = Clip("Checkpoint");

        GameObject boat = Obj("Boat", tag: "Player");
        boat.AddComponent<SpriteRenderer>().sprite = Blank("Piragua", 1, 3);
        race.player = boat;
        race.character = Obj("Character", boat);
        Animate(race.character, 0.5f);
        race.forward = Obj("Forward", boat, 0, 3);
        race.forward.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        race.trail = Trail("Trail", boat, 0, -1.5f);
        race.trailIzq = Trail("TrailIzq", boat, -0.6f, 0);
        race.trailDer = Trail("TrailDer", boat, 0.6f, 0);

        GameObject gate = Obj("Valla", null, 0, -40);
        Picture("Izq", gate, 0, 0, Blank("Poste", 0.3f, 0.3f));
        Picture("Der", gate, 0, 0, Blank("Poste", 0.3f, 0.3f));

        SpriteRenderer pier = Picture("Salida", null, 0, -2, Blank("Salida", 12, 2));
        DestroyOnPosition fading = pier.gameObject.AddComponent<DestroyOnPosition>();
        fading.target = boat.transform;
        fading.awakePosition = pier.transform.position;

        GameObject controls = Canvas("Controls");
        race.startAnim = Common(race, controls).GetComponent<Animator>();
        Pad("Izq", controls, () => race.onDown("i"), () => race.onUp("i"));
        Pad("Der", controls, () => race.onDown("d"), () => race.onUp("d"));
    }
}
