/*
 * Shared static helpers for a 2D Unity game: distance and overlap tests on positions, child
 * lookups, item and prefab spawning, reparenting through a helper child, random picks, list
 * cycling, sprite flipping, colour and vector easing, and a point generator for circles and ovals.
 * The one instance state is the set of static fields that Awake fills through GetObjects.
 * PlayerAudioActive reads the cached player audio sources, so it does nothing until some
 * ExtraFunctions instance has run Awake while a Player-tagged object exists.
 * InstantiateObjectSafely and SetParentSafely share one pattern: reuse or create a SetParentHelper
 * child, then parent the target under it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using VelsaVel.EasyInventory;

public class ExtraFunctions : MonoBehaviour
{
    private static GameObject[] smallGUI;
    private static GameObject[] largeGUI;
    private static GameObject scriptsObject;
    /// <summary>
    /// Collected from the Player-tagged object and its children, inactive ones included; static, so
    /// every instance shares it and the last Awake to run decides its contents.
    /// </summary>
    private static AudioSource[] playerAudio;

    private void Awake()
    {
        GetObjects();
    }

    /// <summary>
    /// Runs once per instance from Awake and overwrites the shared static caches, so scene objects
    /// with these tags must already exist when Awake runs.
    /// </summary>
    private void GetObjects()
    {
        if (GameObject.FindGameObjectsWithTag("SmallGUI") != null)
        {
            smallGUI = GameObject.FindGameObjectsWithTag("SmallGUI");
        }

        if (GameObject.FindGameObjectsWithTag("LargeGUI") != null)
        {
            largeGUI = GameObject.FindGameObjectsWithTag("LargeGUI");
        }

        if (GameObject.FindGameObjectWithTag("Scripts") != null)
        {
            scriptsObject = GameObject.FindGameObjectWithTag("Scripts");
        }

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            playerAudio = GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<AudioSource>(true);
        }
    }

    /// <summary>
    /// This is a square test, not a circle: each axis gap must be strictly below radius. For (0,0)
    /// and (1,0.5) with radius 1, the x gap is 1, which is not below 1, so the result is false.
    /// </summary>
    public static bool Overlap(Vector2 firstPosition, Vector2 secondPosition, float radius)
    {
        bool overlap = false;
        Vector2 difference;
        difference.x = Mathf.Abs(firstPosition.x - secondPosition.x);
        difference.y = Mathf.Abs(firstPosition.y - secondPosition.y);

        if (difference.x < radius && difference.y < radius)
        {
            overlap = true;
        }

        return overlap;
    }


    /// <summary>
    /// Same square test on the two transforms' world positions; z is ignored.
    /// </summary>
    public static bool Overlap(GameObject firstGameObject, GameObject secondGameObject, float radius)
    {
        Vector2 difference;
        difference.x = Mathf.Abs(firstGameObject.transform.position.x - secondGameObject.transform.position.x);
        difference.y = Mathf.Abs(firstGameObject.transform.position.y - secondGameObject.transform.position.y);
        return difference.x < radius && difference.y < radius;
    }

    /// <summary>
    /// Returns the absolute gap per axis, not a signed offset, so (3,1) and (1,4) give (2,3).
    /// </summary>
    public static Vector2 Difference(Vector2 firstPosition, Vector2 secondPosition)
    {
        Vector2 difference;
        difference.x = Mathf.Abs(firstPosition.x - secondPosition.x);
        difference.y = Mathf.Abs(firstPosition.y - secondPosition.y);
        return difference;
    }

    /// <summary>
    /// Covers only direct children, in sibling order; grandchildren are not included.
    /// </summary>
    public static List<GameObject> GetChildren(GameObject parent)
    {
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i) != null)
            {
                children.Add(parent.transform.GetChild(i).gameObject);
            }
        }

        return children;
    }
    
    /// <summary>
    /// GetComponentsInChildren with true walks every descendant, inactive ones too, and includes
    /// the parent's own transform; that transform is filtered out here.
    /// </summary>
    public static List<GameObject> GetAllChildren(GameObject parent)
    {
        List<GameObject> children = new List<GameObject>();
        Transform[] childs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in childs)
        {
            if (trans != null && trans != parent.transform)
            {
                children.Add(trans.gameObject);
            }
        }

        return children;
    }

    /// <summary>
    /// Sets enabled on each cached source, skipping destroyed ones; it writes only when the state
    /// actually differs.
    /// </summary>
    public static void PlayerAudioActive(bool active)
    {
        if (playerAudio != null)
        {
            foreach (AudioSource audio in playerAudio)
            {
                if (audio != null)
                {
                    if (audio.enabled != active)
                    {
                        audio.enabled = active;
                    }
                }
            }
        }
    }

    public static void DropItem(GameObject dropAt, int id)
    {
        ItemDatabase.InstantiateItemPrefab(id ,dropAt.transform.position);
    }
    
    /// <summary>
    /// While a boss fight is in progress, the drop gets the DestroyOnRespawn tag unless the caller
    /// passes false; a null result from the database is returned untagged.
    /// </summary>
    public static Object DropItem(Vector2 dropAt, int id, bool addDestoryTagIfBossFightInProgress = true)
    {
        GameObject dropped = ItemDatabase.InstantiateItemPrefab(id, dropAt);
        if (addDestoryTagIfBossFightInProgress && GameInfo.bossFightInProgress && dropped != null)
        {
            dropped.tag = "DestroyOnRespawn";
        }

        return dropped;
    }

    /// <summary>
    /// Loads the prefab from a Resources path and spawns it with the position and rotation of
    /// dropAt.
    /// </summary>
    public static void DropObject(GameObject dropAt, string path)
    {
        Extras.InstantiateObject(Resources.Load<GameObject>(path), dropAt.transform.position, dropAt.transform.rotation, true);
    }

    /// <summary>
    /// Spawns amount separate items at the same spot; zero or a negative amount drops nothing.
    /// </summary>
    public static void DropItem(GameObject dropAt, int id, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            DropItem(dropAt, id);
        }
    }

    /// <summary>
    /// Mathf.Lerp clamps speed to 0..1 per channel. Callers pass Time.deltaTime * rate each frame,
    /// so the colour closes a fixed fraction of the gap per frame and approaches the target without
    /// landing on it exactly.
    /// </summary>
    public static Color LerpColour(Color from, Color to, float speed)
    {
        Color colour = from;
        colour.r = Mathf.Lerp(colour.r, to.r, speed);
        colour.g = Mathf.Lerp(colour.g, to.g, speed);
        colour.b = Mathf.Lerp(colour.b, to.b, speed);
        colour.a = Mathf.Lerp(colour.a, to.a, speed);
        return colour;
    }
    
    /// <summary>
    /// Builds a z-axis rotation whose angle is the velocity's heading, so +x velocity gives 0° and
    /// +y gives 90°; a zero velocity gives Atan2(0,0) = 0, the identity rotation.
    /// </summary>
    public static Quaternion FaceVelocity(Rigidbody2D rigidbody2d)
    {
        Vector2 velocity = rigidbody2d.velocity;
        return Quaternion.AngleAxis(Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, Vector3.forward);
    }

    /// <summary>
    /// Counts as moving when either axis exceeds 0.5 in magnitude; velocity (0.4, -0.6) is moving,
    /// (0.4, 0.4) is not.
    /// </summary>
    public static bool Moving(Rigidbody2D rigidbody2d)
    {
        Vector2 velocity = rigidbody2d.velocity;
        if (velocity.x > 0.5f || velocity.x < -0.5f)
        {
            return true;
        }

        if (velocity.y > 0.5f || velocity.y < -0.5f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Relies on Extras.InstantiateObject returning a GameObject; any other result becomes null
    /// through the as cast.
    /// </summary>
    public static GameObject InstaniateObject(string path, Vector2 position, Quaternion rotation)
    {
        return Extras.InstantiateObject(Resources.Load<GameObject>(path), position, rotation, true) as GameObject;
    }

    /// <summary>
    /// Searches only the direct children of instaniateOnThis for one carrying SetParentHelper,
    /// reuses the first match, and creates one from Prefabs/SetParentHelper if none exists. The new
    /// object is placed at the given world position and rotation and is then parented under the
    /// helper rather than under instaniateOnThis itself.
    /// </summary>
    public static void InstantiateObjectSafely(string path, Vector2 position, Quaternion rotation, GameObject instaniateOnThis)
    {
        bool foundChild = false;
        GameObject setParentHelper = null;
        List<GameObject> children = GetChildren(instaniateOnThis);
        foreach (GameObject child in children)
        {
            if (child != null)
            {
                if (child.GetComponent<SetParentHelper>() != null)
                {
                    setParentHelper = child.GetComponent<SetParentHelper>().gameObject;
                    foundChild = true;
                    break;
                }
            }
        }

        if (!foundChild)
        {
            GameObject instaniatedObject = InstaniateObject("Prefabs/SetParentHelper", instaniateOnThis.transform.position, instaniateOnThis.transform.rotation);
            instaniatedObject.transform.SetParent(instaniateOnThis.transform);
            // Zeroing local position and rotation and setting unit scale makes the helper match
            // its parent exactly, so anything placed under it inherits the parent's transform
            // unchanged.
            instaniatedObject.transform.localPosition = new Vector3(0, 0, 0);
            instaniatedObject.transform.localScale = new Vector3(1, 1, 1);
            instaniatedObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            setParentHelper = instaniatedObject;
        }

        GameObject toParent = InstaniateObject(path, position, rotation);
        toParent.transform.SetParent(setParentHelper.transform);
    }

    /// <summary>
    /// Same find-or-create helper lookup as InstantiateObjectSafely, but it moves an existing child
    /// under the helper of parent.
    /// </summary>
    public static void SetParentSafely(Transform child, Transform parent, bool worldPositionStays)
    {
        bool foundChild = false;
        GameObject setParentHelper = null;
        List<GameObject> children = GetChildren(parent.gameObject);
        foreach (GameObject attempt in children)
        {
            if (attempt != null)
            {
                if (attempt.GetComponent<SetParentHelper>() != null)
                {
                    setParentHelper = attempt.GetComponent<SetParentHelper>().gameObject;
                    foundChild = true;
                    break;
                }
            }
        }

        if (!foundChild)
        {
            GameObject instaniatedObject = InstaniateObject("Prefabs/SetParentHelper", parent.position, parent.rotation);
            instaniatedObject.transform.SetParent(parent);
            instaniatedObject.transform.localPosition = new Vector3(0, 0, 0);
            instaniatedObject.transform.localScale = new Vector3(1, 1, 1);
            instaniatedObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            setParentHelper = instaniatedObject;
        }

        // worldPositionStays is passed straight to Transform.SetParent: true keeps the child's
        // world pose, false keeps its local values relative to the helper.
        child.SetParent(setParentHelper.transform, worldPositionStays);
    }

    /// <summary>
    /// Detaches child from its whole hierarchy while keeping its world position and its world
    /// rotation rebuilt from local rotations.
    /// </summary>
    public static void UnParentSafely(Transform child)
    {
        Transform parent = child.parent; 
        List<Transform> parents = new List<Transform>();
        Quaternion childRotation = child.localRotation;
        // Collects the ancestors from the nearest parent up to the root, each exactly once.
        while (parent != null)
        {
            if (parent.parent != null)
            {
                parents.Add(parent);
                parent = parent.parent;
            }

            else
            {
                parents.Add(parent);
                parent = null;
            }
        }

        // Multiplying each ancestor's local rotation on the left builds root * ... * parent *
        // child, which is the child's world rotation; scale is not part of the product.
        foreach (Transform trans in parents)
        {
            childRotation = trans.localRotation * childRotation;
        }

        // SetParent with true keeps the world position; the rotation from the product above is
        // then assigned explicitly.
        child.SetParent(null, true);
        child.rotation = childRotation;
    }

    /// <summary>
    /// Adds component-wise with no normalisation, so the result is generally not a unit rotation;
    /// MinusQuaternions does the same with subtraction.
    /// </summary>
    public static Quaternion AddQuaternions(Quaternion a, Quaternion b)
    {
        return new Quaternion()
        {
            x = a.x + b.x, y = a.y + b.y, z = a.z + b.z, w = a.w + b.w
        };
    }
    
    public static Quaternion MinusQuaternions(Quaternion a, Quaternion b)
    {
        return new Quaternion()
        {
            x = a.x - b.x, y = a.y - b.y, z = a.z - b.z, w = a.w - b.w
        };
    }

    /// <summary>
    /// Each overload eases per component with Mathf.Lerp, which clamps speed to 0..1; the two-speed
    /// version lets x and y converge at different rates.
    /// </summary>
    public static Vector2 LerpVector(Vector2 from, Vector2 to, float speed)
    {
        return new Vector2()
        {
            x = Mathf.Lerp(from.x, to.x, speed), y = Mathf.Lerp(from.y, to.y, speed)
        };
    }
    
    public static Vector2 LerpVector(Vector2 from, Vector2 to, float speedX, float speedY)
    {
        return new Vector2()
        {
            x = Mathf.Lerp(from.x, to.x, speedX), y = Mathf.Lerp(from.y, to.y, speedY)
        };
    }

    public static Vector3 LerpVector(Vector3 from, Vector3 to, float speed)
    {
        return new Vector3()
        {
            x = Mathf.Lerp(from.x, to.x, speed), y = Mathf.Lerp(from.y, to.y, speed), z = Mathf.Lerp(from.z, to.z, speed)
        };
    }

    /// <summary>
    /// Returns -1 when the target lies to the left on x, 1 when to the right, and 0 when the x
    /// values are equal; the overloads below apply the same rule.
    /// </summary>
    public static int FindDirection(Transform position, GameObject objectToFollow)
    {
        float current = position.position.x;
        float destination = objectToFollow.transform.position.x;
        int moveDir = 0;

        if (current > destination)
        {
            moveDir = -1;
        }

        else if (current < destination)
        {
            moveDir = 1;
        }

        return moveDir;
    }

    public static int FindDirection(Transform position, Transform objectToFollow)
    {
        // Only this overload guards null, returning 0 so a caller such as Walk applies no
        // horizontal movement.
        if (position == null || objectToFollow == null)
        {
            return 0;
        }
        
        float current = position.position.x;
        float destination = objectToFollow.position.x;
        int moveDir = 0;

        if (current > destination)
        {
            moveDir = -1;
        }

        else if (current < destination)
        {
            moveDir = 1;
        }

        return moveDir;
    }

    public static int FindDirection(Vector2 position, Vector2 locationToGo)
    {
        float current = position.x;
        float destination = locationToGo.x;
        int moveDir = 0;

        if (current > destination)
        {
            moveDir = -1;
        }

        else if (current < destination)
        {
            moveDir = 1;
        }

        return moveDir;
    }

    /// <summary>
    /// Unlike FindDirection there is no zero: ties on an axis resolve to +1, so equal positions
    /// give (1,1).
    /// </summary>
    public static Vector2 FindDirectionVector(Vector2 position, Vector2 locationToGo)
    {
        Vector2 current = position;
        Vector2 destination = locationToGo;
        Vector2 moveDir = new Vector2(0, 0);

        if (current.x > destination.x)
        {
            moveDir.x = -1;
        }

        else
        {
            moveDir.x = 1;
        }

        if (current.y > destination.y)
        {
            moveDir.y = -1;
        }

        else
        {
            moveDir.y = 1;
        }

        return moveDir;
    }

    public static string NewGUID()
    {
        return Guid.NewGuid().ToString();
    }
    
    /// <summary>
    /// Picks one of the sprite's mesh vertices, which are in the sprite's local space, not world
    /// space.
    /// </summary>
    public static Vector2 GetPoint(Sprite withinThis)
    {
        int random = CRandom.Range(0, withinThis.vertices.Length);
        return withinThis.vertices[random];
    }
    
    /// <summary>
    /// Compares the object's local position with each vertex using the square Overlap test and
    /// returns the first within howClose; if none is close enough it logs and falls back to a
    /// random vertex.
    /// </summary>
    public static Vector2 GetPoint(Sprite withinThis, GameObject closeToThis, float howClose = 1)
    {
        Vector2 gameObjectPos = closeToThis.transform.localPosition;
        foreach (Vector2 vertex in withinThis.vertices)
        {
            if (Overlap(gameObjectPos, vertex, howClose))
            {
                return vertex;
            }
        }
        
        Debug.Log("Returning a random vertex because none were found close enough!", closeToThis);
        return withinThis.vertices[CRandom.Range(0, withinThis.vertices.Length)];
    }
    
    /// <summary>
    /// Starts from items[0], so with no non-null entries the first entry, possibly null, is
    /// returned; an empty array throws. The 100000 sentinel means any item with an axis gap at or
    /// above it is not chosen over that default.
    /// </summary>
    public static MonoBehaviour GetClosestItem(Vector2 from, params MonoBehaviour[] items)
    {
        Vector2 closestDistance = new Vector2(100000,100000);
        MonoBehaviour toReturn = items[0];
        
        foreach (MonoBehaviour item in items)
        {
            if (item != null)
            {
                Vector2 difference = new Vector2(Mathf.Abs(from.x - item.transform.position.x), Mathf.Abs(from.y - item.transform.position.y));
                if (CMath.LessThan(difference, closestDistance))
                {
                    closestDistance = difference;
                    toReturn = item;
                }
            }
        }

        return toReturn;
    }
    
    
    /// <summary>
    /// Draws an index from CRandom.Range(0, Count); an empty collection has no valid index.
    /// </summary>
    public static T GetRandomItem<T>(List<T> list)
    {
        return list[CRandom.Range(0, list.Count)];
    }
    
    public static T GetRandomItem<T>(T[] list)
    {
        return list[CRandom.Range(0, list.Length)];
    }
    
    /// <summary>
    /// Wraps to the start after the last element: with 3 items, index 2 gives item 0 and index 0
    /// gives item 1. An empty list still tries index 0 and throws.
    /// </summary>
    public static T GetNextItem<T>(List<T> list, int currentIndex)
    {
        int nextIndex = currentIndex + 1;
        if (nextIndex > list.Count - 1)
        {
            nextIndex = 0;
        }
        return list[nextIndex];
    }
    
    public static T GetNextItem<T>(T[] list, int currentIndex)
    {
        int nextIndex = currentIndex + 1;
        if (nextIndex > list.Length - 1)
        {
            nextIndex = 0;
        }
        return list[nextIndex];
    }

    /// <summary>
    /// Mirrors the object by negating x scale and returns the toggled flag; the bool is passed by
    /// value, so the caller must store the result.
    /// </summary>
    public static bool Flip(GameObject whatToFlip, bool facingRight)
    {
        facingRight = !facingRight;
        Vector3 flipScale = whatToFlip.transform.localScale;
        flipScale.x *= -1;
        whatToFlip.transform.localScale = flipScale;
        return facingRight;
    }
    
    /// <summary>
    /// Same mirroring, but updates the caller's flag in place through ref.
    /// </summary>
    public static void Flip(GameObject whatToFlip, ref bool facingRight)
    {
        facingRight = !facingRight;
        Vector3 flipScale = whatToFlip.transform.localScale;
        flipScale.x *= -1;
        whatToFlip.transform.localScale = flipScale;
    }

    public static Color RandomColour()
    {
        float redValue = CRandom.Range(0f, 1f);
        float greenValue = CRandom.Range(0f, 1f);
        float blueValue = CRandom.Range(0f, 1f);
        
        return new Color(redValue, greenValue, blueValue, 1);
    }

    /// <summary>
    /// Places amountOfPoints points around center[0] at equal angular steps of 2π/amountOfPoints
    /// with a radius drawn from randomRadius.x..y. Only the first center is used, and an empty
    /// center array throws.
    /// </summary>
    public static List<Vector2> GenerateCircle(List<Vector2> currentPoints, int amountOfPoints, float ovalFactor,
        Vector2 randomRadius, bool useOvalFactor = false, params Vector2[] center)
    {
        float angle = 0f;
        float step = 2f * Mathf.PI / amountOfPoints;
        
        float randomRad = CRandom.Range(randomRadius.x, randomRadius.y);
        
        List<Vector2> generated = new List<Vector2>(amountOfPoints);
        
        // Per-point radius change used in oval mode. With 4 points, radius 2 and ovalFactor 1 it
        // is 0.5, so the radii run 1.5, 1.0 for the first half and 1.5, 2.0 for the second.
        float calcOval = randomRad / amountOfPoints;
        // Random choice between the two winding branches below.
        int spins = CRandom.Range(1, 3);
        
        while (generated.Count < amountOfPoints)
        {
            generated.Add(new Vector2());
        }
        
        for (int i = 0; i < generated.Count; i++)
        {
            // The first half of the points shrinks the radius by ovalFactor * calcOval per point
            // and the second half grows it back by the same step.
            if (useOvalFactor)
            {
                if (i >= amountOfPoints / 2)
                {
                    randomRad += ovalFactor * calcOval;
                }
                else
                {
                    randomRad -= ovalFactor * calcOval;
                }
            }
            
            Vector2 point = center[0];
            
            if (spins == 1)
            {
                angle += step;
                point.x += Mathf.Cos(angle) * randomRad;
                point.y += Mathf.Sin(angle) * randomRad;
            }

            else
            {
                // Stepping the angle negatively and subtracting the offsets produces the mirrored
                // traversal of the same shape.
                angle -= step;
                point.x -= Mathf.Cos(angle) * randomRad;
                point.y -= Mathf.Sin(angle) * randomRad;
            }
        
            generated[i] = point;
        }
        
        return generated;
    }

    /// <summary>
    /// Draws from CRandom.Range(1, chances + 1) and succeeds when chance is at least the draw; with
    /// chance equal to chances or larger, any draw from 1 to chances succeeds.
    /// </summary>
    public static bool RandomValue(int chance, int chances)
    {
        int randomValue = CRandom.Range(1, chances + 1);
        if (chance >= randomValue)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Same test with x as chance and y as chances; both are truncated to int, so (2.9, 10.7) acts
    /// as (2, 10).
    /// </summary>
    public static bool RandomValue(Vector2 chances)
    {
        int randomValue = CRandom.Range(1, (int)chances.y + 1);
        if ((int)chances.x >= randomValue)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns first or second depending on whether CRandom.Range(1, 3) gives 1.
    /// </summary>
    public static int RandomInt(int first, int second)
    {
        if (CRandom.Range(1, 3) == 1)
        {
            return first;
        }

        return second;
    }

    /// <summary>
    /// Overwrites horizontal velocity with speed * direction and keeps vertical velocity, so
    /// direction 0 stops horizontal motion. It turns walking audio and the animator bool on but
    /// never off.
    /// </summary>
    public static void Walk(Rigidbody2D rigidbody, int direction, float speed, GameObject walkingAudio, Animator animator = null, string animWalkBool = "Walking")
    {
        rigidbody.velocity = new Vector2 (speed * direction, rigidbody.velocity.y);
        if (walkingAudio != null)
        {
            walkingAudio.gameObject.SetActive (true);
        }

        if (animator != null)
        {
            animator.SetBool (animWalkBool, true);
        }
    }
    
    /// <summary>
    /// Tolerance is inclusive per channel: with buffer 0.1, channels differing by exactly 0.1 still
    /// match.
    /// </summary>
    public static bool ColoursEqual(Color a, Color b, float buffer)
    {
        float aR = Mathf.Abs(a.r - b.r);
        float aG = Mathf.Abs(a.g - b.g);
        float aB = Mathf.Abs(a.b - b.b);
        float aA = Mathf.Abs(a.a - b.a);
        
        if (aR <= buffer && aG <= buffer && aB <= buffer && aA <= buffer)
        {
            return true;
        }
        
        return false;
    }
    
    
    
    /// <summary>
    /// Searches the object and all descendants, inactive included, for a LoaderCollidersOnly-tagged
    /// object and registers only the first one found.
    /// </summary>
    public static void RegisterColliderFully(GameObject objectToRegister)
    {
        Transform[] childTransforms = objectToRegister.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in childTransforms)
        {
            if (child != null && child.gameObject.CompareTag("LoaderCollidersOnly"))
            {
                PerformanceHandler.RegisterColliderLoader(child.gameObject);
                return;
            }
        }
        
        // If none exists, an empty child named Load Tag is created at the object's local origin,
        // tagged, and registered instead.
        GameObject load = new GameObject("Load Tag");
        load.tag = "LoaderCollidersOnly";
        load.transform.parent = objectToRegister.transform;
        load.transform.localPosition = new Vector3(0,0,0);
        PerformanceHandler.RegisterColliderLoader(load);
        return;
    }
    
    /// <summary>
    /// Only the runtime type of enumType is used; the draw becomes an enum value by number, so the
    /// result matches a declared member only when the members are numbered 0 to enumeratorLength -
    /// 1.
    /// </summary>
    public static Enum RandomValue<T>(T enumType, int enumeratorLength)
    {
        int randomValue = CRandom.Range(0, enumeratorLength);
        return (Enum) Enum.ToObject(enumType.GetType(), randomValue);
    }

    /// <summary>
    /// Uses UnityEngine.Object equality and skips null entries, so a null or destroyed a never
    /// matches.
    /// </summary>
    public static bool Equals(Object a, Object[] b)
    {
        bool matches = false;
        foreach (Object item in b)
        {
            if (item != null && a == item)
            {
                matches = true;
                break;
            }
        }
        return matches;
    }

    /// <summary>
    /// True when every value equals allEqual; an empty list gives true.
    /// </summary>
    public static bool Equals(bool allEqual, params bool[] values)
    {
        foreach (bool value in values)
        {
            if (value != allEqual)
            {
                return false;
            }
        }

        return true;
    }
}
