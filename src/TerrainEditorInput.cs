using UnityEngine;

public class TerrainEditorInput {

    /// <summary>
    /// Return true if our controller pressed
    /// </summary>
    /// <returns></returns>
    public static bool TapBegin()
    {
        // Reads only the first touch; mouse clicks never count here.
        return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
    }

    public static bool TapEnd()
    {
        return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
    }

    /// <summary>
    /// Get mouse position or touch position
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetPointerPosition()
    {
        // Mouse position is used whenever no touch is active, including on touch devices between
        // touches.
        if (Input.touchCount == 0)
        {
            return Input.mousePosition;
        }

        return Input.GetTouch(0).position;
    }
}
