using UnityEngine;

public class enemyAI : MonoBehaviour
{
    public float MoveSpeed = 4;
    public float MaxDist = 10;
    public float MinDist = 5;
    public Transform Player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Player);
        // Moves forward only while at least MinDist from Player, so it stops at that range.
        if (Vector3.Distance(transform.position,Player.position)>=MinDist)
        {
            transform.position += transform.forward * MoveSpeed * Time.deltaTime;
        }

    }
    
}
