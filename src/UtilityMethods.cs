/*
 * Static helpers that turn a transform gradually toward a point and place a UI element over a
 * world point through the main camera.
 */
using UnityEngine;

public static class UtilityMethods
{
    public static Quaternion SmoothlyLook(Transform fromTransform, Vector3 toVector3)
    {
        // A target at the same position gives a zero direction, which LookRotation cannot use, so
        // the current rotation is returned unchanged.
        if (fromTransform.position == toVector3)
        {
            return fromTransform.localRotation;
        }

        Quaternion currentRotation = fromTransform.localRotation;
        Quaternion targetRotation = Quaternion.LookRotation(toVector3 - fromTransform.position);

        // At 60 fps the blend factor is about 0.17, so each call closes roughly a sixth of the
        // remaining angle.
        return Quaternion.Slerp(currentRotation, targetRotation, Time.deltaTime * 10f);
    }

    public static void MoveUiElementToWorldPosition(RectTransform rectTransform, Vector3 worldPosition)
    {
        // The Vector3 screen point is narrowed to x and y, so depth is dropped before it is
        // assigned to the UI position.
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

        rectTransform.position = screenPosition;
    }
}
