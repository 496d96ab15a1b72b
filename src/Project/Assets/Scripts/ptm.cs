/*
 * Turns this object about z each frame to face the mouse, comparing both positions in screen
 * space.
 */
using UnityEngine;

public class ptm : MonoBehaviour
{
    void Update()
    {
         Vector3 objectPos = Input.mousePosition;
        objectPos.z = 0;
        Vector3 toScreen = Camera.main.WorldToScreenPoint(transform.position);
        objectPos.x = objectPos.x - toScreen.x;
        objectPos.y = objectPos.y - toScreen.y;

        // A mouse directly to the right gives 0 degrees, and directly above gives 90.
        float angle = Mathf.Atan2(objectPos.y, objectPos.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

   

  
}
