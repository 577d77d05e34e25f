using UnityEngine;

/// <summary>
/// The garage menu's state: the parts chosen for the car, the map bar's buttons and the upgrade
/// area that is open.
/// </summary>
public class menu : MonoBehaviour {

    public int frontbumperindex;
    public int rearbumperindex;
    public int spoilerindex;
    public int exhaustindex;
    public int rimindex;
    public GUITexture previousmap;
    public GUITexture nextmap;
    public GUITexture startracetexture;
    public GameObject mapselectorbar;
    public GameObject camera_;
    // "suspension", "weight", "engine" or "ecu".
    public string performancearea;
}
