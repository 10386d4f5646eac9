/*
 * Each frame, turns this object's local rotation toward btnDownRotation while buttonDownFlag is
 * set, or toward btnNormalRotation otherwise.
 */
using UnityEngine;

public class ButtonDownControl :PropertyAccessor
{
    public bool buttonDownFlag;
    public float downRotationSpeed = 8;
    public float UpRotationSpeed = 8;

    public Vector3 btnDownRotation;
    public Vector3 btnNormalRotation;

    void Start()
    {

    }

    void Update()
    {
        Fresh();
    }

    private void Fresh()
    {
        if (buttonDownFlag)
        {
            // RotateTowards caps each step, so a speed of 8 turns at most 8 degrees per second.
            transform.localRotation = Quaternion.RotateTowards(MyTransform.localRotation, Quaternion.Euler(btnDownRotation), downRotationSpeed * Time.deltaTime);
        }
        else
        {
            transform.localRotation = Quaternion.RotateTowards(MyTransform.localRotation, Quaternion.Euler(btnNormalRotation), UpRotationSpeed * Time.deltaTime);
        }
    }

}
