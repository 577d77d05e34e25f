/*
 * Builds each scene in code and registers the builders with Host under the names the game loads:
 * the title, the garage ("factory3"), the load screen and one scene per entry of Tracks. A builder
 * only creates objects, which add themselves to the scene as they are made, and fills the fields
 * scripts expect from the inspector. Host.Load then calls Awake on the active ones. Cars() builds
 * the car prefabs anew for the garage and for each track, always in the same order. It takes them
 * out of the scene, so only instantiated copies take part in frames.
 */
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, with the objects, names, components and inspector values
/// that their scene files hold.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene names of the tracks; the garage's map list takes its scene_name values from here, so
    /// each map names a registered builder.
    /// </summary>
    public static readonly string[] Tracks = { "harbour", "mountain" };

    public static void Register()
    {
        Host.Register("title", Title);
        Host.Register("factory3", Garage);
        Host.Register("loadscreen", () => Add<LoadScreen>("LoadScreen"));
        // Each iteration has its own track variable, so every lambda builds the track it was
        // registered for.
        foreach (var track in Tracks) Host.Register(track, () => Track(track));
    }

    static GameObject Node(string name, Component parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root of the scene.
        go.transform.parent = parent?.transform;
        return go;
    }

    static T Add<T>(string name, Component parent = null) where T : Component, new() => Node(name, parent).AddComponent<T>();

    /// <summary>
    /// A 200 by 80 inset at (x, y): Button("Continue", 900, 40) answers HitTest for x 900–1100 and
    /// y 40–120.
    /// </summary>
    static GUITexture Button(string name, float x, float y, Component parent = null)
    {
        var button = Add<GUITexture>(name, parent);
        button.pixelInset = new Rect(x, y, 200, 80);
        return button;
    }

    static void Title()
    {
        var start = Add<StartTouch>("StartTouch");
        start.background = Add<GUITexture>("Background");
        start.background.pixelInset = new Rect(0, 0, 1280, 600);
        start.text = Add<GUIText>("TapToStart");
        start.text.text = "Tap to start";
        start.text.gameObject.AddComponent<Animation>().clip = "blink";
        Add<GoogleAdsTest>("GoogleAds");
        Add<MainMenu>("MainMenu");
        var selecter = Add<CarSelecter>("CarSelecter");
        // The list entries are plain named nodes that stay in the title scene.
        selecter.CarsList = new[] { Node("roadster").transform, Node("coupe").transform };
    }

    /// <summary>A car prefab, out of the scene: its body, parts, wheels with two rims, and lights.</summary>
    static GameObject CarPrefab(string name, Material body, Material rim)
    {
        // new GameObject puts the car in the scene; Host.Prefab at the end takes it and all its
        // children out again.
        var car = new GameObject(name);
        car.AddComponent<Rigidbody>().mass = 1200;
        car.AddComponent<CarDynamics>();
        car.AddComponent<MobileCarController>();
        car.AddComponent<SoundController>();
        car.AddComponent<AerodynamicResistance>();
        // The car and its parts share the body material object, so a colour set on the entry's
        // material_ shows on all of them; reading Renderer.material would copy it instead.
        car.AddComponent<Renderer>().sharedMaterial = body;
        Node("DashBoard", car.transform);
        Node("Driver", car.transform);
        // Two variants of each part, named part0 and part1, matching the counts of 2 set in Cars()
        // and the names ChangePartsScript builds from the menu's indices.
        foreach (var part in new[] { "frontbumper", "rearbumper", "spoiler", "exhaust" })
            for (int i = 0; i < 2; i++)
                Add<Renderer>(part + i, car.transform).sharedMaterial = body;
        // Each wheel holds rims wheel0 and wheel1, which ChangePartsScript finds by paths such as
        // "wheelFL/wheel" plus the rim index.
        foreach (var wheel in new[] { "wheelFL", "wheelFR", "wheelRL", "wheelRR" })
        {
            var holder = Node(wheel, car.transform).transform;
            for (int i = 0; i < 2; i++)
                Add<Renderer>("wheel" + i, holder).sharedMaterial = rim;
        }
        Add<Light>("headlightright", car.transform).enabled = false;
        // The rear light gets a material of its own, not the body's.
        Add<Renderer>("rearlight", car.transform).sharedMaterial = new Material { name = "rearlight" };
        return Host.Prefab(car);
    }

    static CarInstantiate.Cars[] Cars()
    {
        // Each call to Cars() makes new materials, so garage and track cars share none.
        Material Paint(string name) => new Material { name = name };
        var roadster = new CarInstantiate.Cars { name = "Roadster", price = 10000, hp = 300, nm = 400, weight = 1250, colorindex = 1, colorindex_rim = 2,
            material_ = Paint("roadster"), material_rim = Paint("roadster rim") };
        var coupe = new CarInstantiate.Cars { name = "Coupe", price = 30000, hp = 420, nm = 500, weight = 1400, colorindex = 2, colorindex_rim = 1,
            material_ = Paint("coupe"), material_rim = Paint("coupe rim") };
        foreach (var car in new[] { roadster, coupe })
        {
            // The chained assignment gives every count 2.
            car.frontbumpercount = car.rearbumpercount = car.spoilercount = car.exhaustcount = car.rimcount = 2;
            car.model = CarPrefab(car.name, car.material_, car.material_rim);
        }
        return new[] { roadster, coupe };
    }

    static void Garage()
    {
        Add<Money>("Money").moneytxt = Add<GUIText>("MoneyText");
        var menu = Add<menu>("Menu");
        menu.previousmap = Button("PreviousMap", 0, 300);
        menu.nextmap = Button("NextMap", 1080, 300);
        menu.startracetexture = Button("StartRace", 540, 40);
        // Built inactive, so its TextMesh children are skipped by GameObject.Find and by
        // Host.Load's Awake pass until the bar is switched on.
        menu.mapselectorbar = Node("MapSelectorBar");
        menu.mapselectorbar.SetActive(false);
        menu.camera_ = Node("Camera");
        menu.camera_.AddComponent<Animation>();
        // The engine area is open when the garage loads.
        menu.performancearea = "engine";

        var garage = Add<CarInstantiate>("CarInstantiate");
        garage.carprefab = Cars();
        garage.mygaragesize = garage.carprefab.Length;
        garage.carspawner = Node("CarSpawnPoint").transform;
        // Palette indices 0–2: the roadster's colorindex 1 and colorindex_rim 2 give a red body
        // with near-black rims, and the coupe the reverse.
        Add<CarColor>("CarColor").colors = new[] { new Color(1, 1, 1), new Color(0.8f, 0, 0), new Color(0.1f, 0.1f, 0.1f) };
        Add<ChangePartsScript>("ChangeParts");

        var performance = Add<Performance>("Performance");
        performance.stagetext = Add<GUIText>("StageText");
        performance.performanceprice = Add<GUIText>("StagePrice");
        performance.performance = Add<GUITexture>("PerformanceBar");
        performance.handling = Add<GUITexture>("HandlingBar");
        performance.performance_text = Add<GUIText>("PerformanceText");
        performance.handling_text = Add<GUIText>("HandlingText");
        performance.weight_text = Add<GUIText>("WeightText");

        var maps = Add<MapSelector>("MapSelector");
        // Only the first map starts available.
        maps.maps = new[]
        {
            new MapSelector.Maps { map_name = "Harbour", scene_name = Tracks[0], available = true, to_unlock_next = 500, picture_of_map = new Texture2D() },
            new MapSelector.Maps { map_name = "Mountain Pass", scene_name = Tracks[1], to_unlock_next = 2000, picture_of_map = new Texture2D() },
        };
        maps.mapmaterial = new Material { name = "map" };
        maps.mapname = Add<TextMesh>("MapName", menu.mapselectorbar.transform);
        maps.highscore = Add<TextMesh>("MapHighscore", menu.mapselectorbar.transform);
        maps.tounlock = Add<TextMesh>("ToUnlock", menu.mapselectorbar.transform).gameObject;
    }

    static void Track(string track)
    {
        // Built first, so in Host.Load's Awake pass, which goes in scene order, CarSpawner's Awake
        // instantiates the saved car before any other Awake runs.
        var spawner = Add<CarSpawner>("CarSpawner");
        // Same order as the garage's list, so the index saved as "selectedcar" picks the same
        // model here.
        spawner.carprefab = System.Array.ConvertAll(Cars(), car => car.model);
        // 20 s replaces CarSpawner's default of 60.
        spawner.countdown = 20;

        var gui = Node("GUI").transform;
        var round = Add<RoundOver>("RoundOver");
        round.gui = gui.gameObject;
        round.roundover = Node("RoundOverPanel");
        var panel = round.roundover.transform;
        round.myscore = Add<GUIText>("MyScore", panel);
        round.prize = Add<GUIText>("Prize", panel);
        round.highestscore = Add<GUIText>("HighestScore", panel);
        round.continue_button = Button("Continue", 900, 40, panel);
        round.leaderboard = Button("Leaderboard", 180, 40, panel);
        // Gives "board_harbour" or "board_mountain", and the score listener gets the same id.
        round.leaderboardID = "board_" + track;

        var score = Add<ScoreListener>("ScoreListener");
        score.leaderboardID = round.leaderboardID;
        score.overallscr = Add<GUIText>("Overall", gui);
        score.overallscr_black = Add<GUIText>("OverallShadow", gui);
        score.currentscr = Add<GUIText>("Current", gui);
        score.currentscr_black = Add<GUIText>("CurrentShadow", gui);
        score.kmh_ = Add<GUIText>("Kmh", gui);
        score.kmh_black = Add<GUIText>("KmhShadow", gui);

        Node("Pause Menu");
        Add<GoogleAdsTest>("GoogleAds");
        Add<Night>("Night");
    }
}
