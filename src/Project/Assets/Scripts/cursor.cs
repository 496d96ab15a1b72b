using UnityEngine;

public class cursor : MonoBehaviour
{

    public Vector2 pos;
    public Transform cursorr;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
         // These are raw screen pixel coordinates, not world space. The z value is dropped.
         pos = new Vector2(mousePos.x, mousePos.y );
    }
}
