// Stand-in for the engine's stock character script: gravity while off the ground, and a jump of
// about baseHeight + extraHeight when inputJump is set on the ground, through the CharacterController.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public class CharacterMotorJumping
    {
        public float baseHeight, extraHeight;
    }

    const float gravity = 10;
    public bool inputJump;
    public CharacterMotorJumping jumping = new CharacterMotorJumping();
    float verticalSpeed;

    public virtual void Update()
    {
        var controller = GetComponent<CharacterController>();
        if (controller.isGrounded)
            verticalSpeed = inputJump ? System.MathF.Sqrt(2 * gravity * (jumping.baseHeight + jumping.extraHeight)) : 0;
        verticalSpeed -= gravity * Time.deltaTime;
        controller.Move(new Vector3(0, verticalSpeed * Time.deltaTime, 0));
    }
}
