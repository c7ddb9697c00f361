using UnityEngine;

/// <summary>
/// Holds the body at the target angle by applying a torque from the proportional, derivative and
/// integral terms each physics step.
/// </summary>
public class Equilbrium : MonoBehaviour 
{
    float error;
    float perviousError;
    public float target;
    float proportional;
    float Derivative;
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
        Initilization();
	}
 
    void Initilization()
    {       
        integral = 0;
        perviousError = 0;
        rigidBody = transform.GetComponent<Rigidbody2D>();      
    }

    // Update is called once per frame
    void FixedUpdate () 
    {
        float currentAngle = transform.eulerAngles.z;
        // Maps eulerAngles from 0 to 360 into -180 to 180, so an angle of 350 becomes -10 and the
        // error keeps its sign.
        if (currentAngle > 180f)
            currentAngle = currentAngle - 360;
        error = target - currentAngle;

        //Proportional
        proportional = presentCoefficient * error;

        //Differential
        Derivative = pastCoefficient * (error - perviousError);
        perviousError = error;

        //integral
        sum += error;
        integral = futureCoefficient * sum;

        //Sum of all 3
        force = proportional + Derivative + integral;
        rigidBody.AddTorque(force);
    }
}
