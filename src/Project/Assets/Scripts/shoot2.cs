/*
 * Fires bullets toward the mouse while Space is held, at most once per fireRate seconds, and logs
 * each shot.
 */
using UnityEngine;

public class shoot2 : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bulletPrefab;
    public float fireRate = 0.5f;
    private float nextFire = 1.5f;


    public float bulletForce;
    public float speed;
    public GameObject bullet;
    public GameObject projectile;


    public float delay = 2f;

    private void Update()
    {
        // Local function declared inside Update. It writes the projectile field, so the Destroy
        // call below applies to the latest bullet.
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

        if (Input.GetKey(KeyCode.Space) && Time.time > nextFire)
        {
            // The next shot is allowed fireRate seconds later, and nextFire starting at 1.5 blocks
            // shots for the first 1.5 seconds.
            nextFire = Time.time + fireRate;
            {
                Shoot();
                Debug.Log("shot");
            }
        }

        Destroy(projectile, delay);
    }
}
