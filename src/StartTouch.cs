/*
 * Title screen: at start it plays the text animation, requests a Google interstitial, makes Play
 * Games the active social platform and starts sign-in. A single touch released on the background
 * shows "Loading...", starts the device activity indicator and loads "factory3".
 */
using UnityEngine;
using GooglePlayGames;

public class StartTouch : MonoBehaviour
{
    public GUITexture background;
    public GUIText text;
    public GoogleAdsTest googleads;
   
   
    // Use this for initialization
    void Start()
    {
      
        googleads = FindObjectOfType(typeof(GoogleAdsTest)) as GoogleAdsTest;
        text.animation.Play();
        googleads.RequestInterstitial();

        // Activation makes Play Games the Social.Active platform, which Authenticate below and
        // RoundOver's leaderboard cast depend on.
        PlayGamesPlatform.Activate();




        // Sign-in starts here and its result is ignored.
        Social.localUser.Authenticate((bool success) =>
        
        {
        });
    
      
            
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];
                if (touch.phase == TouchPhase.Ended)
                {
                    // Only a touch that ends over the background starts loading.
                    if (background.HitTest(touch.position) == true)
                    {
                        text.text = "Loading...";
                        
                        // The spinner runs while the scene load blocks.
                        Handheld.StartActivityIndicator();
                        Application.LoadLevel("factory3");
                    }
                }
                
           
        }
    }
}
