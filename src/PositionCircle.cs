/// <summary>
/// Each frame, keeps the player inside a looping stretch while x is below 200. There, x wraps
/// within -100 to 100, and z jumps back 200 units until positionCounter shows enough forward wraps.
/// The same pass starts the ending near (0, 1300), holds z between -350 and 1350, and raises jump
/// height past x 500. Two small trigger boxes teleport the player between the loop and a far area.
/// Each teleport resets Archive's saveTimer2 and calls the mist's Turn.
/// </summary>
public class PositionCircle : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject myMistController;
    private float goTimer;
    private float backTimer;
    private int positionCounter;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (!(transform.position.x >= 200))
        {
            if (!(transform.position.x <= 100))
            {
                float newX = transform.position.x - 200;
                // transform.position returns a Vector3 copy, so one component is changed on the
                // copy, which is then assigned back; every move below uses this pattern.
                UnityEngine.Vector3 positionX = transform.position;
                positionX.x = newX;
                transform.position = positionX;
            }


            if (!(transform.position.x >= -100))
            {
                float newX = transform.position.x + 200;
                UnityEngine.Vector3 positionX = transform.position;
                positionX.x = newX;
                transform.position = positionX;
            }


            // positionCounter runs from 0 to 4. Starting at 0, crossing z 100 twice sends the
            // player back 200 each time and raises it to 2. The player can then walk on to z 1100,
            // where two more crossings raise it to 4. Only after that can z pass 1100.
            if (!(transform.position.z <= 1100) && positionCounter < 4)
            {
                float newZ = transform.position.z - 200;
                UnityEngine.Vector3 positionZ = transform.position;
                positionZ.z = newZ;
                transform.position = positionZ;
                positionCounter++;
            }


            // Walking back below z 900 with the counter above 2, or below -100 with it above 0,
            // undoes one forward wrap.
            if (!(transform.position.z >= 900) && positionCounter > 2)
            {
                float newZ = transform.position.z + 200;
                UnityEngine.Vector3 positionZ = transform.position;
                positionZ.z = newZ;
                transform.position = positionZ;
                positionCounter--;
            }


            if (!(transform.position.z <= 100) && positionCounter < 2)
            {
                float newZ = transform.position.z - 200;
                UnityEngine.Vector3 positionZ = transform.position;
                positionZ.z = newZ;
                transform.position = positionZ;
                positionCounter++;
            }


            if (!(transform.position.z >= -100) && positionCounter > 0)
            {
                float newZ = transform.position.z + 200;
                UnityEngine.Vector3 positionZ = transform.position;
                positionZ.z = newZ;
                transform.position = positionZ;
                positionCounter--;
            }
        }


        // This zone lies beyond z 1100, so the end flag can be set only after positionCounter
        // reaches 4.
        if (!(UnityEngine.Mathf.Abs(transform.position.x) >= 25))
            if (!(UnityEngine.Mathf.Abs(transform.position.z - 1300) >= 25))
            EndController.ifEndStarted = true;


        // These nudges move 1 unit per frame, not scaled by time, so the player is pushed back
        // gradually rather than snapped.
        if (!(transform.position.z >= -350))
        {
            float newZ = transform.position.z + 1;
            UnityEngine.Vector3 positionZ = transform.position;
            positionZ.z = newZ;
            transform.position = positionZ;
        }


        if (!(transform.position.z <= 1350))
        {
            float newZ = transform.position.z - 1;
            UnityEngine.Vector3 positionZ = transform.position;
            positionZ.z = newZ;
            transform.position = positionZ;
        }


        // The teleport destination at x 612 falls past this threshold, so jumps there reach 100
        // instead of 0.75.
        if (!(transform.position.x <= 500))
        {
            ((CharacterMotor)(GetComponent(typeof(CharacterMotor)))).jumping.baseHeight = 100;
            ((CharacterMotor)(GetComponent(typeof(CharacterMotor)))).jumping.extraHeight = 100;
        }
        else
        {
            ((CharacterMotor)(GetComponent(typeof(CharacterMotor)))).jumping.baseHeight = 0.75f;
            ((CharacterMotor)(GetComponent(typeof(CharacterMotor)))).jumping.extraHeight = 0.75f;
        }


        // This box leads to (62.5, 100, 481), which is inside the second box's x and z range but
        // above its y 10 limit, so the player must drop below y 10 before being sent back.
        if (!(transform.position.x <= 611))
            if (!(transform.position.x >= 613))
            if (!(transform.position.y >= 60))
            if (!(transform.position.z <= 595))
            if (!(transform.position.z >= 596))
        {
            backTimer += UnityEngine.Time.deltaTime;
            ((Archive)(GetComponent(typeof(Archive)))).saveTimer2 = 150;
            float newX = 62.5f;
            UnityEngine.Vector3 positionX = transform.position;
            positionX.x = newX;
            transform.position = positionX;
            int newY = 10 * 10;
            UnityEngine.Vector3 positionY = transform.position;
            positionY.y = newY;
            transform.position = positionY;
            int newZ = 962 / 2;
            UnityEngine.Vector3 positionZ = transform.position;
            positionZ.z = newZ;
            transform.position = positionZ;
            ((MistController)(myMistController.GetComponent(typeof(MistController)))).Turn();
        }


        // The destination (612, 150, 595.5) is likewise above the first box's y 60 limit, so
        // neither box fires again on arrival.
        if (!(transform.position.x <= 62))
            if (!(transform.position.x >= 63))
            if (!(transform.position.y >= 10))
            if (!(transform.position.z <= 480))
            if (!(transform.position.z >= 482))
        {
            goTimer += UnityEngine.Time.deltaTime;
            ((Archive)(GetComponent(typeof(Archive)))).saveTimer2 = 150;
            int newX = 612;
            UnityEngine.Vector3 positionX = transform.position;
            positionX.x = newX;
            transform.position = positionX;
            int newY = 15 * 10;
            UnityEngine.Vector3 positionY = transform.position;
            positionY.y = newY;
            transform.position = positionY;
            float newZ = 595.5f;
            UnityEngine.Vector3 positionZ = transform.position;
            positionZ.z = newZ;
            transform.position = positionZ;
            ((MistController)(myMistController.GetComponent(typeof(MistController)))).Turn();
        }
    }
}
