using UnityEngine;

public class bulletbreak : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Destroys this object on any collision, whatever it hit.
        Destroy(gameObject);
    }
}
