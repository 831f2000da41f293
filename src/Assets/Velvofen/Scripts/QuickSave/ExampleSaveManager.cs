/*
 * Quick-save support built on BinaryFormatter. Snapshot classes copy state from scene objects into
 * [Serializable] fields and later write it back. QSItem records a world item's id, amount and
 * transform, and respawns it through ItemDatabase. QSGiveItem and QSCreature add the seconds spent
 * unloaded to the respawn progress they restore. QSBool, QSInt, QSVector2 and QSVector3 wrap
 * values in serializable classes with implicit conversions, and QuickSave writes and reads whole
 * object graphs, using a binder that limits which types may be created on load.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using VelsaVel.EasyInventory;
using UnityEngine;

internal static class QSItemExtensions
{
    /// <summary>
    /// Null entries are skipped, so the result can be shorter than the input.
    /// </summary>
    internal static List<QSItem> GetData(this List<GiveItemNew> items)
    {
        List<QSItem> newItems = new List<QSItem>();

        foreach (var item in items)
        {
            if (item != null)
            {
                newItems.Add(new QSItem(item));
            }
        }

        return newItems;
    }
    /// <summary>
    /// A null list and null entries are both tolerated; each remaining snapshot spawns one item.
    /// </summary>
    internal static void ApplyData(this List<QSItem> items, GameObject parent = null)
    {
        items?.ForEach(item =>
        {
            item?.ApplyData(parent);
        });
    }
}
[System.Serializable]
class QSItem
{
    protected int id;
    protected int itemAddAmount;
    /// <summary>
    /// Unity vectors are held as QSVector3 so BinaryFormatter can write them; the implicit
    /// conversion runs on assignment.
    /// </summary>
    protected QSVector3 position;
    protected QSVector3 rotation;
    protected QSVector3 scale;


    internal QSItem(int id, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        this.id = id;
        // Snapshots built from raw values always give one item.
        itemAddAmount = 1;
        this.position = position;
        this.rotation = rotation;
        this.scale = scale;
    }
    internal QSItem(GiveItemNew item)
    {
        id = item.itemId;
        itemAddAmount = item.itemAddAmount;
        // Position is stored in world space, rotation as Euler angles, and scale as the local
        // scale.
        position = item.transform.position;
        rotation = item.transform.rotation.eulerAngles;
        scale = item.transform.localScale;
    }

    internal void ApplyData(GameObject parent = null)
    {
        // Spawns the item by id at the saved position and rotation.
        var result = ItemDatabase.InstantiateItemPrefab(id, position, Quaternion.Euler(rotation));

        result?.SetParent(parent);

        if (result != null)
        {
            var giveItemNew = result.GetComponent<GiveItemNew>();


            // Overrides the spawned item's give amount with the saved one when the result has a
            // GiveItemNew component.
            giveItemNew?.ChangeGiveAmount(itemAddAmount);
        }
    }
}

[System.Serializable]
internal class QSGiveItem
{
    protected bool atItem;
    protected bool hitCooled;
    protected bool allowed;
    protected int currentHitPoints;
    protected float neededRespawnTime;
    protected float currentRespawnTime;

    /// <summary>
    /// Links a snapshot to the scene object it came from; TryApplyData compares it before writing
    /// anything back.
    /// </summary>
    protected string guid;

    protected int timesCollected;


    internal QSGiveItem(GiveItemNew reference)
    {
        atItem = reference.atItem;
        hitCooled = reference.hitCooled;
        allowed = reference.allowed;
        currentHitPoints = reference.currentHitPoints;
        neededRespawnTime = reference.neededRespawnTime;
        currentRespawnTime = reference.currentRespawnTime;
        guid = reference.guid;
        timesCollected = reference.timesCollected;
    }

    internal void TryApplyData(GiveItemNew reference, float secondsSincePreviousUnload)
    {
        // A snapshot with a null or empty guid never applies, so snapshots can be tried against
        // every object and only the match is restored.
        if (reference != null && !guid.IsNullOrEmpty() && reference.guid.Equals(guid))
        {
            ApplyData(reference, secondsSincePreviousUnload);
        }
    }
    internal void ApplyData(GiveItemNew reference, float secondsSincePreviousUnload)
    {
        if (reference != null)
        {
            reference.atItem = atItem;
            reference.hitCooled = hitCooled;
            reference.allowed = allowed;
            reference.currentHitPoints = currentHitPoints;
            reference.neededRespawnTime = neededRespawnTime;
            // Respawn progress continues while the scene is unloaded. For example, 4 saved seconds
            // plus 10 unloaded seconds restores 14.
            reference.currentRespawnTime = currentRespawnTime + secondsSincePreviousUnload;
            reference.timesCollected = timesCollected;
        }
    }
}

[System.Serializable]
class QSCreature
{
    protected int health;
    protected float currentRespawnTime;
    protected float neededRespawnTime;


    internal QSCreature(int health, float currentRespawnTime, float neededRespawnTime)
    {
        this.health = health;
        this.currentRespawnTime = currentRespawnTime;
        this.neededRespawnTime = neededRespawnTime;
    }
    internal QSCreature(Creature reference)
    {
        health = reference.health;
        neededRespawnTime = reference.neededRespawnTime;
        currentRespawnTime = reference.currentRespawnTime;
    }
    internal QSCreature(BaseCreature reference)
    {
        // Current health is truncated by the cast, so 7.9 is saved as 7.
        health = (int)reference.GetCurrentHealth();
        neededRespawnTime = reference.CurrentRequiredRespawnTime;
        currentRespawnTime = reference.CurrentRespawnProgressTime;
    }

    /// <summary>
    /// Unlike QSGiveItem, neither overload checks identity; the caller must pair each snapshot with
    /// the right creature.
    /// </summary>
    internal void TryApplyData(Creature reference, float secondsSincePreviousUnload)
    {
        if (reference != null)
        {
            reference.health = health;
            reference.neededRespawnTime = neededRespawnTime;
            reference.currentRespawnTime = currentRespawnTime + secondsSincePreviousUnload;
        }
    }
    internal void TryApplyData(BaseCreature reference, float secondsSincePreviousUnload)
    {
        if (reference != null)
        {
            reference.Health = health;
            reference.CurrentRequiredRespawnTime = neededRespawnTime;
            reference.CurrentRespawnProgressTime = currentRespawnTime + secondsSincePreviousUnload;
        }
    }
}

[System.Serializable]
public class QSBool
{
    public bool value;
    public QSBool(bool value) => this.value = value;
    /// <summary>
    /// A null wrapper converts to false.
    /// </summary>
    public static implicit operator bool(QSBool value) => value != null ? value.value : false;
    public static implicit operator QSBool(bool value) => new QSBool(value);
}

[System.Serializable]
public class QSInt
{
    public int value;
    public QSInt(int value) => this.value = value;
    /// <summary>
    /// A null wrapper converts to 0.
    /// </summary>
    public static implicit operator int(QSInt value) => value != null ? value.value : 0;
    public static implicit operator QSInt(int value) => new QSInt(value);
}
[System.Serializable]
public class QSVector2
{
    public float x;
    public float y;

    public Vector2 Vector
    {
        get => new Vector2(x, y);
        set
        {
            x = value.x;
            y = value.y;
        }
    }

    public QSVector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
    public QSVector2(Vector2 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
    }

    public static implicit operator Vector2(QSVector2 vector) => vector.Vector;
    public static implicit operator QSVector2(Vector2 vector) => new QSVector2(vector);
}
[System.Serializable]
public class QSVector3
{
    public float x;
    public float y;
    public float z;

    public Vector3 Vector
    {
        get => new Vector3(x, y, z);
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }

    public QSVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
    public QSVector3(Vector3 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
        this.z = vector.z;
    }

    public static implicit operator Vector3(QSVector3 vector) => vector.Vector;
    public static implicit operator QSVector3(Vector3 vector) => new QSVector3(vector);
}

public class QuickSave : MonoBehaviour
{
    public static void Save<T>(T data, string path)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Creates the file, or overwrites one that already exists at the path.
        FileStream stream = File.Create(path);

        formatter.Serialize(stream, data);

        stream.Close();
    }
    /// <summary>
    /// A missing file returns default(T), which is null for classes. A file holding a different
    /// root type throws on the cast.
    /// </summary>
    public static T Load<T>(string path)
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            FileStream stream = File.Open(path, FileMode.Open);

            T result = (T)formatter.Deserialize(stream);

            stream.Close();

            return result;
        }

        return default(T);
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type from the name and assembly written in the stream. An unresolved or
            // disallowed type throws and aborts the whole load.
            var type = System.Type.GetType(typeName + ", " + assemblyName);

            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed in save data: " + typeName);
            }

            return type;
        }

        /// <summary>
        /// Arrays are checked by element type and generic types by every argument and then their
        /// definition, while delegates are refused. For example, List&lt;QSItem&gt; passes because
        /// QSItem is in this assembly and List&lt;&gt; is in System.Collections.Generic; a List of
        /// a delegate type fails at its argument.
        /// </summary>
        private static bool IsAllowed(System.Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (var argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            if (typeof(System.Delegate).IsAssignableFrom(type))
            {
                return false;
            }

            return type.Assembly == typeof(QuickSave).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(System.DateTime) || type == typeof(System.TimeSpan) || type == typeof(System.Guid) || type.Namespace == "System.Collections.Generic";
        }
    }
}
