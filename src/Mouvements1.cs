/*
 * First-person movement with a CharacterController. The horizontal axes move the player along its
 * own right and forward directions, and a separate vertical velocity handles gravity and jumping.
 * When canMove is false, walking stops but gravity keeps acting.
 */
using UnityEngine;

public class Mouvements1 : MonoBehaviour
{
    public CharacterController controller;
    public float speed = 12f;
    public float gravity = -9.81f;
    public float jumpH = 3f;
    public float playerHeight = 1f;

    public bool canMove = true;

    Vector3 velocity;
    
    [SerializeField] private Animator Anim;
    
    public float damage = 10f;
    public float range = 5f;
    public Camera cam;

    
    void Start(){
    }

    void Update()
    {
        
            

            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            if (controller.isGrounded && velocity.y < 0)
            {
                // A small negative value keeps the controller pressed to the ground so that
                // isGrounded stays true, instead of letting downward speed build up while
                // grounded.
                velocity.y = -2f;
            }

            Vector3 move = canMove ? transform.right * x + transform.forward * z : Vector3.zero;

            controller.Move(move * speed * Time.deltaTime);

            if (Input.GetButtonDown("Jump") && controller.isGrounded)
            {
                // This uses v = √(2·g·h). With jumpH 3 and gravity -9.81, v = √58.86 ≈ 7.67.
                velocity.y = Mathf.Sqrt(jumpH * -2f * gravity);
            }

            // velocity.y gains gravity·dt each frame and the position gains velocity·dt, which
            // gives constant acceleration.
            velocity.y += gravity * Time.deltaTime;

            controller.Move(velocity * Time.deltaTime);
        
    }
}
