/*
 * Two serializable records tie a Vector2 chance to an object path or to an integer item id. The
 * chance defaults to zero when nothing else is given.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PathContainer
{
    public PathContainer(string path, Vector2 chance) { objectPath = path; objectChance = chance; }
    public PathContainer() { }
    public string objectPath;
    public Vector2 objectChance = new Vector2(0, 0);
}
[System.Serializable]
public class ItemContainer
{
    public ItemContainer(int id, Vector2 chance) { itemId = id; itemChance = chance; }
    public ItemContainer() { }
    public int itemId;

    public Vector2 itemChance = new Vector2(0, 0);
}
