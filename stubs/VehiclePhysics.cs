// Stand-in for the vehicle-physics package that the cars are built on. The real physics computes
// these values every frame from the wheels and the road; here the host sets them.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
    public float airDensity = 1.2f;
}

public class CarController : MonoBehaviour
{
    public float veloKmh;
}

public class MobileCarController : CarController { }

/// <summary>The car's sound and drift-score source: the slip score, the overall score and whether the car is colliding.</summary>
public class SoundController : MonoBehaviour
{
    public float score;
    public float overallscore;
    public bool collision;
    public CarController carController;

    void Awake()
    {
        carController = GetComponent<CarController>();
    }
}
