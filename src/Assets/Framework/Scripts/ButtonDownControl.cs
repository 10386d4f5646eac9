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
            transform.localRotation = Quaternion.Euler(Vector3.MoveTowards(MyTransform.localRotation.eulerAngles, btnDownRotation, downRotationSpeed * Time.deltaTime));
        }
        else
        {
            transform.localRotation = Quaternion.Euler(Vector3.MoveTowards(MyTransform.localRotation.eulerAngles, btnNormalRotation, UpRotationSpeed * Time.deltaTime));
        }
    }

}
