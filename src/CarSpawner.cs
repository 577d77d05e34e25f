using UnityEngine;

/// <summary>
/// Spawns the saved car ("selectedcar") on the track and counts the round's seconds down to 0.
/// </summary>
public class CarSpawner : MonoBehaviour {

    public GameObject[] carprefab;
    public GameObject car;
    public int countdown = 60;

    // Awake, so that the car is there when the track's other scripts look it up in Start.
    void Awake () {
        car = (GameObject)Instantiate(carprefab[PlayerPrefs.GetInt("selectedcar")], transform.position, transform.rotation);
    }

    void Start () {
        InvokeRepeating("Countdown", 1f, 1f);
    }

    void Countdown()
    {
        if (countdown > 0)
        {
            countdown--;
        }
    }
}
