/*
 * Moves the locally owned player with a CharacterController. Each frame Movement checks for
 * ground, applies horizontal input scaled by the current speed, turns a pending jump into upward
 * velocity, then adds gravity and moves vertically. While the UIController menu is visible, only
 * the gravity step runs. Input arrives through ReceiveInput, OnJumpPressed and OnSprint, and
 * entering a water trigger clears vertical velocity.
 */
using UnityEngine;
using Mirror;

public class PlayerMovementController : NetworkBehaviour
{
    [SerializeField] private LayerMask groundMask;

    [Header("Movement Configuration")]
    public float walkSpeed = 5f;
    public float swimSpeed = 5f;
    public float sprintSpeed = 9f;
    public float jumpForce = 3.5f;
    public float swimingJumpForce = 1f;
    [Space(20)]
    [Tooltip("Earth gravity force")]
    [SerializeField] private float gravity = -30f;
    [Tooltip("Earth gravity force udnerwater")]
    [SerializeField] private float swimGravity = -10f;

    //Private Vars


    private Vector3 verticalVelocity = Vector3.zero;
    private float moveSpeed;
    
    private bool isGrounded;
    private bool isSwimming;
    private bool isJumping;

    private Vector2 horizontalInput;

    private CharacterController controller;
    private UIController uiController;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        uiController = FindObjectOfType<UIController>();
    }

    private void Start()
    {
        moveSpeed = walkSpeed;
    }

    private void Update()
    {
        if(hasAuthority)
        {
            Movement();
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        //Resets vertical velocity when entering the water
        if(other.tag.Equals("Water"))
        {
            Swimming(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //Leaves the swimming state when exiting the water
        if (other.tag.Equals("Water"))
        {
            Swimming(false);
        }
    }

    private void Movement()
    {
        //Fetch if _player is on the ground
        if(!uiController.isMenuVisible)
        {
            // The sphere sits 0.2 above the pivot with radius 0.3, so it reaches 0.1 below the
            // pivot and can detect ground slightly under the feet.
            isGrounded = Physics.CheckSphere(transform.position + (Vector3.up * 0.2f), 0.3f, groundMask);

            if(isGrounded)
            {
                // Zeroed while grounded so fall speed does not build up; the gravity step below
                // still adds a small downward move each frame.
                verticalVelocity = Vector3.zero;
            }
            
            //Horizontal
            Vector3 movement = ((transform.right * horizontalInput.x) + (transform.forward * horizontalInput.y)) * moveSpeed;

            controller.Move(movement * Time.deltaTime);

            //Vertical
            if(isJumping)
            {
                // This is the velocity needed to rise jumpForce units against gravity: sqrt(-2 ×
                // 3.5 × -30) = sqrt(210) ≈ 14.5 with the defaults.
                verticalVelocity.y = Mathf.Sqrt(-2.0f * jumpForce * gravity);
                // Each press is consumed once; a press that arrives while the menu is visible
                // waits until the menu closes.
                isJumping = false;
            }
        }
        
        //Set Gravity

        verticalVelocity.y += gravity * Time.deltaTime;

        controller.Move(verticalVelocity * Time.deltaTime);
    }

    public void ReceiveInput(Vector2 hInput)
    {
        horizontalInput = hInput;
    }

    public void OnJumpPressed()
    {
        isJumping = true;
    }

    public void OnSprint(bool isSprinting)
    {
        moveSpeed = isSprinting ? sprintSpeed : walkSpeed;
    }

    private void Swimming(bool swims)
    {
        if(swims)
        {
            verticalVelocity.y = 0;
        }

        isSwimming = swims;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        Gizmos.DrawWireSphere(transform.position + (Vector3.up * 0.2f), 0.3f);
    }
}
