using UnityEngine;

/// <summary>
/// Opens the scene saved under "level" by MapSelector.StartRace or RoundOver's continue button.
/// </summary>
public class LoadScreen : MonoBehaviour {

	void Start () {
        Application.LoadLevel(PlayerPrefs.GetString("level"));
	}
}
