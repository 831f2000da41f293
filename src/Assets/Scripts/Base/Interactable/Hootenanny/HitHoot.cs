/*
 * Makes a drop-through ground: an edge collider that the player collides with only while
 * playerHitCheck is inside a trigger zone built above the edge, and that is switched off on a
 * drop-jump. GenerateZone runs from Awake, or by hand with fullGen. It moves the edge to a child
 * object on layer 31 and builds the polygon zone from the edge points. Update then toggles the
 * edge every frame from inZone and the cool flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitHoot : MonoBehaviour
{
    private bool inZone;
    private bool cool = true;

    [SerializeField] private EdgeCollider2D ground;
    [SerializeField] private PolygonCollider2D zone;
    [SerializeField] private bool generated;

    public bool mobsCanInteract;

    void Awake()
    {
        GenerateZone();
    }

    void Update()
    {
        // A drop-jump disables the edge for 0.3 seconds. inZone is also cleared, so the edge stays
        // off after the cooldown until playerHitCheck leaves the zone and enters it again.
        if (GameInfo.playerScript.IsAllowed && inZone && cool && InputManager.Player.DropJump)
        {
            cool = false;
            inZone = false;
            PlayerCollision(false);
            Invoke("Cool", 0.3f);
        }
        else if (inZone && cool)
        {
            PlayerCollision(true);
        }
        else if (cool)
        {
                PlayerCollision(false);
        }
    }

    private void PlayerCollision(bool collide)
    {
        // Writes only when the requested state differs from the current one.
        if (ground.enabled != collide)
            ground.enabled = collide;
    }

    private void Cool()
    {
        cool = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.playerHitCheck)
        {
            inZone = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.playerHitCheck)
        {
            inZone = false;
        }
    }

    public void GenerateZone(bool fullGen = false)
    {
        // Generation happens only once: any child, or a true generated flag (which is serialized),
        // skips it.
        if (transform.childCount > 0 || generated == true)
            return;

        if (ground == null)
            ground = GetComponent<EdgeCollider2D>();

        if (zone == null)
        {
            if (GetComponent<PolygonCollider2D>() != null)
            {
                zone = GetComponent<PolygonCollider2D>();
            }
            else
            {
                zone = gameObject.AddComponent<PolygonCollider2D>();
            }
        }
        zone.isTrigger = true;

        // Outside play mode without fullGen, the zone is built from this object's own edge
        // collider and nothing is moved.
        if (Application.isPlaying || fullGen == true)
        {
            gameObject.layer = 0;

            generated = true;
            GameObject newGround = new GameObject("Ground", typeof(EdgeCollider2D));
            newGround.GetComponent<EdgeCollider2D>().points = ground.points;
            newGround.transform.parent = transform;
            newGround.transform.localPosition = new Vector3(0, 0, 0);
            newGround.transform.localScale = new Vector3(1, 1, 1);
            newGround.layer = 31;
            ground = newGround.GetComponent<EdgeCollider2D>();

            // The original edge collider is removed, leaving the child's copy as the ground that
            // Update toggles.
            DestroyImmediate(GetComponent<EdgeCollider2D>(), true);

            // The mob copy reuses the same points and layer and gets an IgnoreCollisionPlayer
            // component with ignoreDoggie set.
            if (mobsCanInteract)
            {
                GameObject mobGround = new GameObject("Mob Ground", typeof(EdgeCollider2D));
                mobGround.GetComponent<EdgeCollider2D>().points = ground.points;
                mobGround.transform.parent = transform;
                mobGround.transform.localPosition = new Vector3(0, 0, 0);
                mobGround.transform.localScale = new Vector3(1, 1, 1);
                mobGround.layer = 31;
                _ = mobGround.AddComponent<IgnoreCollisionPlayer>().ignoreDoggie = true;
            }
        }

        List<Vector2> points = new List<Vector2>();
        Vector2[] groundPoints = ground.points;

        for (int i = 0; i < groundPoints.Length; i++)
        {
            Vector2 elem = groundPoints[i];
            GameObject tempObject = new GameObject();
            tempObject.SetParent(this.gameObject);
            tempObject.transform.localPosition = groundPoints[i];
            tempObject.SetParent(null);
            // Each offset is applied in world space and converted back to local space; with no
            // rotation and a y scale of 2, a point at local y 0 becomes 1.04 on the top line.
            tempObject.transform.position = new Vector2(tempObject.transform.position.x, tempObject.transform.position.y + 2.08f);
            tempObject.SetParent(this.gameObject);
            groundPoints[i].y = tempObject.transform.localPosition.y;

            points.Add(groundPoints[i]);

            DestroyImmediate(tempObject);
        }
        groundPoints = ground.points;
        for (int i = groundPoints.Length - 1; i >= 0; i--)
        {
            Vector2 elem = groundPoints[i];
            GameObject tempObject = new GameObject();
            tempObject.SetParent(this.gameObject);
            tempObject.transform.localPosition = groundPoints[i];
            tempObject.SetParent(null);
            tempObject.transform.position = new Vector2(tempObject.transform.position.x, tempObject.transform.position.y + 0.88f);
            tempObject.SetParent(this.gameObject);
            groundPoints[i].y = tempObject.transform.localPosition.y;

            points.Add(groundPoints[i]);

            DestroyImmediate(tempObject);
        }
        zone.points = points.ToArray();
    }
}
