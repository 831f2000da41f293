/*
 * Static helpers for 2D points, UI image rectangles and colours. The point-in-rectangle tests are
 * built on the per-axis min/max and greater/less helpers. All of them compare strictly, so a point
 * lying exactly on an edge counts as outside. Several methods are extension methods on Vector2.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CMath
{
    /// <summary>
    /// Every bound is exclusive; with minX 0 and maxX 10, x = 10 is not contained.
    /// </summary>
    public static bool Contains(this Vector2 point, CustomVector corners)
    {
        return point.x > corners.minX
               && point.y > corners.minY
               && point.x < corners.maxX
               && point.y < corners.maxY;
    }
    /// <summary>
    /// Treats corners[0] and corners[2] as opposite corners, bottom-left and top-right in the order
    /// GetWorldCorners fills. The casts drop z, so only x and y are compared.
    /// </summary>
    public static bool Contains(Vector3[] corners, Vector3 point)
    {
        if(GreaterThan((Vector2)point, (Vector2)corners[0]) && LessThan((Vector2)point, (Vector2)corners[2]))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Takes the min and max over all four world corners, so a rotated or flipped rect is tested as
    /// the axis-aligned box around it.
    /// </summary>
    public static bool Contains(Image image, Vector3 point)
    {
        Vector3[] corners = new Vector3[4];
        image.rectTransform.GetWorldCorners(corners);

        if (point.x > MinX(corners) 
            && point.x < MaxX(corners)
            && point.y > MinY(corners)
            && point.y < MaxY(corners))
        {
            return true;
        }
        
        return false;
    }
    /// <summary>
    /// Column 3 of the local-to-world matrix is the world position of the pivot. It matches the
    /// visual centre only when the pivot is (0.5, 0.5).
    /// </summary>
    public static Vector2 Center(Image image)
    {
        return new Vector2(image.rectTransform.localToWorldMatrix.GetColumn(3).x, image.rectTransform.localToWorldMatrix.GetColumn(3).y);
    }

    public static bool LessThan(Vector3 check, Vector3 reference)
    {
        if(check.x < reference.x && check.y < reference.y && check.z < reference.z)
        {
            return true;
        }

        return false;
    }
    public static bool LessThan(Vector2 check, Vector2 reference)
    {
        return check.x < reference.x && check.y < reference.y;
    }
    public static bool GreaterThan(Vector3 check, Vector3 reference)
    {
        if (check.x > reference.x && check.y > reference.y && check.z > reference.z)
        {
            return true;
        }

        return false;
    }
    public static bool GreaterThan(Vector2 check, Vector2 reference)
    {
        if (check.x > reference.x && check.y > reference.y)
        {
            return true;
        }

        return false;
    }

    public static float MinX(Vector2 firstVector, Vector2 secondVector)
    {
        if(firstVector.x > secondVector.x)
        {
            return secondVector.x;
        }

        return firstVector.x;
    }
    /// <summary>
    /// The array overloads copy one axis into a float array and let Mathf.Min or Mathf.Max pick the
    /// extreme. For an empty input Unity returns 0.
    /// </summary>
    public static float MinX(Vector2[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].x;
        }

        return Mathf.Min(values);
    }
    public static float MinX(Vector3[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].x;
        }

        return Mathf.Min(values);
    }

    public static float MaxX(Vector2 firstVector, Vector2 secondVector)
    {
        if (firstVector.x < secondVector.x)
        {
            return secondVector.x;
        }

        return firstVector.x;
    }
    public static float MaxX(Vector2[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].x;
        }

        return Mathf.Max(values);
    }
    public static float MaxX(Vector3[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].x;
        }

        return Mathf.Max(values);
    }

    public static float MinY(Vector2 firstVector, Vector2 secondVector)
    {
        if (firstVector.y > secondVector.y)
        {
            return secondVector.y;
        }

        return firstVector.y;
    }
    public static float MinY(Vector2[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].y;
        }

        return Mathf.Min    (values);
    }
    public static float MinY(Vector3[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].y;
        }

        return Mathf.Min(values);
    }

    public static float MaxY(Vector2 firstVector, Vector2 secondVector)
    {
        if (firstVector.y < secondVector.y)
        {
            return secondVector.y;
        }

        return firstVector.y;
    }
    public static float MaxY(Vector2[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].y;
        }

        return Mathf.Max(values);
    }
    public static float MaxY(Vector3[] vectors)
    {
        float[] values = new float[vectors.Length];

        for (int i = 0; i < vectors.Length; i++)
        {
            values[i] = vectors[i].y;
        }

        return Mathf.Max(values);
    }

    /// <summary>
    /// Sums the absolute channel differences, alpha included. For example, (1,0,0,1) against
    /// (0.5,0,0,0.5) gives 0.5 + 0.5 = 1.
    /// </summary>
    public static float DiffAll(Color a, Color b)
    {
        return Mathf.Abs(a.r - b.r)
               + Mathf.Abs(a.g - b.g)
               + Mathf.Abs(a.b - b.b)
               + Mathf.Abs(a.a - b.a);
    }

    public static Vector2 Diff(Vector2 a, Vector2 b)
    {
        return new Vector2(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y));
    }
    public static float Diff(float a, float b)
    {
        return Mathf.Abs(a - b);
    }

    /// <summary>
    /// Manhattan distance: (1,2) and (4,0) give 3 + 2 = 5. The outer Abs leaves the already
    /// non-negative sum unchanged.
    /// </summary>
    public static float DiffAll(Vector2 a, Vector2 b)
    {
        return Mathf.Abs(Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y));
    }
    /// <summary>
    /// A square test, not a circular one: each axis gap must be under radius. So (0,0) and (3,3)
    /// overlap with radius 4, though their straight-line distance is about 4.24.
    /// </summary>
    public static bool Overlap(this Vector2 firstPosition, Vector2 secondPosition, float radius)
    {
        var d = new Vector2(Mathf.Abs(firstPosition.x - secondPosition.x), Mathf.Abs(firstPosition.y - secondPosition.y));
        return d.x < radius && d.y < radius;
    }
    public static bool Overlap(float point1, float point2, float radius)
    {
        return Mathf.Abs(point1 - point2) < radius;
    }

    /// <summary>
    /// Gives -1 when des lies to the left of pos, 1 when it lies to the right, and 0 when the x
    /// values are equal.
    /// </summary>
    public static int DirectionX(this Vector2 pos, Vector2 des)
    {
        if (pos.x > des.x)
        {
            return -1;
        }
        else if(pos.x < des.x)
        {
            return 1;
        }

        return 0;
    }
    /// <summary>
    /// Has no zero case: an equal coordinate gives 1 on that axis.
    /// </summary>
    public static Vector2 Direction(Vector2 pos, Vector2 des)
    {
        return new Vector2(pos.x > des.x ? -1 : 1, pos.y > des.y ? -1 : 1);
    }

    /// <summary>
    /// 1 / (1 / d) works out to d itself. With a zero delta, 1/0 is infinity and 1/infinity is 0,
    /// so the result is 0.
    /// </summary>
    public static float updateTime { get { return 1 / (1 / Time.deltaTime); } }
    public static float updateUnscaledTime { get { return 1 / (1 / Time.unscaledDeltaTime); } }
}
