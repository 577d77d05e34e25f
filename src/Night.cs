/*
 * One second after start, switches on the light of the object named headlightright and sets the
 * _Intensity of rearlight's material to 1, then removes this component.
 */
using UnityEngine;

public class Night : MonoBehaviour {

    public GameObject headlightleft;
    public GameObject headlightright;
    public GameObject rearlight;
    public Material rearlight_;
    public bool run;
    	// Use this for initialization
	void Start () {
        InvokeRepeating("LightsUp", 1f, 200f);
    
	}

    void LightsUp()
    {
        run = true;
        headlightright = GameObject.Find("headlightright");
        rearlight = GameObject.Find("rearlight");
        headlightright.light.enabled = true;
        // Reading renderer.material gives this renderer its own material instance, so the
        // intensity change affects only this object.
        rearlight_ = rearlight.renderer.material;
        rearlight_.SetFloat("_Intensity", 1);

        // Removing the component stops the repeating invoke, so LightsUp runs once.
        Destroy(this);
    }
}
