/*
 * Fires rate-limited bullets toward the mouse while Space is held, and plays this object's
 * ParticleSystem as a flash during the hold. Shoot spawns a bullet and stores it in projectile.
 * Update schedules that bullet for destruction after delay seconds, and a collision with an
 * enemy-tagged object destroys it at once.
 */
using UnityEngine;

public class shoot : MonoBehaviour
{
    public ParticleSystem ParticleSystem;

    //Activating the particle flash when something specific happens

    protected bool letPlay = true;
    public Transform firePoint;
    public GameObject bulletPrefab;
    public float fireRate = 0.5f;
    /// <summary>
    /// The first shot can happen only after 1.5 seconds of game time, and later ones at most every
    /// fireRate seconds, e.g. two per second at 0.5.
    /// </summary>
    private float nextFire = 1.5f;

    public float bulletForce;
    public float speed;
    public GameObject bullet;
    public GameObject projectile;
    public float delay = 2f;
    // Start is called before the first frame update

    void Start()
    {

        // Flips letPlay to false, so the flash stays off until Space goes down.
        letPlay = !letPlay;

    }

    void Update()
    {

        if (Input.GetKey(KeyCode.Space) && Time.time > nextFire)
        {
            nextFire = Time.time + fireRate;
            {
                Shoot();
            }
        }
        Destroy(projectile, delay);


        // Release sets letPlay false and the press below sets it true, so the particles play only
        // while Space is held.
        if (Input.GetKeyUp(KeyCode.Space))
        {

            letPlay = !letPlay;

        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            letPlay = !letPlay;
        }


        if (letPlay)
        {
            if (!gameObject.GetComponent<ParticleSystem>().isPlaying)
            {

                gameObject.GetComponent<ParticleSystem>().Play();
            }

        }
        else
        {

            if (gameObject.GetComponent<ParticleSystem>().isPlaying)
            {
                gameObject.GetComponent<ParticleSystem>().Stop();

            }

        }
    }



    void Shoot()
    {
        Vector2 mousepos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        Vector2 gunpos = new Vector2(transform.position.x, transform.position.y);
        Vector2 dir = mousepos - gunpos;
        dir.Normalize();

        float rotz = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Quaternion rot = Quaternion.Euler(0, 0, rotz);

        projectile = Instantiate(bullet, gunpos, rot);
        projectile.GetComponent<Rigidbody2D>().velocity = dir * speed;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "enemy")
        {
            Debug.Log("destroy");
            Destroy(projectile);

        }
        Debug.Log("e");
    }
}
