/*
 * Tells any object tagged "players" that touches this collider that it may jump again.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag =="players")
        {
            coll.gameObject.SendMessage("playerReadytoJump");
        }
    }
}
