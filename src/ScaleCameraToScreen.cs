/*
 * Extends Vuforia's background plane and exposes its local x-to-z scale ratio through the instance
 * set in Awake.
 */
using UnityEngine;
using Vuforia;

public class ScaleCameraToScreen : BackgroundPlaneAbstractBehaviour {

    public Renderer arRender;

    static ScaleCameraToScreen instance;

    private void Awake()
    {
        instance = this;
    }

    public static float GetASpectRatio()
    {
        Transform t = instance.GetComponent<Transform>();
        return t.localScale.x / t.localScale.z;
    }
}
