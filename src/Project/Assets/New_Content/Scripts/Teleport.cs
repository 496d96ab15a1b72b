/*
 * Moves the assigned player Transform to a fixed point when a Player-tagged collider touches this
 * object, and logs every collision.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{

    public Vector2 thePositionToMoveTo;
    public Transform player;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            player.position = thePositionToMoveTo;
        }

        Debug.Log("collision");
    }

 
}
