/*
 * Spawns a bullet from an offset point toward the mouse on every frame Space is held, and freezes
 * game time while Q is held.
 */
using UnityEngine;

public class gun : MonoBehaviour
{
    public GameObject bullet;
    public float offset;
    public float offsety;
    public float speed = 5;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            Vector2 mousepos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            Vector2 gunpos = new Vector2(transform.position.x + offset, transform.position.y + offsety );
            Vector2 dir = mousepos - gunpos;
            dir.Normalize();

            // Angle of the aim direction in degrees, e.g. dir (0,1) gives 90, so the bullet's
            // rotation matches its flight.
            float rotz = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            Quaternion rot = Quaternion.Euler(0, 0, rotz);
            
            GameObject bu = Instantiate(bullet, gunpos, rot);
            bu.GetComponent<Rigidbody2D>().velocity = dir * speed;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Time.timeScale stays 0 until Q is released, when it goes back to 1.
            Time.timeScale = 0;
        }

        if (Input.GetKeyUp(KeyCode.Q))
        {
            Time.timeScale = 1;
        }
    }
}
