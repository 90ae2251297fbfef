/*
 * Moves a side-view player through a Rigidbody and reads its surroundings each frame with
 * raycasts. Update first casts rays forward, up and down to set the wall, ceiling and ground
 * flags. It then applies horizontal input, records the offset to a carried platform, handles
 * jumps, sets animator values and checks for nearby usable items. The flags from the same frame
 * gate movement and jumping. LateUpdate carries the player with a platform touched in
 * OnCollisionEnter, and clearing isControllable stops input, jumps and item use.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    // General
    public static PlayerController Instance;

    // Globals
    [Header("Informacje:")]
    [Tooltip("Czy dotykamy ziemi?")]
    public bool isGrounded;
    [Tooltip("Czy przed nami jest ściana?")]
    public bool isWallAtFront;
    [Tooltip("Czy jest nad nami sufit (bezpośrednio)?")]
    public bool isCeiling;

    [Header("Komponenty:")]
    public Animator anim;

    bool runLastFrame = false;

    // Physics
    [System.NonSerialized]
    public CapsuleCollider col;
    Rigidbody rb;
    /// <summary>
    /// Counts jumps taken since the last ground contact and goes back to 0 whenever a ground ray
    /// hits, so with maxJumps 2 one extra jump is allowed in the air.
    /// </summary>
    int actualJumps = 0;


    // Platforms

    Transform platform;
    /// <summary>
    /// Player position relative to the platform, measured in Update and reapplied in LateUpdate.
    /// </summary>
    Vector3 platPos;
    Vector3 lastPos;

    // Settings
    [Header("Ustawienia:")]
    public bool isControllable = true;


    [Tooltip("Szybkość poruszania się gracza.")]
    public float moveSpeed = 3f;
    [Tooltip("Siła skoku gracza.")]
    public float jumpForce = 5f;
    [Tooltip("Ilosć skoków.")]
    public int maxJumps = 2;
    [Tooltip("Zasięg używania przedmiotów interaktywnych.")]
    public float specialUseRadius = 2f;
    [Tooltip("Czy patrzymy w prawo?")]
    public bool isLookingRight = true;

    int wallRays = 5;
    int ceilingRays = 3;
    int groundRays = 3;

    void Start()
    {
        // Set Up Singleton
        if (Instance == null)
        {
            Instance = this;
        }

        rb = GetComponent<Rigidbody>();
        col = GetComponent<CapsuleCollider>();
    }

    void Update()
    {

        // Finding Colliders are adjecent / Wykrywanie pobliskich Collidery
        // Ściany
        float rayGap;
        // The loop starts at i = 1, so with 5 wall rays four rays are cast, at height/4, height/2,
        // 3·height/4 and full height above the transform position. Each reaches radius + 0.05 in
        // the facing direction.
        rayGap = col.height / (wallRays - 1);
        isWallAtFront = false;
        for (int i = 1; i < wallRays; i++)
        {
            Ray ray = new Ray(new Vector3(transform.position.x, transform.position.y + i * rayGap, transform.position.z), Vector3.right * (isLookingRight ? 1 : -1));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, col.radius + 0.05f, GameManager.Instance.wallMask))
            {
                // Triggers on the wall mask are skipped so they never block movement.
                if (!hit.collider.isTrigger)
                {
                    isWallAtFront = true;
                    break;
                }
            }
        }

        // Sufit
        rayGap = col.radius / (ceilingRays - 1);
        // The rays start at x - radius and step by radius/2. Five of them cover x - radius to x +
        // radius and are cast upward from the transform y plus half the height.
        isCeiling = false;
        for (int i = 0; i < wallRays; i++)
        {
            Ray ray = new Ray(new Vector3(transform.position.x - col.radius + i * rayGap, transform.position.y + col.height / 2, transform.position.z), Vector3.up);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, col.height / 2 + 0.1f, GameManager.Instance.wallMask))
            {
                if (!hit.collider.isTrigger)
                {
                    isCeiling = true;
                    break;
                }
            }
        }

        // Ziemia

        rayGap = col.radius / (groundRays - 1);
        // Ground rays use the same spread, cast downward from half the height with length height/2
        // + 0.1, so they find ground up to 0.1 below the transform position.
        isGrounded = false;
        for (int i = 0; i < wallRays; i++)
        {
            Ray ray = new Ray(new Vector3(transform.position.x - col.radius + i * rayGap, transform.position.y + col.height / 2, transform.position.z), -Vector3.up);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, col.height / 2 + 0.1f, GameManager.Instance.groundMask))
            {
                if (!hit.collider.isTrigger)
                {
                    isGrounded = true;
                    actualJumps = 0;
                    break;
                }
            }
        }

        // Controlling the Player
        float move;
        // GetAxis gives a smoothed value from -1 to 1, and Move scales it by moveSpeed.
        move = Input.GetAxis("Horizontal");
        Move(move);

        //Platform
        platPos = Vector3.zero;
        // The offset is taken after Move sets velocity and is reapplied in LateUpdate. If the
        // platform moves between the two, the player shifts by the same amount.
        if (platform != null)
        {
            platPos = transform.position - platform.position;

        }

        //Skok
        if (Input.GetButtonDown("Jump"))
        {
            Jump(jumpForce);
        }

        // Animation
        if (isControllable) {
            // RunSpeed is either 0 or the full moveSpeed and is not scaled by input strength.
            if (move == 0)
            {
                runLastFrame = false;
                anim.SetFloat("RunSpeed", 0);
            }
            else {
                runLastFrame = true;
                anim.SetFloat("RunSpeed", moveSpeed);
            }

            anim.SetBool("IsGrounded", isGrounded);
        }
        else
        {
            anim.SetFloat("RunSpeed", 0);
        }

        //Use Object
        CheckForSpecialUse();
    }

    void LateUpdate() 
    {
        if (platform != null)
        {
            transform.position = platform.position + platPos;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "LevelEndPoint")
        {
            LevelInGameManager.Instance.CompleteLevel();
        }
        if (other.transform.tag == "DeathTrigger")
        {
            Death();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Platform") 
        {
            // Only the latest Platform-tagged collision is kept, and a new one replaces the
            // previous platform.
            platform = collision.collider.transform;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Leaving any collider other than the stored platform leaves it set.
        if (collision.collider.transform == platform)
        {
            platform = null;
        }
    }

    void CheckForSpecialUse()
    {
        if (!isControllable)
            return;

        // Create a sphere around the position
        Collider[] hits = Physics.OverlapSphere(transform.position, specialUseRadius, GameManager.Instance.interactiveItemsMask);

        // Every usable item in range is used when E goes down that frame, so overlapping items all
        // fire together.
        foreach (Collider hit in hits) 
        {
            InteractiveItem hitComponent;
            hitComponent = hit.GetComponent<InteractiveItem>();

            // Sprawdź dostępność użycia
            if (hitComponent != null)
            {
                if (hitComponent.canBeUsedByPlayer)
                {
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        hitComponent.UseItem(null, true);
                    }
                }
            }
        }
    }

    void Death()
    {
        // Clearing isControllable makes the body run once per death, so ResetLevel(3f) is
        // requested only once. Move, Jump and item use stop from then on.
        if (!isControllable)
            return;

        isControllable = false;
        LevelInGameManager.Instance.ResetLevel(3f);
    }

    void Move(float input) 
    {
        if (!isControllable)
            return;

        // Czy przed nami jest ściana?
        if (isWallAtFront)
        {
            // Input toward a wall in the facing direction is dropped and velocity stays as it was.
            // Input away from the wall still turns and moves the player.
            if (input > 0 && isLookingRight)
                return;
            if (input < 0 && !isLookingRight)
                return;
        }

        //Obrót
        if (input < 0)
        {
            // Yaw 270 faces the model left and 90 faces it right. Zero input keeps the last
            // facing.
            anim.transform.rotation = Quaternion.Euler(0, 270, 0);
            isLookingRight = false;
        }
        else if (input > 0)
        {
            anim.transform.rotation = Quaternion.Euler(0, 90, 0);
            isLookingRight = true;
        }

        //Move
        rb.velocity = new Vector3(input * moveSpeed, rb.velocity.y, rb.velocity.z);
        anim.SetFloat("VelocityY", rb.velocity.y);
    }

    void Jump(float force) 
    {
        if (!isControllable)
            return;

        if (isCeiling)
            return;

        if (actualJumps >= maxJumps)
            return;

        // An upward velocity above force is kept, so a jump never slows rising. For example, force
        // 5 with velocity.y 7 gives 7, and falling at -3 gives 5.
        if (force < rb.velocity.y)
        {
            force = rb.velocity.y;
        }

        rb.velocity = new Vector3(rb.velocity.x, force, rb.velocity.z);

        actualJumps += 1;
        anim.SetTrigger("Jump");
    }

}
