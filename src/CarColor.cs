using UnityEngine;

/// <summary>
/// Paints the current car's body and rims with the colours saved for it, picked from the palette.
/// </summary>
public class CarColor : MonoBehaviour {

    public Color[] colors;
    public int index;
    private CarInstantiate carinstantiate;

    public void Indexing()
    {
        carinstantiate = FindObjectOfType(typeof(CarInstantiate)) as CarInstantiate;
        index = carinstantiate.index;
    }

    public void ColorIndexAdd()
    {
        CarInstantiate.Cars car = carinstantiate.carprefab[index];
        car.material_.color = colors[car.colorindex];
        car.material_rim.color = colors[car.colorindex_rim];
    }
}
