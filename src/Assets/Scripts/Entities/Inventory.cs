/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using VelsaVel.EasyInventory;
using RedBlueGames.Tools.TextTyper;

public class Inventory : MonoBehaviour
{
}
