/*
 * Moves a player made of a body and two hinged child hands: hand motors swing the hands, and an
 * impulse jumps the body toward the ball. moveHands and stopMovingHands switch the shared motor
 * between two speeds. PlayerJump sets canJump through playerReadytoJump, and playerJump clears it.
 * Start builds the joint arrays, so messages must not arrive before it runs.
 */
using UnityEngine;

public class PlayerMovement2D : MonoBehaviour
{
    public GameObject[] children;
    public GameObject tennisBall;
    HingeJoint2D[] handsHingeJoint;
    JointMotor2D motorObj;
    Vector2 ballDirection;
    Rigidbody2D playerRigidBody;
    Rigidbody2D[] handsRigidBody;
    public float[] angleLimit;
    public bool canJump;
    public int minJump;
    public int maxJump;
    public int[] motorSpeedLimit;


    void Start()
    {
        initialization();
    }

    void initialization()
    {
        // Only the first two children are used, so children needs at least two entries.
        handsRigidBody = new Rigidbody2D[2]; 
        handsHingeJoint = new HingeJoint2D[2];
        for (int index = 0; index < handsHingeJoint.Length; index++)
        {
            handsHingeJoint[index] = children[index].GetComponent<HingeJoint2D>();
            handsRigidBody[index] = children[index].GetComponent<Rigidbody2D>();
        }
        // JointMotor2D is a struct, so changing motorObj does not affect a joint until it is
        // assigned to the joint's motor again.
        motorObj = new JointMotor2D();
        playerRigidBody = GetComponent<Rigidbody2D>();
    }


    /// <summary>
    /// motorSpeedLimit needs at least two entries: index 0 while pressing, index 1 on release, both
    /// with torque 60.
    /// </summary>
    public void motorInitilization(bool isReadytoMove)
    {
        if (isReadytoMove)
        {
            motorObj.motorSpeed = motorSpeedLimit[0];
            motorObj.maxMotorTorque = 60;
        }
        else
        {
            motorObj.motorSpeed = motorSpeedLimit[1];
            motorObj.maxMotorTorque = 60;
        }
    }

    public void playerMovement()
    {
        playerJump();
        moveHands();
    }

    public void playerJump()
    {
        // Only the x part of the direction is used, giving a sideways push between -25 and 25.
        ballDirection =(tennisBall.transform.position -transform.position).normalized;
       // The integer Random.Range excludes its maximum, so minJump 10 and maxJump 15 give a lift
       // of 10 to 14.
       playerRigidBody.AddForce(new Vector2(ballDirection.x * 25, Random.Range(minJump, maxJump)), ForceMode2D.Impulse);
        canJump = false;
    }

    public void moveHands()
    {
        // A single static flag shared by every player, so the last caller sets its value.
        GlobalScript.moveUpward = true;
        motorInitilization(true);
        playMovment();
        for (int index = 0; index < handsHingeJoint.Length; index++)
        {
            handsHingeJoint[index].useMotor = true;
            handsHingeJoint[index].motor = motorObj;
        }
    }
   

    public void stopMovingHands()
    {
        GlobalScript.moveUpward = false;
        motorInitilization(false);
        playMovment();
        for (int index = 0; index < handsHingeJoint.Length; index++)
        {
            // useMotor stays on from playMovment, so the hands are driven back at the release
            // speed rather than left free.
            handsHingeJoint[index].motor = motorObj;
        }
    }


    public void stopMovement()
    {
        for (int index = 0; index < handsHingeJoint.Length; index++)
        {
            handsHingeJoint[index].useMotor = false;
            // Freezing rotation holds the hands still; playMovment undoes it.
            handsRigidBody[index].freezeRotation = true;
        }
    }

    public void playMovment()
    {
        for (int index = 0; index < handsHingeJoint.Length; index++)
        {
            handsHingeJoint[index].useMotor = true;
            handsRigidBody[index].freezeRotation = false;
        }
    }

    public void playerReadytoJump()
    {
        canJump = true;
    }
}
