/*
 * Moves a CharacterController from input each frame and publishes speed, walking, grounded and
 * falling time in public fields. On the ground it rebuilds a local move vector from the axes,
 * ramps forward speed, turns it into world space and passes the jump button to the CharacterMotor.
 * In the air it keeps the last grounded vector and only tracks falling time.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof (CharacterMotor))]
public class Move : MonoBehaviour
{
    public Move()
    {
        this.maxSpeed = 5f;
        this.jumpSpeed = 5f;
        this.gravity = 10f;
        this.moveDirection = Vector3.zero;
    }

    public virtual void Awake()
    {
    }

    public virtual void Update()
    {
        if (EndController.ifEnd)
        {
            // Disabling takes effect from the next frame, so the rest of this Update still runs
            // once.
            this.enabled = false;
        }
        CharacterMotor motor = (CharacterMotor) this.GetComponent(typeof (CharacterMotor));
        CharacterController controller = (CharacterController) this.GetComponent(typeof (CharacterController));
        this.isWalkerGrounded = controller.isGrounded;
        if (controller.isGrounded)
        {
            this.fallingTime = 0;
            this.moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // Holding forward adds 0.5 per second up to maxSpeed, so from 1 two seconds gives 2.
            // With no forward input it decays by 1 per second down to 1, and backward input snaps
            // it to 1.
            if (Input.GetAxis("Vertical") > 0)
            {
                if (this.speed < this.maxSpeed)
                {
                    this.speed += 0.5f * Time.deltaTime;
                }
            }
            else if ((this.speed > 1) && (Input.GetAxis("Vertical") == 0))
            {
                this.speed -= Time.deltaTime;
            }
            else
            {
                this.speed = 1;
            }
            if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
            {
                this.speed = 1;
            }
            this.isWalking = ((this.speed > 1) || (Input.GetAxis("Horizontal") != 0)) || (Input.GetAxis("Vertical") != 0);
            // Above 1, forward motion continues without input, so the walker coasts after release.
            if (this.speed > 1)
            {
                this.moveDirection.z = 1;
            }
            this.moveDirection.z = this.moveDirection.z*this.speed;
            this.moveDirection = this.transform.TransformDirection(this.moveDirection);
            motor.inputJump = Input.GetButton("Jump");
        }
        else
        {
            // Falling time grows while descending and shrinks while rising, so it can go below
            // zero.
            if (this.lastY > this.transform.position.y)
            {
                this.fallingTime += Time.deltaTime;
            }
            else
            {
                this.fallingTime -= Time.deltaTime;
            }
            this.lastY = this.transform.position.y;
        }
        controller.Move(this.moveDirection*Time.deltaTime);
    }

    public virtual void Main()
    {
    }

    [HideInInspector]
    public float speed;

    [HideInInspector]
    public bool isWalking;

    private float lastY;

    [HideInInspector]
    public float fallingTime;

    private float maxSpeed;

    private float jumpSpeed;

    private float gravity;

    private Vector3 moveDirection;

    [HideInInspector]
    public bool isWalkerGrounded;
}
