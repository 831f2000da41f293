using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The <see cref="ExtraFunctions"/> helpers in the extension form their callers use (ExtraFunctions is a component, so it cannot hold extensions).
/// </summary>
public static class ExtraFunctionsExtensions
{
    public static T GetRandomItem<T>(this List<T> list) => ExtraFunctions.GetRandomItem(list);

    public static T GetRandomItem<T>(this T[] list) => ExtraFunctions.GetRandomItem(list);

    public static bool Overlap(this GameObject firstGameObject, GameObject secondGameObject, float radius) => ExtraFunctions.Overlap(firstGameObject, secondGameObject, radius);

    public static int FindDirection(this Vector2 position, Vector2 locationToGo) => ExtraFunctions.FindDirection(position, locationToGo);

    public static Vector2 FindDirectionVector(this Vector2 position, Vector2 locationToGo) => ExtraFunctions.FindDirectionVector(position, locationToGo);
}
