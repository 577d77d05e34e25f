/*
 * End-of-race screen. ScoreListener calls Round_Over once the countdown ends. It hides the race
 * GUI, shows the panel with score, prize and best score, and destroys the dashboard, pause menu
 * and spawned car. While the panel is active, Update handles a single touch release: the continue
 * button resets time scale and loads the loading scene with level "factory3", and the leaderboard
 * button opens the Play Games leaderboard.
 */
using UnityEngine;
using GooglePlayGames;

public class RoundOver : MonoBehaviour {

    public GameObject roundover;
    public GameObject gui;
    public GameObject dashboard;
    public GUIText myscore;
    public GUIText prize;
    public GUIText highestscore;
    public GUITexture continue_button;
    public GUITexture leaderboard;

    public float overallscore;

    public bool over;
    public bool added;

    public float yourprize;
    public int yourprizeint;
    public int money;

    public int highscore;


    public int third = 1000;
    public int second = 2000;
    public int first = 3000;

    public int thirdprize = 200;
    public int secondprize = 300;
    public int firstprize = 500;
    
    
    
    public string leaderboardID;

    private ScoreListener scorelistener;
    private CarSpawner carspawner;

	// Use this for initialization
	void Start () {
        scorelistener = FindObjectOfType(typeof(ScoreListener)) as ScoreListener;
        carspawner = FindObjectOfType(typeof(CarSpawner)) as CarSpawner;
        // The dashboard is captured at start so Round_Over can destroy it later.
        dashboard = GameObject.Find("DashBoard");
        roundover.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        // Score and balance are copied every frame, whether or not the panel is showing.
        overallscore = scorelistener.overall;
        money = PlayerPrefs.GetInt("Money");
        if (roundover.activeSelf)
        {
            // Only exactly one touch counts, and buttons act on release.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];

                    if (touch.phase == TouchPhase.Ended)
                    {
                        if (continue_button.HitTest(touch.position) == true)
                        {
                            // Time.timeScale is global and stays set across scene loads, so it is
                            // put back to 1 before leaving.
                            Time.timeScale = 1.0f;
                            PlayerPrefs.SetString("level", "factory3");
                            PlayerPrefs.Save();
                           
                            Application.LoadLevel("loadscreen");
                            
                        }

                        // The cast requires Social.Active to be the Play Games platform, which
                        // StartTouch activates.
                        if (leaderboard.HitTest(touch.position) == true)
                        {
                            ((PlayGamesPlatform)(Social.Active)).ShowLeaderboardUI(leaderboardID);
                        }
                    }
                
            }
        }
	}

    /// <summary>
    /// The added flag makes the prize computed only once; the saved balance is not changed here.
    /// </summary>
    public void AddMoney()
    {
        if (added == false)
        {
            yourprizeint = (int)(scorelistener.overall / 10);
            added = true;
        }
    }
 
    public void Round_Over()
    {
        over = true;
        
            scorelistener.RoundOver();
            gui.SetActive(false);
            roundover.SetActive(true);
            Destroy(dashboard);
            Destroy(GameObject.Find("Pause Menu"));
            overallscore = scorelistener.overall;
            // The prize is the score over 10, truncated: 1234.7 gives 123, the same amount
            // ScoreListener credits.
            yourprizeint = (int)(overallscore/10);
            myscore.text = Mathf.RoundToInt(overallscore).ToString();
            prize.text = "$" + yourprizeint.ToString();
            // When called from ScoreListener the new best is already saved, so both branches show
            // the same number: score 1234.7 saves 1234, then 1234 >= 1234.7 is false and
            // (int)1234.7 = 1234 is shown.
            if (PlayerPrefs.GetInt(Application.loadedLevelName + "highscore") >= overallscore)
            {
                highestscore.text = System.Convert.ToString(PlayerPrefs.GetInt(Application.loadedLevelName + "highscore"));
            }
            else
            {
                highestscore.text = System.Convert.ToString((int)overallscore);
            } 
            // The spawned car is removed so it stops while the panel is up.
            Destroy(carspawner.car);
        
    }
}
