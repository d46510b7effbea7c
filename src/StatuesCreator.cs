/*
 * Builds a growing pile of bricks. About every half second it spawns theBrick at a random offset
 * around its own position. That position follows the highest settled brick upward, so the spread
 * widens as the pile rises. It relocates every 900 seconds and removes itself once the ending
 * starts.
 */
using System;

public class StatuesCreator : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject theBrick;
    private int number;
    private int maxNumber;

    private float timer;
    private float changeTimer;
    private float theDegree;

    public StatuesCreator()
    {
        maxNumber = 10000;
        // Starting at 900 makes the first relocation happen on the second frame, once deltaTime
        // has pushed the timer past 900.
        changeTimer = 900;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (!(changeTimer <= 900))
        {
            // Integer Random.Range: x from -10 to 9, z from 1290 to 1309.
            transform.position = new UnityEngine.Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(960 + 330, 960 + 350));
            changeTimer = 0;
        }


        changeTimer += UnityEngine.Time.deltaTime;

        timer += UnityEngine.Time.deltaTime;
        float newY = EndController.highestBrick + 0.5f;
        UnityEngine.Vector3 positionY = transform.position;
        positionY.y = newY;
        transform.position = positionY;
        // Example: a highest brick at 30 puts the spawner at 30.5 and spreads bricks up to 10.17
        // either way on x and z.
        theDegree = transform.position.y / 3;


        // At most one brick is made per frame, and spawning stops after maxNumber bricks.
        if (number < maxNumber && !(timer <= 0.5f))
        {
            UnityEngine.Object.Instantiate(theBrick, transform.position + new UnityEngine.Vector3(UnityEngine.Random.Range(-theDegree, theDegree), 0, UnityEngine.Random.Range(-theDegree, theDegree)), new UnityEngine.Quaternion(UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f), 1));
            timer = 0;
            number += 1;
        }


        if (EndController.ifEndStarted)
            UnityEngine.Object.Destroy(gameObject);
    }
}
