/*
 * Upgrade shop for the current showroom car, with four areas (suspension, weight, engine, ecu),
 * each at a stage from 0 to 3 saved under "<carindex><area>stage". Stage reads the stage of the
 * area selected in the menu and shows its label and price. Each upgrade method calls Stage and
 * SetPrefs first, then buys at price/10*(stage+1) and scales the saved stats.
 * CarInstantiate.CalculatePerformance reads those saved weight, hp and nm values back. Purchase
 * draws from the saved "Money" key and copies the new balance into Money.dollar.
 */
using UnityEngine;

public class Performance : MonoBehaviour {

    public CarInstantiate carinstantiate;
    public menu Menu;
    public Money money;
    public int stageindex ;

    public int price;
    public GUIText stagetext;
    public GUIText performanceprice;
    
    public GUITexture performance;
    public GUITexture handling;
    public GUIText performance_text;
    public GUIText handling_text;
    public GUIText weight_text;

    public float suspension_;
    public float hp_;
    public float weight_;
    /// <summary>
    /// Set by Purchase and read straight afterwards by the upgrade methods to decide whether to
    /// apply the upgrade.
    /// </summary>
    private bool canpurchase = true;

	// Use this for initialization
	void Start () {
        carinstantiate = FindObjectOfType(typeof(CarInstantiate)) as CarInstantiate;
        Menu = FindObjectOfType(typeof(menu)) as menu;
        money = FindObjectOfType(typeof(Money)) as Money;
	}

    /// <summary>
    /// If performancearea matches none of the four areas, stageindex keeps its previous value.
    /// </summary>
    public void Stage()
    {
        if (Menu.performancearea == "suspension")
        {
            stageindex = PlayerPrefs.GetInt(System.Convert.ToString(carinstantiate.index) + "suspensionstage");
            
        }
        
        else if (Menu.performancearea == "weight")
        {
            stageindex = PlayerPrefs.GetInt(System.Convert.ToString(carinstantiate.index) + "weightstage");
        }

        else if (Menu.performancearea == "engine")
        {
            stageindex = PlayerPrefs.GetInt(System.Convert.ToString(carinstantiate.index) + "enginestage");
        }

        else if (Menu.performancearea == "ecu")
        {
            stageindex = PlayerPrefs.GetInt(System.Convert.ToString(carinstantiate.index) + "ecustage");
        }

        if (stageindex == 0)
        {
            stagetext.text = "Stage 1";
            // Price is car price/10*(stage+1) in integer arithmetic: a 25005 car at stage index 1
            // costs 2500*2 = 5000.
            performanceprice.text = "$" + System.Convert.ToString(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));

        }
        else if (stageindex == 1)
        {
            stagetext.text = "Stage 2";
            performanceprice.text = "$" + System.Convert.ToString(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
        }
        else if (stageindex == 2)
        {
            stagetext.text = "Stage 3";
            performanceprice.text = "$" + System.Convert.ToString(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
        }
        else if (stageindex == 3)
        {
            // Stage 3 means all three upgrades are bought, and no price is shown.
            stagetext.text = "Maxed";
            performanceprice.text = string.Empty;
        }
    }

    /// <summary>
    /// Seeds the saved stats from the catalogue the first time so the upgrade multipliers have a
    /// base, with suspension starting at 1; keys that already exist are left unchanged.
    /// </summary>
    public void SetPrefs()
    {
        if (!PlayerPrefs.HasKey(System.Convert.ToString(carinstantiate.index) + "suspension"))
        {
            PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "suspension", 1);
        }
        if (!PlayerPrefs.HasKey(System.Convert.ToString(carinstantiate.index) + "weight"))
        {
            PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "weight", carinstantiate.carprefab[carinstantiate.index].weight);
        }
        if (!PlayerPrefs.HasKey(System.Convert.ToString(carinstantiate.index) + "hp"))
        {
            PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "hp", carinstantiate.carprefab[carinstantiate.index].hp);
        }
        if (!PlayerPrefs.HasKey(System.Convert.ToString(carinstantiate.index) + "nm"))
        {
            PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "nm", carinstantiate.carprefab[carinstantiate.index].nm);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Recomputes the car's stats and sizes the bars as a fraction of screen width: performance
    /// 1000 fills half the screen (over 2000) and handling 1100 fills half (over 2200).
    /// </summary>
    public void CalculateProgress()
    {
        carinstantiate.CalculatePerformance();
        performance_text.text = System.Convert.ToString(carinstantiate.carprefab[carinstantiate.index].performance);
        handling_text.text = System.Convert.ToString(carinstantiate.carprefab[carinstantiate.index].handling);
        weight_text.text = System.Convert.ToString((int)carinstantiate.carprefab[carinstantiate.index].weight) + " kg";
        performance.pixelInset = new Rect(0, 0, (carinstantiate.carprefab[carinstantiate.index].performance / 2000) * Screen.width, 0);
        handling.pixelInset = new Rect(0, 0, (carinstantiate.carprefab[carinstantiate.index].handling / 2200) * Screen.width, 0);
    }

	// Update is called once per frame
	void Update () {
        // The saved values are mirrored into these fields every frame.
        suspension_ = PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "suspension");
        hp_ = PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "hp");
        weight_ = PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "weight");
       
	}

    /// <summary>
    /// Stage must run before the price is computed so the price and saved stage match the area's
    /// current level, and SetPrefs before scaling so a base value exists.
    /// </summary>
    public void UpgradeSuspension()
    {
        Stage();
        SetPrefs();
        if (stageindex <= 2)
        {
            Purchase(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
            if(canpurchase)
            {
                PlayerPrefs.SetInt(System.Convert.ToString(carinstantiate.index) + "suspensionstage", stageindex + 1);

                // Each stage multiplies the saved suspension value by 0.82: 1 becomes 0.82,
                // 0.6724, then about 0.551.
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "suspension", 0.82f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "suspension"));
                PlayerPrefs.Save();
                // The car is destroyed and spawned again, and Stage then shows the new stage and
                // price.
                Destroy(carinstantiate.car);
                carinstantiate.Instantiat();
                Stage();
            }
            
        }
        
    }

    public void UpgradeWeight()
    {
        Stage();
        SetPrefs();
        if (stageindex <= 2)
        {
            Purchase(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
            if (canpurchase)
            {
                PlayerPrefs.SetInt(System.Convert.ToString(carinstantiate.index) + "weightstage", stageindex + 1);
                // Each stage cuts saved weight by 5%: 1250 kg becomes 1187.5, about 1128.1, then
                // about 1071.7.
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "weight", 0.95f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "weight"));
                PlayerPrefs.Save();
                Destroy(carinstantiate.car);
                carinstantiate.Instantiat();
                Stage();
                // The bars are refreshed here because weight changes handling.
                CalculateProgress();
            }
        }
        
    }

    public void UpgradeEngine()
    {
        Stage();
        SetPrefs();
        if (stageindex <= 2)
        {
            Purchase(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
            if (canpurchase)
            {
                PlayerPrefs.SetInt(System.Convert.ToString(carinstantiate.index) + "enginestage", stageindex + 1);
                // hp and nm both rise 6% per stage, so performance, their product, rises about
                // 12.4%: 200 hp and 300 nm become 212 and 318, giving 67416/120 = 561.
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "hp", 1.06f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "hp"));
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "nm", 1.06f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "nm"));
                PlayerPrefs.Save();
                // Only the label and price are refreshed here; the car is not respawned and the
                // bars are not recalculated.
                Stage();
            }
        }
    }

    /// <summary>
    /// Has the same effect as the engine upgrade but its own stage counter, so hp and nm can be
    /// raised six times across both areas.
    /// </summary>
    public void UpgradeEcu()
    {
        Stage();
        SetPrefs();
        if (stageindex <= 2)
        {
            Purchase(carinstantiate.carprefab[carinstantiate.index].price / 10 * (stageindex + 1));
            if (canpurchase)
            {
                PlayerPrefs.SetInt(System.Convert.ToString(carinstantiate.index) + "ecustage", stageindex + 1);
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "hp", 1.06f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "hp"));
                PlayerPrefs.SetFloat(System.Convert.ToString(carinstantiate.index) + "nm", 1.06f * PlayerPrefs.GetFloat(System.Convert.ToString(carinstantiate.index) + "nm"));
                PlayerPrefs.Save();
                Stage();
            }
        }
    }

    /// <summary>
    /// Checks the saved balance, not Money.dollar; spending the exact balance is allowed, so 2000
    /// with a cost of 2000 leaves 0.
    /// </summary>
    public void Purchase(int x)
    {
        if (PlayerPrefs.GetInt("Money") - x >= 0)
        {
            PlayerPrefs.SetInt("Money", (PlayerPrefs.GetInt("Money") - x));
            PlayerPrefs.Save();
            canpurchase = true;
            money.dollar = PlayerPrefs.GetInt("Money");
            canpurchase = true;
        }
        else
        {
            canpurchase = false;
        }
    }

    

}
