/*
 * Rotates a Rigidbody2D toward a target z angle on every physics step with a PID controller.
 * Torque is the sum of proportional, derivative and accumulated-integral terms.
 */
using UnityEngine;

public class Equilbrium : MonoBehaviour 
{
    float error;
    float previousError;
    public float target;
    float proportional;
    float derivative;
    float integral;

    public float presentCoefficient;
    public float pastCoefficient;
    public float futureCoefficient;

    float force;
    float sum;
    Rigidbody2D rigidBody;

	// Use this for initialization
	void Start () 
    {
        Initialization();
	}
 
    void Initialization()
    {       
        integral = 0;
        previousError = 0;
        rigidBody = transform.GetComponent<Rigidbody2D>();      
    }

    // Update is called once per frame
    void FixedUpdate () 
    {
        float currentAngle = transform.eulerAngles.z;
        // Maps Unity's 0–360 angle to -180–180, so 350 becomes -10 and a target of 0 gives an
        // error of +10 instead of -350.
        if (currentAngle > 180f)
            currentAngle = currentAngle - 360;
        error = target - currentAngle;

        //Proportional
        proportional = presentCoefficient * error;

        //Differential
        derivative = pastCoefficient * (error - previousError);
        // Kept for the next step, where the derivative term uses the change in error.
        previousError = error;

        //integral
        sum += error;
        // The sum grows every physics step and is never cleared, so the integral term keeps
        // pushing until the error averages out.
        integral = futureCoefficient * sum;

        //Sum of all 3
        force = proportional + derivative + integral;
        rigidBody.AddTorque(force);
    }
}
