/*
 * Swaps the scene's global fog to an underwater look while this object is inside a trigger tagged
 * Water. The fog settings in effect at Start are saved and restored on exit. Update reapplies
 * whichever settings apply on every frame.
 */
using UnityEngine;

public class WaterCamera : MonoBehaviour
{
    public Color underwaterColor;

    [Range(0.0f, 1.0f)]
    public float underWaterFogDensity; // Adjust this value to control the underwater fog density

    //References
    private bool isUnderwater;
    private float normalFogDensity;
    private Color normalColor;
          
    void Start()
    {
        normalColor = RenderSettings.fogColor;
        normalFogDensity = RenderSettings.fogDensity;

        // This replaces any color assigned in the Inspector.
        underwaterColor = new Color(0.22f, 0.65f, 0.77f, 0.5f);
    }

    void Update()
    {
        if (isUnderwater)
        {
            SetUnderwater();
        }
        if (!isUnderwater)
        {
            SetNormal();
        }
              
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Water"))
        {
            isUnderwater = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Water"))
        {
            isUnderwater = false;
        }
    }

    private void SetNormal()
    {
        RenderSettings.fogColor = normalColor;
        RenderSettings.fogDensity = normalFogDensity;
    }

    private void SetUnderwater()
    {
        RenderSettings.fogColor = underwaterColor;
        RenderSettings.fogDensity = underWaterFogDensity;
    }

}
