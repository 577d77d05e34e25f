/*
 * Drift scoring for a race. Update reads the drift score and speed from SoundController and marks
 * drifting when the score is over 2.5 at 9 km/h or more. Current runs every 0.02 s and grows the
 * pending score while a drift or combo lasts, otherwise banks it into the total. Combo runs every
 * 3 s and raises the multiplier up to 8 while drifting, or resets it to 1. When CarSpawner's
 * countdown reaches 0, the round is settled once: money and highscore are saved, the score is
 * reported to the leaderboard, and RoundOver takes over.
 */
using UnityEngine;
using GooglePlayGames;

public class ScoreListener : MonoBehaviour {

    public GUIText overallscr;
    public GUIText overallscr_black;
    public GUIText currentscr;
    public GUIText currentscr_black;
    public GUIText kmh_;
    public GUIText kmh_black;
    
    public float currentscore;
    public float overall;
    public float score;
    public float kmh;
    
    public bool drifting;
    public bool collision;
    public bool final_add;
    
    /// <summary>
    /// Multiplier kept between 1 and 8 by Combo.
    /// </summary>
    public int combo = 1;

    public SoundController sc;
    public CarSpawner carspawner;
    public Transform car;
    private RoundOver roundover;
    public GoogleAdsTest googleads;
    public string leaderboardID;

	// Use this for initialization
	void Start () {
        
        // Interstitials from Chartboost and Google ads are requested at start so ShowAd has one of
        // them ready at the end of the round.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.HomeScreen);
        googleads = FindObjectOfType(typeof(GoogleAdsTest)) as GoogleAdsTest;
        carspawner = FindObjectOfType(typeof(CarSpawner)) as CarSpawner;
        sc = FindObjectOfType(typeof(SoundController)) as SoundController;
        roundover = FindObjectOfType(typeof(RoundOver)) as RoundOver;
        googleads.RequestInterstitial();
        // The total and score start from SoundController's values.
        overall = sc.overallscore;
        score = sc.score;
        final_add = false;
        overallscr.text = "0";
        overallscr_black.text = "0";
        // InvokeRepeating follows scaled time, so these stop while Time.timeScale is 0.
        InvokeRepeating("Current", 0, .02f);
        InvokeRepeating("Combo", 0, 3f);
	}
	
	void Combo()
    {
        if (drifting)
        {
            // Each 3-second tick of drifting adds one, so a steady drift goes from 1 to 8 in seven
            // ticks.
            if (combo >= 8)
            {
                combo = 8;
            }
            else
            {
                combo++;
            }
        } 
        else
        {
            combo = 1;
        } 
        
    }

	void Overall()
    {
    }

    void Current()
    {
        // Points are added as score/6*combo each tick: score 3 at combo 4 adds 2 per tick, about
        // 100 per second. Once the drift ends, Update has zeroed score, so a combo above 1 adds
        // nothing more but delays banking until Combo resets it.
        if (drifting || combo>1)
        {
            currentscore += score/6 * combo;
        }
        else
        {
            // Banking happens only when not drifting and the combo is back to 1.
            overall += currentscore;
            overallscr.text = Mathf.RoundToInt(overall).ToString();
            overallscr_black.text = Mathf.RoundToInt(overall).ToString();
            currentscore = 0;
        }
        
    }

    public void ShowAd()
    {
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
        }
        else
        {
            googleads.ShowInterstitial();
        }
    }

    public void RoundOver()
    {
        ShowAd();
    }

	// Update is called once per frame
	void Update () {
        kmh_.text = kmh.ToString();
        kmh_black.text = kmh_.text;
        collision = sc.collision;
        // A collision drops the combo and discards the pending, unbanked points.
        if (collision)
        {
            combo = 1;
            currentscore = 0;
        }

        // Rounded to two decimals before the drift test.
        score = Mathf.Round (sc.score*100)/ 100;
        kmh = Mathf.RoundToInt(sc.carController.veloKmh);

        
        Overall();
        
        if (score > 2.5f && kmh>= 9)
        {
            drifting = true;
        }

        else 
        {
            // Below the thresholds the score is zeroed, so Current adds nothing.
            score = 0;
            drifting = false;
            
        }
        
        // The pending score is shown only above 1, but its text is kept current even while hidden.
        if (currentscore >1)
        {
            currentscr.enabled = true;
            currentscr_black.enabled = true;

            currentscr.text = Mathf.RoundToInt(currentscore).ToString() + " " + combo +"x";
            currentscr_black.text = Mathf.RoundToInt(currentscore).ToString() + " " + combo + "x";
            
            
        }
        else
        {
            currentscr.enabled = false;
            currentscr_black.enabled = false;
            currentscr.text = Mathf.RoundToInt(currentscore).ToString() + " " + combo + "x";
            currentscr_black.text = Mathf.RoundToInt(currentscore).ToString() + " " + combo + "x";
        }



        // final_add makes the end-of-round settlement run once, after the pending score is banked.
        if (!final_add && carspawner.countdown == 0)
        {
            overall += currentscore;
            currentscore = 0;
            final_add = true;
            // Credits the total over 10, truncated: 4567.8 adds 456.
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + (int)(overall / 10)); 
            // A tie also rewrites the best and reports the new total; otherwise the stored best is
            // reported again.
            if (PlayerPrefs.GetInt(Application.loadedLevelName + "highscore") <= (int)overall)
            {
                PlayerPrefs.SetInt(Application.loadedLevelName + "highscore", (int)overall);
                Social.ReportScore((int)overall, leaderboardID, (bool success) =>
                {
                });
            }

            else
            {
                Social.ReportScore(PlayerPrefs.GetInt(Application.loadedLevelName + "highscore"), leaderboardID, (bool success) =>
                {
                });
            }
            PlayerPrefs.Save();
            roundover.Round_Over();
           
        }
       
	}
}
