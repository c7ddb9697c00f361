using UnityEngine;

/// <summary>
/// Trigger over the left half of the court in "One Player": while the ball is on this side, the
/// computer's pair plays.
/// </summary>
public class LeftSideDetection : MonoBehaviour
{
    public GameObject Listener;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Ball")
        {
            GlobalScript.isBallOnLeftSide = true;
            Listener.SendMessage("leftPlayersMovementAI");
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Ball")
            GlobalScript.isBallOnLeftSide = false;
    }
}
