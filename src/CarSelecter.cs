/*
 * Activates only the car in CarsList at the saved "selectedcar" position after deactivating all of
 * them; the list must have an entry at that index.
 */
using UnityEngine;

public class CarSelecter : MonoBehaviour {

    public Transform[] CarsList;
    public int index;
            
    // Use this for initialization
	void Start () {
        index = PlayerPrefs.GetInt("selectedcar");
        for (int i=0; i < CarsList.Length; i++)
        {
            CarsList[i].active = false;
        }

        CarsList[index].active = true;


    }
}
