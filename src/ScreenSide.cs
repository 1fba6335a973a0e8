/*
 * Moves a world point to the left or right screen edge at its own depth, then outward along world
 * x by an offset; the bounds variant briefly shifts the camera to one end of a range first.
 */
using UnityEngine;

public class ScreenSide {
    #region types
    public enum Side {
        Left,
        Right,
    };
    #endregion

    #region public
    public static Vector3 GetPosition( Vector3 i_Current, float i_WantedOffset, Side i_Side, Camera i_Camera ) {
        Vector3 screenPos = i_Camera.WorldToScreenPoint( i_Current );
        // Depth is replaced by the point's distance along the camera's forward axis, so converting
        // back keeps the point on its original depth plane.
        screenPos.z = (Quaternion.Inverse(i_Camera.transform.rotation) * (i_Current - i_Camera.transform.position)).z;

        switch (i_Side) {
            case Side.Left:
                screenPos.x = 0;
                break;
            case Side.Right:
                screenPos.x = Screen.width;
                break;
        }

        Vector3 target = i_Camera.ScreenToWorldPoint(screenPos);

        switch (i_Side) {
            case Side.Left:
                target.x -= i_WantedOffset;
                break;
            case Side.Right:
                target.x += i_WantedOffset;
                break;
        }

        return target;
    }

    public static Vector3 GetPositionUsingBounds( Vector3 i_Current, float i_WantedOffset, Side i_Side, Camera i_Camera, Bounds i_Bounds ) {
        // Move camera to side
        Vector3 camPos = i_Camera.transform.position;
        Vector3 tmpPos = camPos;
        switch (i_Side) {
            case Side.Left:
                camPos.x = i_Bounds.max.x;
                break;
            case Side.Right:
                camPos.x = i_Bounds.min.x;
                break;
        }
        // Left measures from bounds max and Right from bounds min, giving the edge that is visible
        // from any camera x in the bounds; the camera is put back afterward because callers share
        // it.
        i_Camera.transform.position = camPos;

        Vector3 result = GetPosition(i_Current, i_WantedOffset, i_Side, i_Camera);

        // Reset camera pos
        i_Camera.transform.position = tmpPos;

        return result;
    }
    #endregion
}
