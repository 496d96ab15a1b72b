/*
 * Counts bullet hits on an enemy and destroys the enemy object once eHP drops below one.
 */
using UnityEngine;

public class enemyHP : MonoBehaviour
{
    public float eHP = 3;
    public float invf;
    private float nextHit;
    public GameObject enemy;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Bullet" && Time.time > nextHit)
        {
            // Starts a cooldown of invf seconds, e.g. a hit at 2.0 with invf 0.5 ignores bullets
            // until after 2.5.
            nextHit = Time.time + invf;
            eHP--;
            Debug.Log("hit");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (eHP < 1)
        {
            Debug.Log("enemy destroyed");
            Destroy(enemy);
        }
    }
}
