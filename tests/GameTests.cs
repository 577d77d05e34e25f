using System;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Program;

// The engine stand-in keeps the scene, PlayerPrefs and time in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the game's own classes in the example's scenes.</summary>
public class GameTests
{
    public GameTests()
    {
        // Reset has to come before Register, so each test starts with empty PlayerPrefs and scenes
        // and then registers the example's scenes again.
        Host.Reset();
        Scenes.Register();
    }

    static void Open(string scene)
    {
        // After loading, one 0.02 s frame runs, so asserts see a scene that has already had one
        // update.
        Host.Load(scene);
        Host.Frame(0.02f);
    }

    static void Run(float seconds)
    {
        // Advances in fixed 0.02 s frames until the given time has passed, so timers and
        // countdowns move by a known step.
        for (float t = 0; t < seconds; t += 0.02f) Host.Frame(0.02f);
    }

    static void Touch(float x, float y, int fingers = 1)
    {
        Input.touches = new UnityEngine.Touch[fingers];
        // Every finger is given the same point and the Ended phase, so a frame sees one touch that
        // finishes there.
        for (int i = 0; i < fingers; i++) Input.touches[i] = new UnityEngine.Touch { position = new Vector2(x, y), phase = TouchPhase.Ended };
        Host.Frame(0.02f);
        // Clearing the touches after the single frame stops later frames from seeing the same
        // touch again.
        Input.touches = new UnityEngine.Touch[0];
    }

    [Fact]
    public void TitleLoadsTheGarageOnlyOnOneTouchEndingOnTheBackground()
    {
        Open("title");
        var start = Find<StartTouch>();
        // Neither the touch near the top nor the two-finger touch may leave the title; only the
        // last one-finger touch lower down loads the garage.
        Touch(640, 700);
        Touch(640, 300, fingers: 2);
        Assert.Equal(("title", "Tap to start"), (Application.loadedLevelName, start.text.text));
        Touch(640, 300);
        Assert.Equal(("factory3", "Loading..."), (Application.loadedLevelName, start.text.text));
    }

    [Fact]
    public void LoadScreenOpensTheSavedLevel()
    {
        PlayerPrefs.SetString("level", Scenes.Tracks[1]);
        Open("loadscreen");
        Assert.Equal(Scenes.Tracks[1], Application.loadedLevelName);
    }

    [Fact]
    public void BalanceStartsAt2000AndKeepsASavedOne()
    {
        Open("factory3");
        // With no saved balance the garage writes 2000 and shows it, and a saved 55 is shown as it
        // is.
        Assert.Equal(("$2000", 2000), (Find<Money>().moneytxt.text, PlayerPrefs.GetInt("Money")));
        PlayerPrefs.SetInt("Money", 55);
        Open("factory3");
        Assert.Equal("$55", Find<Money>().moneytxt.text);
    }

    [Fact]
    public void GarageSpawnsTheSavedCarWithItsUpgradesPartsAndColours()
    {
        PlayerPrefs.SetInt("selectedcar", 1);
        PlayerPrefs.SetFloat("1hp", 300);
        PlayerPrefs.SetFloat("1nm", 400);
        PlayerPrefs.SetFloat("1weight", 1250);
        Open("factory3");
        var garage = Find<CarInstantiate>();
        var car = garage.carprefab[1];
        // Car 1's saved 300 hp, 400 Nm and 1250 kg are expected to give the shown performance 1000
        // and handling 800.
        Assert.Equal(("Coupe", 1000f, 800f), (garage.car.name, car.performance, car.handling));
        // The garage copy of the car has no dashboard, driver or sound controller.
        Assert.Null(GameObject.Find("DashBoard"));
        Assert.Null(GameObject.Find("Driver"));
        Assert.Null(Find<SoundController>());
        var colors = Find<CarColor>().colors;
        Assert.Equal((colors[car.colorindex], colors[car.colorindex_rim]), (car.material_.color, car.material_rim.color));

        Find<menu>().rimindex = 1;
        garage.PartsTurnOff();
        // PartsTurnOff hides the rim wheel at once, and with rimindex 1 the next frame shows it
        // again.
        Assert.False(GameObject.Find("wheelRR/wheel1").renderer.enabled);
        Host.Frame(0.02f);
        Assert.True(GameObject.Find("wheelRR/wheel1").renderer.enabled);

        garage.Nextcar();
        // Nextcar at the last car stays there instead of wrapping around.
        Assert.Equal(("Coupe", 1), (garage.car.name, garage.index));
        garage.Previouscar();
        // Car 0 is not bought, so it is shown but selectedcar stays 1.
        Assert.Equal(("Roadster", 1), (garage.car.name, PlayerPrefs.GetInt("selectedcar")));
        garage.Nextcar();
        PlayerPrefs.SetInt("0carpurchased", 1);
        garage.Previouscar();
        // Once 0carpurchased is set, moving back to car 0 marks it bought and saves it as
        // selected.
        Assert.Equal(("Roadster", true, 0), (garage.car.name, garage.carprefab[0].purchased, PlayerPrefs.GetInt("selectedcar")));
        garage.Previouscar();
        Assert.Equal(("Roadster", 0), (garage.car.name, garage.index));
    }

    [Fact]
    public void UpgradesSellStagesThatScaleTheStats()
    {
        PlayerPrefs.SetInt("Money", 100000);
        Open("factory3");
        var performance = Find<Performance>();
        var menu = Find<menu>();
        menu.performancearea = "suspension";
        // Stage is called before each buy so the texts show the next stage. After three buys the
        // texts read Maxed with no price, and the fourth buy takes no money.
        foreach (var (stage, price) in new[] { ("Stage 1", "$1000"), ("Stage 2", "$2000"), ("Stage 3", "$3000"), ("Maxed", "") })
        {
            performance.Stage();
            Assert.Equal((stage, price), (performance.stagetext.text, performance.performanceprice.text));
            performance.UpgradeSuspension();
        }
        Assert.Equal(100000 - 6000, PlayerPrefs.GetInt("Money"));
        // The three stages cost 1000 + 2000 + 3000 = 6000, and each multiplies the suspension
        // value by 0.82.
        Assert.Equal(0.82f * 0.82f * 0.82f, PlayerPrefs.GetFloat("0suspension"), 4);

        menu.performancearea = "weight";
        performance.UpgradeWeight();
        // Weight drops by 5%, 1250 × 0.95 = 1187.5, and the text leaves out the fraction.
        Assert.Equal(("1187 kg", 1187.5f), (performance.weight_text.text, PlayerPrefs.GetFloat("0weight")));
        menu.performancearea = "engine";
        performance.UpgradeEngine();
        menu.performancearea = "ecu";
        performance.UpgradeEcu();
        // Engine and ECU each add 6% to both hp and Nm, and each first stage costs $1000, so the
        // total spent reaches 9000.
        Assert.Equal(300 * 1.06f * 1.06f, PlayerPrefs.GetFloat("0hp"), 3);
        Assert.Equal(400 * 1.06f * 1.06f, PlayerPrefs.GetFloat("0nm"), 3);
        Assert.Equal(100000 - 9000, PlayerPrefs.GetInt("Money"));

        PlayerPrefs.SetInt("Money", 500);
        // The second ECU stage costs $2000 and the balance is $500, so nothing changes.
        performance.UpgradeEcu();
        Assert.Equal((500, 1, "Stage 2"), (PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("0ecustage"), performance.stagetext.text));
    }

    [Fact]
    public void CalculateProgressShowsTheStatsAndBars()
    {
        Open("factory3");
        var performance = Find<Performance>();
        performance.CalculateProgress();
        Assert.Equal(("1000", "800", "1250 kg"), (performance.performance_text.text, performance.handling_text.text, performance.weight_text.text));
        // For the default car, performance 1000 is expected to fill half the screen width.
        Assert.Equal(Screen.width / 2f, performance.performance.pixelInset.width);
    }

    [Fact]
    public void TracksAreBrowsedAndOpenWhenThePreviousTargetIsBeaten()
    {
        Open("factory3");
        var menu = Find<menu>();
        var maps = Find<MapSelector>();
        menu.mapselectorbar.SetActive(true);
        Host.Frame(0.02f);
        // On the first track there is no previous arrow, and the start button is shown.
        Assert.Equal((false, true), (menu.previousmap.enabled, menu.startracetexture.enabled));
        maps.NextMap();
        Host.Frame(0.02f);
        Assert.Equal((true, false, false), (menu.previousmap.enabled, menu.nextmap.enabled, menu.startracetexture.enabled));
        // Track 2 stays locked until track 1's high score reaches 500.
        Assert.Equal("Beat 500 to unlock!", maps.tounlock.GetComponent<TextMesh>().text);
        maps.PreviousMap();
        Assert.Equal((false, true), (menu.previousmap.enabled, menu.nextmap.enabled));

        // A high score equal to the target is enough to unlock the next track.
        PlayerPrefs.SetInt(Scenes.Tracks[0] + "highscore", 500);
        maps.NextMap();
        Host.Frame(0.02f);
        Assert.Equal((true, false), (menu.startracetexture.enabled, maps.tounlock.activeSelf));

        maps.ToMap();
        Assert.True(menu.camera_.animation.IsPlaying("tomap"));
        maps.FromMap();
        Assert.True(menu.camera_.animation.IsPlaying("frommap"));
        maps.StartRace();
        Host.Frame(0.02f);
        // StartRace saves the chosen track and goes through the load screen.
        Assert.Equal((Scenes.Tracks[1], "loadscreen"), (PlayerPrefs.GetString("level"), Application.loadedLevelName));
    }

    [Fact]
    public void CarSelecterShowsOnlyTheSavedCar()
    {
        PlayerPrefs.SetInt("selectedcar", 1);
        Open("title");
        var cars = Find<CarSelecter>().CarsList;
        Assert.Equal((false, true), (cars[0].active, cars[1].active));
    }

    [Fact]
    public void TrackSpawnsTheSavedCarAndCountsDownToZero()
    {
        PlayerPrefs.SetInt("selectedcar", 1);
        Open(Scenes.Tracks[0]);
        var spawner = Find<CarSpawner>();
        Run(2.5f);
        // 2.5 s after the track opens, the countdown reads 18, and 20 s later it stops at 0.
        Assert.Equal(("Coupe", 18), (spawner.car.name, spawner.countdown));
        Run(20);
        Assert.Equal(0, spawner.countdown);
    }

    static ScoreListener Race(float slip, float kmh, float seconds, bool collision = false)
    {
        // Drive takes time first, then slip and speed, unlike Race, which takes slip and speed
        // first.
        Drive(seconds, slip, kmh, collision);
        return Find<ScoreListener>();
    }

    [Fact]
    public void DriftScoringBuildsCombosAndBanksTheChain()
    {
        Open(Scenes.Tracks[0]);
        // A high countdown keeps the round running while the scoring is driven.
        Find<CarSpawner>().countdown = 100;
        // A slip of 2.4, or a speed of 8 km/h, is below what a drift needs, so no score builds up.
        Assert.Equal(0, Race(2.4f, 60, 1).currentscore);
        Assert.Equal(0, Race(4, 8, 1).currentscore);
        var score = Race(3, 60, 0.02f);
        Assert.Equal((true, 0.5f), (score.drifting, score.currentscore));
        Race(3, 60, 3);
        Assert.Equal(2, score.combo);
        Race(3, 60, 25);
        Assert.Equal(8, score.combo);

        Race(0, 60, 0.02f);
        var chain = score.currentscore;
        Race(0, 60, 3.1f);
        // After 3.1 s without slip the chain is banked into overall, and combo and the current
        // score reset.
        Assert.Equal((1, 0f, chain), (score.combo, score.currentscore, score.overall));

        Race(3, 60, 7);
        Race(0, 60, 0.02f, collision: true);
        // A collision ends the drift with the combo and current score reset, but nothing is banked
        // into overall.
        Assert.Equal((1, 0f, chain), (score.combo, score.currentscore, score.overall));
    }

    static RoundOver EndRound(float overall)
    {
        Open(Scenes.Tracks[0]);
        Find<ScoreListener>().overall = overall;
        // Setting the countdown to 0 and running one frame ends the round.
        Find<CarSpawner>().countdown = 0;
        Host.Frame(0.02f);
        return Find<RoundOver>();
    }

    [Fact]
    public void RoundEndPaysSavesTheBestReportsAndShowsThePanel()
    {
        var platform = PlayGamesPlatform.Activate();
        PlayerPrefs.SetInt("Money", 100);
        PlayerPrefs.SetInt(Scenes.Tracks[0] + "highscore", 1000);
        var round = EndRound(645);
        // A score of 645 pays a tenth, cut to $64, so the balance goes from 100 to 164. The saved
        // best of 1000 stays, and the best is what gets reported.
        Assert.Equal((164, 1000, 1000L), (PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt(Scenes.Tracks[0] + "highscore"), platform.reported["board_" + Scenes.Tracks[0]]));
        Assert.Equal(("645", "$64", "1000"), (round.myscore.text, round.prize.text, round.highestscore.text));
        Assert.True(round.roundover.activeSelf);
        Assert.Null(GameObject.Find("DashBoard"));

        round = EndRound(1500);
        // A score of 1500 beats the saved 1000 and becomes both the saved and the reported best.
        Assert.Equal((1500, 1500L, "1500"), (PlayerPrefs.GetInt(Scenes.Tracks[0] + "highscore"), platform.reported["board_" + Scenes.Tracks[0]], round.highestscore.text));

        Open(Scenes.Tracks[0]);
        Find<CarSpawner>().countdown = 100;
        Drive(2, 3, 60);
        Find<CarSpawner>().countdown = 0;
        Drive(0.02f, 3, 60);
        round = Find<RoundOver>();
        // Two seconds of drifting score 50, which pays $5. The balance grows 164 + 150 + 5 = 319.
        Assert.Equal(("50", "$5", 319), (round.myscore.text, round.prize.text, PlayerPrefs.GetInt("Money")));
    }

    [Fact]
    public void RoundOverButtonsContinueToTheGarageAndShowTheLeaderboard()
    {
        var platform = PlayGamesPlatform.Activate();
        EndRound(100);
        // Time is stopped so the test can check that the continue button sets it back to 1.
        Time.timeScale = 0;
        Touch(280, 80);
        Assert.Equal("board_" + Scenes.Tracks[0], platform.shownLeaderboard);
        Touch(1000, 80);
        Assert.Equal((1f, "factory3", "loadscreen"), (Time.timeScale, PlayerPrefs.GetString("level"), Application.loadedLevelName));
    }

    [Fact]
    public void RoundEndShowsChartboostsInterstitialElseGoogles()
    {
        PlayGamesPlatform.Activate();
        var shown = Chartboost.shown;
        EndRound(100);
        Assert.Equal((shown + 1, 0), (Chartboost.shown, Find<GoogleAdsTest>().shown));

        Open(Scenes.Tracks[0]);
        // After this extra direct Chartboost show, the next round end shows Google's interstitial
        // instead.
        Chartboost.showInterstitial(CBLocation.HomeScreen);
        Find<CarSpawner>().countdown = 0;
        Host.Frame(0.02f);
        Assert.Equal((shown + 2, 1), (Chartboost.shown, Find<GoogleAdsTest>().shown));
    }

    [Fact]
    public void DragOpposesTheMotionAndVanishesAtRest()
    {
        Open(Scenes.Tracks[0]);
        var body = Find<CarSpawner>().car.rigidbody;
        body.velocity = new Vector3(30, 0, 0);
        Host.Frame(0.02f);
        // At 30 m/s with the stub's air density of 1.2, the drag comes to about 301 N and slows
        // the body.
        Assert.Equal(301.0f, Find<AerodynamicResistance>().dragForce, 1);
        Assert.True(body.velocity.x < 30);
        body.velocity = Vector3.zero;
        Host.Frame(0.02f);
        // With the body at rest, both the force and the velocity stay at zero.
        Assert.Equal((0f, 0f), (Find<AerodynamicResistance>().dragForce, body.velocity.x));
    }

    [Fact]
    public void NightTurnsTheLightsOnAfterASecond()
    {
        Open(Scenes.Tracks[0]);
        var rearlight = GameObject.Find("rearlight").renderer;
        var shared = rearlight.sharedMaterial;
        Run(1.1f);
        Assert.True(GameObject.Find("headlightright").light.enabled);
        // Only the rear light's own material is brightened; the shared material keeps 0, and the
        // Night component is gone afterwards.
        Assert.Equal((1f, 0f), (rearlight.material.GetFloat("_Intensity"), shared.GetFloat("_Intensity")));
        Assert.Null(Find<Night>());
    }
}
