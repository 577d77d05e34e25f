/*
 * Spawns the showroom car chosen by the saved "selectedcar" index at carspawner, removes the
 * objects named Driver and DashBoard and the sound controller, and recomputes performance and
 * handling from the catalogue plus any saved upgrades. Start reads the index and then calls
 * Instantiat. Instantiat finds Money, menu, CarColor and the car's components, applies color
 * indexing and parts, and checks purchase state. Nextcar and Previouscar step the index by one,
 * destroy the current car and call Instantiat again. ChangePartsScript must be found before the
 * first Instantiat, since parts are applied through it, and Update reapplies them every frame.
 */
using UnityEngine;

public class CarInstantiate : MonoBehaviour {
    public int mygaragesize;
    /// <summary>
    /// Catalogue of selectable cars; index picks one entry, and saved stats and purchase flags are
    /// keyed by that same index.
    /// </summary>
    public Cars[] carprefab;
    public Transform carspawner;
    public int index;
    private MobileCarController mobilecarcontroller;
    private CarDynamics cardynamics;
    private SoundController soundcontroller;
    private ChangePartsScript changepartsscript;
    public CarColor carcolor;
    public GameObject car;
    public GameObject test;
    public GameObject driver;
    public string test2;
    public Money money;
    public menu Menu;
    public GameObject dashboard;
    /// <summary>
    /// One catalogue entry; performance and handling are not meant to be set by hand, because
    /// CalculatePerformance overwrites them on every spawn.
    /// </summary>
    [System.Serializable]
        public class Cars
        {
            public GameObject model;
            public string name;
            public int price;
            public int frontbumpercount;
            public int rearbumpercount;
            public int spoilercount;
            public int exhaustcount;
            public int rimcount;
            public int hp;
            public int nm;
            public bool purchased;
            public float performance;
            public float handling;
            public float weight;
            public Material material_;
            public Material material_rim;
            public int colorindex;
            public int colorindex_rim;
            
            
          
            
        }

    public void PartsChange()
    {
        changepartsscript.PartsChange();
    }

    /// <summary>
    /// Ownership depends only on whether the key "&lt;index&gt;carpurchased" exists, not on its
    /// value; when it exists, the car is marked purchased and stored as selectedcar so the next
    /// load starts on it, otherwise purchased keeps its inspector value.
    /// </summary>
    public void CheckIfPurchased()
    {

        if (PlayerPrefs.HasKey(index.ToString() + "carpurchased"))
        {
            carprefab[index].purchased = true;
            PlayerPrefs.SetInt("selectedcar", index);
        }
    }
	// Use this for initialization
	void Start () {
        // This lookup has to come before Instantiat, which calls PartsChange through this
        // reference.
        changepartsscript = FindObjectOfType(typeof(ChangePartsScript)) as ChangePartsScript;

        // GetInt returns 0 when the key is absent, so a first run shows the first car.
        index = PlayerPrefs.GetInt("selectedcar");
        Instantiat();
        PartsChange();
        changepartsscript.PartsChange();
        CheckIfPurchased();
    
	}

    public void Instantiat()
    {
        // These are looked up again on every spawn because Instantiat is also the respawn path
        // used by Nextcar, Previouscar and the upgrade shop.
        money = FindObjectOfType(typeof(Money)) as Money;
        Menu = FindObjectOfType(typeof(menu)) as menu;
        carcolor = FindObjectOfType(typeof(CarColor)) as CarColor;

        // The prefab comes from carprefab[index], so index must stay within the array; Nextcar and
        // Previouscar do nothing at its last and first car.
        car = (GameObject)Instantiate(carprefab[index].model, carspawner.position, carspawner.rotation);
        // The objects named DashBoard and Driver are destroyed so the showroom car is shown
        // without them.
        dashboard = GameObject.Find("DashBoard");
        driver = GameObject.Find("Driver");
        Destroy(driver);
        Destroy(dashboard);

        // The car's components are found only after the spawn, since they come with the
        // instantiated prefab.
        cardynamics = FindObjectOfType(typeof(CarDynamics)) as CarDynamics;
        mobilecarcontroller = FindObjectOfType(typeof(MobileCarController))as MobileCarController;
        soundcontroller = FindObjectOfType(typeof(SoundController)) as SoundController;

        CalculatePerformance();
        carcolor.Indexing();
        carcolor.ColorIndexAdd();
        // The sound controller is destroyed right after being found, so no car sound runs in the
        // showroom.
        Destroy(soundcontroller);
        PartsChange();
        changepartsscript.PartsChange();
        CheckIfPurchased();
    }

    /// <summary>
    /// Hides the renderer of each part currently selected in the menu, with wheels found by path
    /// under each wheel object; every name must resolve, because the result is used without a null
    /// check.
    /// </summary>
    public void PartsTurnOff()
    {
        
        test = GameObject.Find("frontbumper" + Menu.frontbumperindex);
        test.renderer.enabled = false;

        test = GameObject.Find("rearbumper" + Menu.rearbumperindex);
        test.renderer.enabled = false;

        test = GameObject.Find("spoiler" + Menu.spoilerindex);
        test.renderer.enabled = false;

        test = GameObject.Find("exhaust" + Menu.exhaustindex);
        test.renderer.enabled = false;

        test = GameObject.Find("wheelFL/wheel" + Menu.rimindex);
        test.renderer.enabled = false;

        test = GameObject.Find("wheelFR/wheel" + Menu.rimindex);
        test.renderer.enabled = false;

        test = GameObject.Find("wheelRL/wheel" + Menu.rimindex);
        test.renderer.enabled = false;

        test = GameObject.Find("wheelRR/wheel" + Menu.rimindex);
        test.renderer.enabled = false;

    }

	// Update is called once per frame
	void Update () {
        // Parts are reapplied every frame so changes made in the menu show at once.
        PartsChange();
    
	}

    /// <summary>
    /// Saved upgrade values override the catalogue stats when their keys exist; hp and nm are saved
    /// as floats and truncated to int here.
    /// </summary>
    public void CalculatePerformance()
    {

        if (PlayerPrefs.HasKey(System.Convert.ToString(index) + "weight"))
        {
            carprefab[index].weight = PlayerPrefs.GetFloat(System.Convert.ToString(index) + "weight");
        }

        if (PlayerPrefs.HasKey(System.Convert.ToString(index) + "hp"))
        {
            carprefab[index].hp = (int)PlayerPrefs.GetFloat(System.Convert.ToString(index) + "hp");
        }

        if (PlayerPrefs.HasKey(System.Convert.ToString(index) + "nm"))
        {
            carprefab[index].nm = (int)PlayerPrefs.GetFloat(System.Convert.ToString(index) + "nm");
        }
                

        // hp and nm are ints, so hp*nm/120 is integer division before the float store: hp 200 and
        // nm 300 give 60000/120 = 500, and with weight 1250 handling is
        // Convert.ToInt32(500/1250*1000) = 400. Weight must be nonzero, since a zero divisor gives
        // an infinite value that Convert.ToInt32 rejects.
        carprefab[index].performance = (carprefab[index].hp * carprefab[index].nm) / 120;
        carprefab[index].handling = System.Convert.ToInt32(carprefab[index].performance / carprefab[index].weight * 1000);
                

    }

    public void Nextcar()
    {
        // At the last car this does nothing, so index never passes the end of carprefab.
        if (index >= carprefab.Length - 1)
        {
            return;
        }
        index ++;
        Destroy(car);
        Instantiat();
        CheckIfPurchased();
    }

    public void Previouscar()
    {
        // At the first car this does nothing, so index never goes below zero.
        if (index <= 0)
        {
            return;
        }
        index --;
        Destroy(car);
        Instantiat();
        CheckIfPurchased();
    }

}
