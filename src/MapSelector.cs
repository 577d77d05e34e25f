/*
 * Map picker: shows the current map's picture, name and saved highscore, and steps through maps
 * with the next and previous arrows. A map becomes available when the saved highscore of the map
 * before it reaches that map's to_unlock_next. Update switches the start-race button and the
 * unlock hint according to availability. StartRace saves the chosen scene under "level" and loads
 * the loading scene.
 */
using UnityEngine;

public class MapSelector : MonoBehaviour {

    /// <summary>
    /// available may be set in the inspector and is set to true by NextMap, but it is not saved, so
    /// unlocks are recomputed as the player steps forward.
    /// </summary>
    [System.Serializable]
    public class Maps
    {
        public string map_name;
        public string scene_name;
        public bool available;
        /// <summary>
        /// The score needed on this map before the next one unlocks.
        /// </summary>
        public int to_unlock_next;
        public int highscore;
        public Texture2D picture_of_map;

    }

    public Maps[] maps;
    public int index;
    public menu Menu;
    public Material mapmaterial;
    public TextMesh mapname;
    public TextMesh highscore;
    public GameObject tounlock;
    

    void Start()
    {
        Menu = FindObjectOfType(typeof(menu)) as menu;
        // The selector always opens on the first map, so the previous arrow starts hidden.
        Menu.previousmap.enabled = false;
        index = 0;
        mapmaterial.mainTexture = maps[index].picture_of_map;
        mapname.text = maps[index].map_name;
        highscore.text = System.Convert.ToString(PlayerPrefs.GetInt(maps[index].scene_name + "highscore"));

    }

    void Update()
    {        
      // Checked only while the map selector bar is showing.
      if (Menu.mapselectorbar.activeSelf)
      { 
            if (maps[index].available == true)
            { 
                Menu.startracetexture.enabled = true;
                tounlock.SetActive(false);
            }
            else
            {
                Menu.startracetexture.enabled = false;
                // The hint uses the previous map's threshold, so the first map must be available
                // or this would read maps[-1].
                tounlock.GetComponent<TextMesh>().text = "Beat " + System.Convert.ToString(maps[index - 1].to_unlock_next) + " to unlock!";
                tounlock.SetActive(true);
            }
       }
    }

    public void ToMap()
    {
        Menu.camera_.animation.Play("tomap");
        
    }

    public void FromMap()
    {
        Menu.camera_.animation.Play("frommap");
    }
    public void NextMap()
    {
        Menu.previousmap.enabled = true;
        // On the last map the only effect is hiding the next arrow.
        if (index == maps.Length - 1)
        {
            
            Menu.nextmap.enabled = false;
        }
        else
        {
            // The unlock test looks at the map being left: a saved highscore of 1200 on map 0 with
            // to_unlock_next 1000 marks map 1 available just before moving to it.
            if (PlayerPrefs.GetInt(maps[index].scene_name + "highscore") >= maps[index].to_unlock_next && index <= maps.Length-1)
            {
                maps[index + 1].available = true;
            }
            index ++;

            mapmaterial.mainTexture = maps[index].picture_of_map;
            mapname.text = maps[index].map_name;
            highscore.text = System.Convert.ToString(PlayerPrefs.GetInt(maps[index].scene_name + "highscore"));


        }
        
        // The arrow is hidden again after arriving at the last map.
        if (index == maps.Length - 1)
        {
            Menu.nextmap.enabled = false;
        }

    }

    public void PreviousMap()
    {
        // Stepping back never relocks a map.
        Menu.nextmap.enabled = true;
        if (index == 0)
        {
                Menu.previousmap.enabled = false;
        }
        else
        {
            
                index--;
                mapmaterial.mainTexture = maps[index].picture_of_map;
                mapname.text = maps[index].map_name;
                highscore.text = System.Convert.ToString(PlayerPrefs.GetInt(maps[index].scene_name + "highscore"));
                

            
            
        } if (index == 0)
        {
            Menu.previousmap.enabled = false;
        }
        
    }

    public void StartRace()
    {
        // The scene name is saved under "level", the same key RoundOver writes, before the loading
        // scene is opened.
        PlayerPrefs.SetString("level", maps[index].scene_name);
        PlayerPrefs.Save();
        Application.LoadLevel("loadscreen");
    }


    
}
