/*
 * Keeps a follow camera inside per-room bounds by polling the followed target's position at a very
 * short delay and choosing a bounding box for it. A long chain of hard-coded rectangles is tried
 * first. Only when none of them contains the target does it fall back to the SceneVector list in
 * scenes, whose zones the Assign methods fill in from the main camera's current position. Follow
 * then turns CameraFollowPlayer's X and Y flags on or off per axis, and snaps the camera back onto
 * a bound when it has drifted past it. Follow does nothing while
 * CameraController.IsBeingControlled is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPlayersLocation : MonoBehaviour
{
    /// <summary>
    /// Returns the first non-null scene whose full flag is false. When every entry is null or full,
    /// it appends a new SceneVector and returns that, so merely reading this property can grow the
    /// list.
    /// </summary>
    private SceneVector firstUnfinishedSceneVector
    {
        get 
        {
            foreach (SceneVector sc in scenes)
            {
                if (sc != null)
                {
                    if (sc.full == false)
                    {
                        return sc;
                    }
                }
            }
            // No unfinished entry exists, so a fresh one is added at the end and the last index is
            // returned.
            scenes.Add(new SceneVector());
            return scenes[scenes.Count - 1];
        }
    }
    /// <summary>
    /// Supplies the followed Target and receives the X and Y follow flags that Follow sets.
    /// </summary>
    public CameraFollowPlayer camfollow;
    /// <summary>
    /// Scenes filled in through the Assign methods; CustomUpdate uses them only when none of its
    /// hard-coded rectangles matches.
    /// </summary>
    [Space(8)] public List<SceneVector> scenes;
    /// <summary>
    /// Writes the main camera's current x and y as the active zone's minimum, but only for a bound
    /// still at 0. A second call therefore keeps the first values, and a real coordinate of exactly
    /// 0 reads as unset. Example: camera at (12.5, 3) with minX already 10 leaves minX at 10 and
    /// sets minY to 3.
    /// </summary>
    public void AssignMinimumActive() 
    {
        SceneVector passThrough = firstUnfinishedSceneVector;
        if (passThrough.activeZone.minX == 0)
        {
            passThrough.activeZone.minX = Camera.main.transform.position.x;
        }
        if (passThrough.activeZone.minY == 0)
        {
            passThrough.activeZone.minY = Camera.main.transform.position.y;
        }
    }
    /// <summary>
    /// Same rule as AssignMinimumActive, applied to the active zone's maximum corner: only bounds
    /// still at 0 take the camera position.
    /// </summary>
    public void AssignMaximumActive()
    {
        SceneVector passThrough = firstUnfinishedSceneVector;
        if (passThrough.activeZone.maxX == 0)
        {
            passThrough.activeZone.maxX = Camera.main.transform.position.x;
        }
        if (passThrough.activeZone.maxY == 0)
        {
            passThrough.activeZone.maxY = Camera.main.transform.position.y;
        }
    }
    /// <summary>
    /// Records the camera position as the follow zone's minimum corner, again only where a bound is
    /// still 0. The follow zone is the box Follow keeps the camera in once this scene's active zone
    /// matches.
    /// </summary>
    public void AssignMinimumFollow()
    {
        SceneVector passThrough = firstUnfinishedSceneVector;
        if (passThrough.followZone.minX == 0)
        {
            passThrough.followZone.minX = Camera.main.transform.position.x;
        }
        if (passThrough.followZone.minY == 0)
        {
            passThrough.followZone.minY = Camera.main.transform.position.y;
        }
    }
    /// <summary>
    /// Follow-zone counterpart of AssignMaximumActive. Together with AssignMinimumFollow it gives
    /// Follow the camera limits for this scene.
    /// </summary>
    public void AssignMaximumFollow()
    {
        SceneVector passThrough = firstUnfinishedSceneVector;
        if (passThrough.followZone.maxX == 0)
        {
            passThrough.followZone.maxX = Camera.main.transform.position.x;
        }
        if (passThrough.followZone.maxY == 0)
        {
            passThrough.followZone.maxY = Camera.main.transform.position.y;
        }
    }
    /// <summary>
    /// Starts the self-rescheduling check loop as soon as the component wakes.
    /// </summary>
    void Awake()
    {
        CustomUpdate();
    }
    /// <summary>
    /// One pass of the camera-bounds check. Every path ends by scheduling the next pass with
    /// Invoke, so the loop keeps itself going.
    /// </summary>
    void CustomUpdate()
    {
        // Until the follower has a target there is nothing to measure, so this pass only waits and
        // tries again.
        if (camfollow.Target == null)
        {
            // The delay is 1 / (1/t + 4000), where t is the unscaled time, and it stays below
            // 1/4000 s. At t = 2 it is 1 / 4000.5, about 0.00025 s. At t = 0, float division gives
            // infinity and the delay comes out as 0 rather than an error.
            Invoke("CustomUpdate", 1 / (1 / Time.unscaledTime + 4000));
            return;
        }
        // Only x and y of the target are used. Every test below is strict, so a target lying
        // exactly on a rectangle edge does not match that rectangle.
        Vector2 target = camfollow.Target.transform.position;
        // Rectangles are tested in order and the first match wins, so if two overlapped, the
        // earlier one would decide. Each match passes Follow a CustomVector built from limit
        // values that lie inside the rectangle. Here, x from 164.4 to 320.31 and y from 0.8 to
        // 33.13 select a box with values 188.77–296.62 and 15.39–22.32.
        if (target.x > 164.4f && target.y > 0.8f && target.x < 320.31f && target.y < 33.13f)
        {
            Follow(new CustomVector(188.77f, 296.62f, 15.39f, 22.32f));
        }
        else if (target.x > 369.57f && target.y < 27.74f && target.x < 458.76f && target.y > 1.27f)
        {
            Follow(new CustomVector(391.76f, 436.62f, 14.89f, 15.23f));
        }
        else if (target.x > 642.9f && target.y > 10.6f && target.x < 807.7f && target.y < 73.5f)
        {
            Follow(new CustomVector(671, 780.79f, 26.8f, 57.69f));
        }
        else if (target.x > 918.3f && target.x < 1089f && target.y < 145f && target.y > 44.4f)
        {
            Follow(new CustomVector(952.78f, 1057.81f, 66.9f, 125.04f));
        }
        else if (target.x > 1100f && target.x < 1199f && target.y > 75f && target.y < 107f)
        {
            // This box is built from only two values, both inside the rectangle's x range. Follow
            // treats any axis whose min or max is 0 as unlimited and turns its following off, so
            // if the y bounds stay 0 here, the camera does not follow vertically in this room.
            Follow(new CustomVector(1118.45f, 1173.5f));
        }
        else if (target.x > 1200f && target.x < 1350f && target.y < 107f && target.y > 77f)
        {
            Follow(new CustomVector(1229.5f, 1325.5f));
        }
        else if (target.x < -30f && target.x > -154f && target.y > 0f && target.y < 49f)
        {
            Follow(new CustomVector(-129.3f, -55.2f, 15.5f, 34f));
        }
        else if (target.x > 1360f && target.x < 1450f && target.y < 107f && target.y > 77f)
        {
            Follow(new CustomVector(1387f, 1432.3f));
        }
        else if (target.x > -289f && target.x < -160f && target.y < 48f && target.y > 22f)
        {
            Follow(new CustomVector(-262.5f, -185f));
        }
        else if (target.x > -375f && target.x < -290f && target.y < 51f && target.y > 3f)
        {
            Follow(new CustomVector(-353f, -312f, 15.13f, 58.5f));
        }
        else if (target.x > 1465f && target.x < 1617f && target.y < 138f && target.y > 77f)
        {
            Follow(new CustomVector(1492.68f, 1589f, 95.9f, 121f));
        }
        else if (target.x > 1621f && target.x < 1722f && target.y < 135f && target.y > 106f)
        {
            Follow(new CustomVector(1647.18f, 1697.6f));
        }
        else if (target.x > 1232f && target.x < 1333f && target.y < 225f && target.y > 168.5f)
        {
            Follow(new CustomVector(1257.2f, 1306.8f, 188.5f, 206.5f));
        }
        else if (target.x > 1353f && target.x < 1503f && target.y < 248f && target.y > 192f)
        {
            Follow(new CustomVector(1380.1f, 1476.5f, 209.4f, 233));
        }
        else if (target.x > 1738f && target.x < 1835f && target.y < 134f && target.y > 106f)
        {
            Follow(new CustomVector(1762.28f, 1811.77f));
        }
        else if (target.x > 1630.41f && target.x < 1716.36f && target.y < 60.67f && target.y > 32.74f)
        {
            Follow(new CustomVector(1651.71f, 1695.32f, 48.23f, 48.62f));
        }
        else if (target.x > -462.5f && target.x < -377.54f && target.y < 29.31f && target.y > 0.91f)
        {
            Follow(new CustomVector(-441.34f, -399.33f));
        }
        else if (target.x > -555.11f && target.x < -469.89f && target.y < 53.28f && target.y > 4.5f)
        {
            Follow(new CustomVector(-526.64f, -498.54f, 21.58f, 37.33f));
        }
        else if (target.x > -688.95f && target.x < -560.78f && target.y < 58.73f && target.y > 9.51f)
        {
            Follow(new CustomVector(-657.41f, -591.77f, 27.89f, 40.96f));
        }
        else if (target.x > -778.2f && target.y > 15.9f && target.x < -689.6f && target.y < 116.1f)
        {
            Follow(new CustomVector(-757.73f, -710.08f, 28.39f, 102.6f));
        }
        else if (target.x > -864.41f && target.x < -778.56f && target.y < 96.94f && target.y > 48.86f)
        {
            Follow(new CustomVector(-845.3f, -797.73f, 59.94f, 89.36f));
        }
        else if (target.x > -864.82f && target.x < -779f && target.y < 48.49f && target.y > 23.32f)
        {
            Follow(new CustomVector(-846.77f, -796.7f, 33.9f, 40.38f));
        }
        else if (target.x > -951.96f && target.x < -865.88f && target.y < 100.57f && target.y > 51.75f)
        {
            Follow(new CustomVector(-933.05f, -884.63f, 62.83f, 89.9f));
        }
        else if (target.x > 1625f && target.x < 1728f && target.y < 104.6f && target.y > 74.7f)
        {
            Follow(new CustomVector(1647.09f, 1706.09f, 87.44f, 91.95f));
        }
        else if (target.x > 580.4f && target.x < 681.2f && target.y < 175.1f && target.y > 146.3f)
        {
            Follow(new CustomVector(604.4f, 657.2f, 160.1f, 164.3f));
        }
        else if (target.x > 710.5f && target.x < 875.9f && target.y < 246.7f && target.y > 184.5f)
        {
            Follow(new CustomVector(746.2f, 839.5f, 205.6f, 227.1f));
        }
        else if (target.x > 1102.6f && target.y < 329.1f && target.x < 1266.4f && target.y > 265.9f)
        {
            Follow(new CustomVector(1137.4f, 1231.2f, 287.8f, 309.1f));
        }
        else if (target.x > 1352f && target.y < 467.7f && target.x < 1519.6f && target.y > 400f)
        {
            Follow(new CustomVector(1380.1f, 1493.55f, 418.5f, 450.8f));
        }
        else if (target.x > 1522.4f && target.y < 443f && target.x < 1687.1f && target.y > 410.4f)
        {
            Follow(new CustomVector(1549.7f, 1660.43f, 426.3f, 427.4f));
        }
        else if (target.x > 1691.5f && target.y < 474.35f && target.x < 1801.81f && target.y > 412.5f)
        {
            Follow(new CustomVector(1716.1f, 1777.79f, 426.66f, 460.6f));
        }
        else if (target.x > 1806.6f && target.y < 481.48f && target.x < 1910.9f && target.y > 422.16f)
        {
            Follow(new CustomVector(1829.39f, 1888.8f, 435.81f, 468.51f));
        }
        else if (target.x > 1979.79f && target.y < 405.19f && target.x < 2069.44f && target.y > 379.55f)
        {
            Follow(new CustomVector(2000.39f, 2049.26f, 391.31f, 396.84f));
        }
        else if (target.x > 1919.81f && target.y < 409.06f && target.x < 1973.05f && target.y > 378.87f)
        {
            Follow(new CustomVector(1941.52f, 1953.04f, 390.7f, 397.09f));
        }
        else if (target.x > 1922.43f && target.y < 482.44f && target.x < 2028.25f && target.y > 421.63f)
        {
            Follow(new CustomVector(1946.48f, 2004.53f, 436.9f, 468.9f));
        }
        else if (target.x > 812.72f && target.y < 27.76f && target.x < 917.13f && target.y > -3.06f)
        {
            Follow(new CustomVector(835.1f, 894.6f, 10.94f, 18f));
        }
        else if (target.x > -376.7f && target.y > -63.5f && target.x < -289.2f && target.y < -12.9f)
        {
            Follow(new CustomVector(-354.35f, -311.44f, -49.2f, -22.2f));
        }
        else if (target.x > -466.79f && target.y > -82.8f && target.x < -378.6f && target.y < -30.26f)
        {
            Follow(new CustomVector(-441.99f, -403.32f, -65.61f, -44.33f));
        }
        else if (target.x > -523f && target.y > -136.6f && target.x < -434.2f && target.y < -86.5f)
        {
            Follow(new CustomVector(-496.22f, -460.54f, -120.9f, -97.5f));
        }
        else if (target.x > 164.44f && target.y > -35.32f && target.x < 252.51f && target.y < -9.03f)
        {
            Follow(new CustomVector(185.4f, 231.92f, -22.67f, -21.04f));
        }
        else if (target.x > 1949.76f && target.y > 485.81f && target.x < 2001.11f && target.y < 519.53f)
        {
            // Both x values here are 1975.18. If they become minX and maxX, Follow can never find
            // the target or the camera strictly inside them. X following is then off, and a camera
            // more than 0.1 away is moved to x = 1975.18, pinning it horizontally.
            Follow(new CustomVector(1975.18f, 1975.18f, 498.33f, 510.45f));
        }
        else if (target.x > 1528.1f && target.y > 255f && target.x < 1659.7f && target.y < 305.5f)
        {
            Follow(new CustomVector(1550.49f, 1636.66f, 267.95f, 295.63f));
        }
        else if (target.x > 656.19f && target.y > -37.54f && target.x < 714.78f && target.y < -4.03f)
        {
            Follow(new CustomVector(675.51f, 696.04f, -26.18f, -12.11f));
        }
        else if (target.x > -104.4f && target.y > 678.11f && target.x < -51.45f && target.y < 708.22f)
        {
            Follow(new CustomVector(-80.16f, -75.34f, 691.73f, 697.67f));
        }
        else if (target.x > -48.6f && target.y > 676.2f && target.x < 56.5f && target.y < 708.3f)
        {
            Follow(new CustomVector(-23.6f, 32.2f, 691.59f, 697));
        }
        else if (target.x > 1663.1f && target.y > 185.6f && target.x < 1753f && target.y < 261.9f)
        {
            Follow(new CustomVector(1688.05f, 1727.5f, 200.45f, 246.0f));
        }
        else if (target.x > 922.23f && target.y > -1.91f && target.x < 1077.95f && target.y < 28.27f)
        {
            Follow(new CustomVector(946.31f, 1053.88f, 12.17f, 17.16f));
        }
        else if (target.x > 842.36f && target.y > -44.54f && target.x < 946.15f && target.y < -11.18f)
        {
            Follow(new CustomVector(864.33f, 924.01f, -31.45f, -21.65f));
        }
        else if (target.x > 964.1f && target.y > -71.8f && target.x < 1070.5f && target.y < -11.1f)
        {
            Follow(new CustomVector(989.68f, 1045.82f, -57.05f, -22.82f));
        }
        else if (target.x > 1856.6f && target.y > 73f && target.x < 2014.2f && target.y < 135.5f)
        {
            Follow(new CustomVector(1883.78f, 1987.61f, 90.02f, 121.34f));
        }
        else if (target.x > 2025.3f && target.y > 74.1f && target.x < 2131.8f && target.y < 134.6f)
        {
            Follow(new CustomVector(2052.48f, 2104.94f, 89.74f, 121.95f));
        }
        else if (target.x > 1903.2f && target.y > -9.9f && target.x < 2010f && target.y < 51f)
        {
            Follow(new CustomVector(1928.8f, 1984.85f, 5.05f, 39.4f));
        }
        else if (target.x > 2022.78f && target.y > -12.84f && target.x < 2128.64f && target.y < 46.95f)
        {
            Follow(new CustomVector(2049.2f, 2101.69f, 2.92f, 35.62f));
        }
        else if (target.x > 2136.37f && target.y > -3.41f && target.x < 2241.14f && target.y < 27.58f)
        {
            Follow(new CustomVector(2159.39f, 2218.78f, 10.61f, 17.56f));
        }
        else if (target.x > 2141.2f && target.y > 98.5f && target.x < 2246.3f && target.y < 129.6f)
        {
            Follow(new CustomVector(2163.89f, 2223.53f, 111.8f, 119.2f));
        }
        else if (target.x > 2150.5f && target.y > 57.5f && target.x < 2203.9f && target.y < 87.7f)
        {
            Follow(new CustomVector(2172.11f, 2182.89f, 69.33f, 78.34f));
        }
        else if (target.x > 2250.09f && target.y > 98.38f && target.x < 2353.57f && target.y < 128.05f)
        {
            Follow(new CustomVector(2272f, 2331.58f, 111.21f, 118.5f));
        }
        else if (target.x > 2243.9f && target.y > 24.2f && target.x < 2349.2f && target.y < 84.2f)
        {
            Follow(new CustomVector(2268.25f, 2324.31f, 38.05f, 72.44f));
        }
        else if (target.x > 2364.04f && target.y > 98.49f && target.x < 2520.15f && target.y < 156.27f)
        {
            Follow(new CustomVector(2388.4f, 2495.65f, 111.7f, 146f));
        }
        else if (target.x > 259.97f && target.y > -37.16f && target.x < 348.12f && target.y < -11.2f)
        {
            Follow(new CustomVector(278.46f, 329.7f, -26.03f, -19.27f));
        }
        else if (target.x > 1078.26f && target.y > -71.56f && target.x < 1182.64f && target.y < -11.67f)
        {
            Follow(new CustomVector(1099f, 1161.70f, -58.99f, -24.04f));
        }
        else if (target.x > 1188.49f && target.y > -70.35f && target.x < 1292.34f && target.y < -40.33f)
        {
            Follow(new CustomVector(1212.49f, 1268.36f, -56.55f, -50.6f));
        }
        else if (target.x > 1300.01f && target.y > -70.25f && target.x < 1455.16f && target.y < -38.97f)
        {
            Follow(new CustomVector(1323.84f, 1430.67f, -55.86f, -49.8f));
        }
        else if (target.x > 1461.4f && target.y > -70.9f && target.x < 1565.9f && target.y < -39.7f)
        {
            Follow(new CustomVector(1486.66f, 1540.64f, -56.06f, -50.73f));
        }
        else
        {
            // No hard-coded rectangle matched, so the scenes list is tried next. The first
            // non-null scene for which the target's Contains call accepts the activeZone supplies
            // the follow zone.
            bool foundVector = false;
            foreach (SceneVector sc in scenes)
            {
                if (sc != null)
                {
                    if (target.Contains(sc.activeZone))
                    {
                        Follow(sc.followZone);
                        foundVector = true;
                        break;
                    }
                }
            }
            // With neither source matching, both follow flags are cleared and the camera is not
            // moved by this pass.
            if (foundVector == false)
            {
                camfollow.Y = false;
                camfollow.X = false;
            }
        }
        // Reschedules the next pass with the same delay as the wait above.
        Invoke("CustomUpdate", 1 / (1 / Time.unscaledTime + 4000));
    }
    /// <summary>
    /// Decides per axis whether the camera may follow the target within the given box, and pulls
    /// the camera back to the box edge when it has drifted out. The x and y halves are independent
    /// and use the same thresholds.
    /// </summary>
    void Follow(CustomVector positions) 
    {
        // While another controller drives the camera, neither the follow flags nor the camera
        // position are touched.
        if (CameraController.IsBeingControlled)
        {
            return;
        }
        // Target and camera positions are read once, before any move below.
        Vector2 target = camfollow.Target.transform.position;
        Vector2 position = Camera.main.transform.position;
        Transform theTransform = Camera.main.transform;
        // A bound of exactly 0 on either side means this axis has no limits, so the else branch
        // switches X following off.
        if (positions.minX != 0 && positions.maxX != 0)
        {
            // Following is on while the target is strictly inside the box.
            if (target.x > positions.minX && target.x < positions.maxX)
            {
                camfollow.X = true;
            }
            else if (position.x > positions.minX + 0.5f && position.x < positions.maxX - 0.5f)
            {
                // Following also stays on while the camera itself is more than 0.5 inside both
                // bounds, so it keeps tracking after the target leaves, until it reaches that edge
                // margin. Example: with bounds 188.77–296.62, a camera at 250 and a target at 300
                // still give X true.
                camfollow.X = true;
            }
            else
            {
                // The target is outside and the camera is within 0.5 of an edge or beyond it, so
                // following stops. If the camera is more than 0.1 past a bound, it is snapped onto
                // that bound. A camera at 296.5 with max 296.62 is left alone; one at 297 moves to
                // 296.62.
                camfollow.X = false;
                if (position.x > positions.maxX + 0.1f)
                {
                    // The camera's z is written as -10 whenever it is snapped.
                    theTransform.position = new Vector3(positions.maxX, position.y, -10f);
                }
                else if (position.x < positions.minX - 0.1f)
                {
                    theTransform.position = new Vector3(positions.minX, position.y, -10f);
                }
            }
        }
        else
        {
            // No usable x bounds, so horizontal following is disabled.
            camfollow.X = false;
        }
        // Vertical handling mirrors the x block, with the same 0.5 and 0.1 margins.
        if (positions.minY != 0 && positions.maxY != 0)
        {
            if (target.y > positions.minY && target.y < positions.maxY)
            {
                camfollow.Y = true;
            }
            else if (position.y > positions.minY + 0.5f && position.y < positions.maxY - 0.5f)
            {
                camfollow.Y = true;
            }
            else
            {
                camfollow.Y = false;
                if (position.y > positions.maxY + 0.1f)
                {
                    theTransform.position = new Vector3(position.x, positions.maxY, -10f);
                }
                else if (position.y < positions.minY - 0.1f)
                {
                    theTransform.position = new Vector3(position.x, positions.minY, -10f);
                }
            }
        }
        else
        {
            // No usable y bounds, so vertical following is disabled.
            camfollow.Y = false;
        }
    }
}
