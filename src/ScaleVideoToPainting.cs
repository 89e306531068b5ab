/*
 * Matches the video plane's proportions to the image target's size by shrinking one axis of its
 * local scale.
 */
using UnityEngine;
using Vuforia;

public class ScaleVideoToPainting : MonoBehaviour {

    public ImageTargetBehaviour targetInfo;
    public Transform videoDisplay;

    public void ScaleToPainting()
    {
        Vector2 size = targetInfo.GetSize(); //get size of image on ImageTarget
        float targetWidth = size.x;
        float targetHeight = size.y;

        Vector3 videoScale = videoDisplay.localScale;

        // Example: a 4 by 3 target keeps x and multiplies z by 0.75; a tall or square target
        // scales x instead.
        if(targetWidth > targetHeight)
        {
            videoScale.z *= targetHeight / targetWidth;
        } else
        {
            videoScale.x *= targetWidth / targetHeight;
        }

        videoDisplay.localScale = videoScale;
    }
}
