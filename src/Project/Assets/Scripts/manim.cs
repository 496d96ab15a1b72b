using UnityEngine;

public class manim : MonoBehaviour
{

    public Animation anim;
    public KeyCode RightKey;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
          anim.Play("move");
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            // Releasing either A or D stops the clip, even if the other key is still held.
            anim.Stop("move");
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            anim.Play("move");
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            anim.Stop("move");
        }

    }
}
