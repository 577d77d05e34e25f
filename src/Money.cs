/*
 * Keeps the player's cash, seeding the saved "Money" key with 2000 on first launch and redrawing
 * dollar as "$<amount>" every frame.
 */
using UnityEngine;

public class Money : MonoBehaviour {

    public GUIText moneytxt;
    public int dollar;
    public int cost;
    
    public void Purchase()
    {
        // Only the in-memory amount is zeroed; the saved "Money" key is left as it is.
        dollar = 0;
    }

   // Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 2000);
            PlayerPrefs.Save();
        }
        dollar = PlayerPrefs.GetInt("Money");
        moneytxt.text = "$" + dollar;
	}
	
	// Update is called once per frame
	void Update () {
        moneytxt.text = "$" + dollar;
   	}
}
