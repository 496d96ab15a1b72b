using UnityEngine;

public class destroy : MonoBehaviour
{
    public GameObject bullet;
    // Start is called before the first frame update
    void Start()
    {
        // Removes bullet 1.5 seconds after this component starts.
        Destroy(bullet, 1.5f);
    }

}
