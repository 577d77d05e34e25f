/*
 * Pushes the car's rigidbody against its velocity each physics step with quadratic air drag, using
 * the air density from the CarDynamics component on the same object.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
    public float Cx = 0.3f;
    public float Area = 1.858f;
    public float dragForce;
    private Rigidbody body;
    private CarDynamics cardynamics;
	// Use this for initialization
	void Start () {
        body = rigidbody;
        cardynamics = GetComponent<CarDynamics>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (body.velocity.sqrMagnitude <= 0.001f)
        {
            dragForce = 0f;
        }
        else
        {
            // Drag is 0.5·Cx·Area·density·v²; with the default Cx and Area, density 1.2 and 20 m/s
            // this gives about 134 N.
            dragForce = 0.5f * Cx * Area * cardynamics.airDensity * body.velocity.sqrMagnitude;
        }
        body.AddForce(-dragForce * body.velocity.normalized);
	}
}
