using UnityEngine;

/// <summary>
/// Shows the parts chosen in the menu on the current car, the mirror of CarInstantiate.PartsTurnOff.
/// </summary>
public class ChangePartsScript : MonoBehaviour {

    public menu Menu;
    public GameObject part;

    // Awake, because CarInstantiate.Start may call PartsChange before this script's own Start.
    void Awake () {
        Menu = FindObjectOfType(typeof(menu)) as menu;
    }

    public void PartsChange()
    {
        string[] parts = { "frontbumper" + Menu.frontbumperindex, "rearbumper" + Menu.rearbumperindex, "spoiler" + Menu.spoilerindex, "exhaust" + Menu.exhaustindex,
            "wheelFL/wheel" + Menu.rimindex, "wheelFR/wheel" + Menu.rimindex, "wheelRL/wheel" + Menu.rimindex, "wheelRR/wheel" + Menu.rimindex };
        foreach (string name in parts)
        {
            part = GameObject.Find(name);
            part.renderer.enabled = true;
        }
    }
}
