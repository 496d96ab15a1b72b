using UnityEngine;

/// <summary>
/// Scripts that can be attached to any 2D game object.
/// Features left, right, jump, gravity, and camera control.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CapsuleCollider2D))]
public class move : MonoBehaviour
{
    public Camera mainCamera;

    public float maxSpeed = 3.4f;

    public float jumpHeight = 6.5f;

    public float gravityScale = 1.5f;

    private bool facingRight = true; // For determining which way the player is currently facing

    private float moveDirection;

    private bool isGrounded;

    private LayerMask layerMask = -261; // Everything except the Ignore Raycast and Player layers

    private Vector3 cameraPos;

    // Cached components:
    private Rigidbody2D r2d;

    private Collider2D mainCollider;

    private Transform t;

    void Start()
    {
        t = transform;
        r2d = GetComponent<Rigidbody2D>();
        mainCollider = GetComponent<Collider2D>();
        r2d.freezeRotation = true;
        r2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        r2d.gravityScale = gravityScale;
        // A negative x scale means the object starts facing left.
        facingRight = t.localScale.x > 0;
        gameObject.layer = 8; // The Player layer, used to determine which objects the Player will be able to collide with.
        if (mainCamera)
        {
            cameraPos = mainCamera.transform.position;
        }
    }

    void Update()
    {
        // Direction can change only when grounded or already moving right faster than 0.01.
        if ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) && (isGrounded || r2d.velocity.x > 0.01f))
        {
            // When both keys are held, A wins.
            moveDirection = Input.GetKey(KeyCode.A) ? -1 : 1;
        }
        else
        {
            // While airborne and moving, the last direction is kept, so momentum carries through.
            if (isGrounded || r2d.velocity.magnitude < 0.01f)
            {
                moveDirection = 0;
            }
        }

        // Player Jump
        // Press W to jump
        if (Input.GetKeyDown(KeyCode.W) && isGrounded)
        {
            r2d.velocity = new Vector2(r2d.velocity.x, jumpHeight);
        }

        // Camera follow
        if (mainCamera)
        {
            // The camera keeps its starting z so it stays at the same depth.
            mainCamera.transform.position = new Vector3(t.position.x, t.position.y, cameraPos.z);
        }
    }

    void FixedUpdate()
    {
        // Layermask, for determining if we are grounded:
        Bounds bounds = mainCollider.bounds;
        // The probe centre sits 0.1 above the collider's bottom middle, and the 0.23 radius
        // reaches below the feet.
        Vector3 position = bounds.min + new Vector3(bounds.size.x * .5f, .1f, 0);
        isGrounded = Physics2D.OverlapCircle(position, 0.23f, layerMask);

        // Move the player's character left or right depending on input
        r2d.velocity = new Vector2(moveDirection * maxSpeed, r2d.velocity.y);

        Debug.DrawLine(position, new Vector3(position.x, position.y - 0.23f, position.z), isGrounded ? Color.green : Color.red);
    }
}
