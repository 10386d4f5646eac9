using UnityEngine;

public class EmergencyFlashLen : MonoBehaviour
{
    public LensFlare[] redLensFlare;
    public LensFlare[] blueLensFlare;
    public float fadeSpeed;
    public float darkBrightness;
    public float lightBrightness;
    public float delay;
    public float period = 5f;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {   
    }
}
