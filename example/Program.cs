/*
 * Plays one scripted session of the game and prints what it shows at each step. It registers the
 * scenes, taps through the title, switches cars and buys upgrades in the garage, then pages the
 * maps and starts a race. It feeds made-up physics values until the round is over, taps the
 * leaderboard and continue buttons, and checks the garage and map bar again. Time advances only
 * through Host.Frame, in 0.02 s frames. A scene asked for during a frame is built at that frame's
 * end, and its Start methods run in the next frame. Find reads whatever the current scene holds,
 * so it is called anew after each load instead of keeping old results.
 */
using System;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The game's start. No registry serves Unity, so this does the host's part: it builds the scenes,
/// feeds touches and the car's physics, runs frames and prints what the game shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// First component of type T on an active object of the current scene, or null; objects under
    /// an inactive parent are skipped.
    /// </summary>
    public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

    /// <summary>A tap at this point: the touch begins one frame and ends the next.</summary>
    static void Tap(Vector2 point)
    {
        // Two frames, so scripts see the touch begin in one Update and end in the next.
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
        {
            Input.touches = new[] { new Touch { position = point, phase = phase } };
            Host.Frame(0.02f);
        }
        // Input.touches keeps its value across frames, so without clearing it later frames would
        // still see the Ended touch.
        Input.touches = new Touch[0];
    }

    /// <summary>What the car's physics would report while driving: slip score, speed and collision.</summary>
    public static void Drive(float seconds, float slip, float kmh, bool collision = false)
    {
        var sound = Find<SoundController>();
        // Frames of 0.02 s until the time is used up: Drive(0.02f, …) runs exactly one frame, and
        // Drive(4, …) about 200.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            // Written before every frame, so each frame's scripts read the given slip, collision
            // and speed whatever they changed in the frame before.
            sound.score = slip;
            sound.collision = collision;
            sound.carController.veloKmh = kmh;
            // km/h to m/s along z: 60 km/h gives 16.7 m/s.
            sound.rigidbody.velocity = new Vector3(0, 0, kmh / 3.6f);
            Host.Frame(0.02f);
        }
    }

    static void Garage(string step)
    {
        // The car shown is the entry at CarInstantiate.index, read again each time, so it follows
        // Nextcar and Previouscar.
        var garage = Find<CarInstantiate>();
        var car = garage.carprefab[garage.index];
        var performance = Find<Performance>();
        performance.CalculateProgress();
        Console.WriteLine($"{step}: {Find<Money>().moneytxt.text}, {car.name} (${car.price}, {car.hp} hp, {car.nm} nm), " +
            $"performance {performance.performance_text.text}, handling {performance.handling_text.text}, {performance.weight_text.text}");
    }

    static void Upgrade(string area, Action buy)
    {
        var performance = Find<Performance>();
        // Stage is called after the area is set on the menu; the stage text and price are taken
        // before the purchase and again after one frame, giving the before -> after line.
        Find<menu>().performancearea = area;
        performance.Stage();
        var before = $"{performance.stagetext.text} {performance.performanceprice.text}";
        buy();
        Host.Frame(0.02f);
        Garage($"{area}: {before} -> {performance.stagetext.text} {performance.performanceprice.text}");
    }

    static void Map(string step)
    {
        // One frame first, so Update runs on the scene's scripts before the map bar's texts are
        // read.
        Host.Frame(0.02f);
        var maps = Find<MapSelector>();
        // Prints "start enabled" when the start-race button is on, otherwise the map bar's
        // ToUnlock text.
        var locked = Find<menu>().startracetexture.enabled ? "start enabled" : maps.tounlock.GetComponent<TextMesh>().text;
        Console.WriteLine($"{step}: {maps.mapname.text}, best {maps.highscore.text}, {locked}");
    }

    static void Race(string step)
    {
        var score = Find<ScoreListener>();
        Console.WriteLine($"{step}: {score.overallscr.text} points, live {(score.currentscr.enabled ? score.currentscr.text : "-")}, " +
            $"{score.kmh_.text} km/h, drag {Find<AerodynamicResistance>().dragForce:0} N, {Find<CarSpawner>().countdown} s left");
    }

    public static void Main()
    {
        // Must come before any Load or LoadLevel, since Host.Load looks the scene's builder up by
        // name.
        Scenes.Register();
        Host.Load("title");
        // Host.Load only calls Awake; this frame runs the title's Start methods.
        Host.Frame(0.02f);
        var start = Find<StartTouch>();
        Console.WriteLine($"title: {start.text.text}");
        // (640, 300) lies inside the title background, whose inset covers 0–1280 by 0–600.
        Tap(new Vector2(640, 300));
        Console.WriteLine($"tap: {start.text.text}, scene {Application.loadedLevelName}");

        // Runs the Start methods of the scene built at the end of the tap's last frame.
        Host.Frame(0.02f);
        Garage("garage");
        Find<CarInstantiate>().Nextcar();
        Garage("next car");
        Find<CarInstantiate>().Previouscar();
        Garage("previous car");
        // The method group binds to the Performance found now; the garage is not reloaded between
        // these calls, so all three act on the same object.
        Upgrade("engine", Find<Performance>().UpgradeEngine);
        Upgrade("weight", Find<Performance>().UpgradeWeight);
        Upgrade("engine", Find<Performance>().UpgradeEngine);

        var menu = Find<menu>();
        Find<MapSelector>().ToMap();
        // The map bar is built inactive in Scenes.Garage; switching it on makes its children
        // active for GameObject.Find and for frame updates.
        menu.mapselectorbar.SetActive(true);
        Console.WriteLine($"to the map: camera plays tomap {menu.camera_.animation.IsPlaying("tomap")}");
        Map("map");
        Find<MapSelector>().NextMap();
        Map("next map");
        Find<MapSelector>().PreviousMap();
        Map("previous map");
        Find<MapSelector>().StartRace();
        // A scene asked for by StartRace is built at the end of this frame; the next frame runs
        // its Start methods, where LoadScreen asks for the level saved under "level", which is
        // built at the end of that same frame.
        Host.Frame(0.02f);
        Console.WriteLine($"start race: scene {Application.loadedLevelName}");
        Host.Frame(0.02f);
        Console.WriteLine($"load screen: scene {Application.loadedLevelName}");

        // Runs the track's Start methods, among them CarSpawner's InvokeRepeating of the
        // one-second countdown, before driving begins.
        Host.Frame(0.02f);
        // The SoundController found is the spawned car's, since the prefab itself is taken out of
        // the scene.
        Drive(4, 4, 60);
        Race("drifting 4 s");
        Drive(0.02f, 4, 60, collision: true);
        Race("collision");
        Drive(8, 4.5f, 70);
        Race("drifting 8 s");
        Drive(4, 0, 90);
        Race("plain driving 4 s");
        Console.WriteLine($"night: headlight on {GameObject.Find("headlightright").light.enabled}, rear light {GameObject.Find("rearlight").renderer.material.GetFloat("_Intensity")}");
        // Count taken before the round ends, so the line below prints only the interstitials shown
        // since.
        var chartboost = Chartboost.shown;
        var round = Find<RoundOver>();
        while (!round.over) Drive(0.02f, 0, 90);
        // One more frame after the round is over before its texts are read.
        Host.Frame(0.02f);
        Console.WriteLine($"round over: score {round.myscore.text}, prize {round.prize.text}, best {round.highestscore.text}, " +
            $"balance ${PlayerPrefs.GetInt("Money")}, car gone {GameObject.Find("DashBoard") == null}, interstitials shown {Chartboost.shown - chartboost}");
        // (200, 60) lies in the Leaderboard button, x 180–380 and y 40–120.
        Tap(new Vector2(200, 60));
        Console.WriteLine($"leaderboard: shows {((PlayGamesPlatform)Social.Active).shownLeaderboard}");
        // (1000, 60) lies in the Continue button, x 900–1100 and y 40–120.
        Tap(new Vector2(1000, 60));
        Console.WriteLine($"continue: scene {Application.loadedLevelName}");
        // If the continue tap left the load screen loaded, this frame runs its Start and builds
        // the saved level at its end, and the next frame runs that level's Start methods.
        Host.Frame(0.02f);
        Host.Frame(0.02f);
        Garage("back in the garage");
        // The fresh garage scene builds the bar inactive again, so it is switched on as before.
        Find<menu>().mapselectorbar.SetActive(true);
        Find<MapSelector>().NextMap();
        Map("next map");
    }
}
