/*
 * Drives a boss that spawns a knife copy as a child of joe each time E is pressed, then moves that
 * copy toward target every frame after the first press. Health sits in boss1HP, and FinalAttack is
 * called on every frame while it is 20 or lower.
 */
using UnityEngine;

public class boss1 : MonoBehaviour
{
    public float boss1HP = 80.0f;
    public GameObject knife;
    public Rigidbody2D knife0;
    public Transform target;
    public float speed = 7.0f;
    public float minDistance = 0.09f;
    public Rigidbody2D projectile;
    public Vector2 jhonathan;
    public Transform joe;
    /// <summary>
    /// Set on the first E press and never cleared here, so homing keeps applying to whichever knife
    /// was spawned last.
    /// </summary>
    public bool first;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (boss1HP <= 20)
        {
           FinalAttack();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            projectile = Instantiate(knife0, joe);
            first = true;
            Debug.Log("A1");
        }

        if (first == true)
        {
            // Unit vector from the knife toward target, so speed alone sets how far each step
            // goes.
            Vector3 dire = (target.transform.position - projectile.transform.position).normalized;
            projectile.MovePosition(projectile.transform.position + dire * speed * Time.fixedDeltaTime);
        }


    }

    void BossBattle()
    {

      FirstAttack();

        
    }

    void FirstAttack()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            projectile = Instantiate(knife0, joe);
            Vector3 dire = (target.transform.position - knife0.transform.position).normalized;
            knife0.MovePosition(joe.transform.position + dire * speed * Time.fixedDeltaTime);

        }
    }

    void KnifeAura() 
    { 
    
    }

    void TPThrow()
    {

    }

    void KnifeDrop()
    {
           
    }


    void FinalAttack()
    {
       
    }
}
