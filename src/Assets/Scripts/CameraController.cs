using UnityEngine;

public static class CameraController
{
    /// <summary>
    /// Is the camera being moved by something other than the player following?
    /// </summary>
    public static bool IsBeingControlled { get; set; }

    /// <summary>
    /// Called when the player switches scenes: moves the camera straight to the followed target.
    /// </summary>
    public static void OnSwitchScene()
    {
        CameraFollowPlayer follow = CameraFollowPlayer.instance;
        if (follow != null && follow.Target != null && Camera.main != null)
        {
            Vector3 target = follow.Target.transform.position;
            Camera.main.transform.position = new Vector3(target.x, target.y, -10f);
        }
    }
}
