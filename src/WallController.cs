/*
 * Once EndController.ifEndStarted is true, raises this object by one unit per second until y
 * reaches 49.5.
 */
using System;
using UnityEngine;

[Serializable]
public class WallController : MonoBehaviour
{
    public WallController()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float newY;
        Vector3 position;
        if (!(this.transform.position.y >= 49.5f) && EndController.ifEndStarted)
        {
            // The check happens before the step, so y may end past 49.5: 49.4 plus a 0.2 frame
            // gives 49.6.
            newY = this.transform.position.y + Time.deltaTime;
            position = this.transform.position;
            position.y = newY;
            this.transform.position = position;
        }
    }

    public virtual void Main()
    {
    }
}
