/*
 * Moves a flock of child birds right at a fixed horizontal speed and keeps vertical velocity,
 * using the scene sprite's bounds as the visible area. Start gathers every descendant transform
 * and sprite, then starts two self-rescheduling timers. One shows each bird's sprite only while
 * the bird is inside the bounds. The other, every checkPositionTime, sends the flock back to its
 * starting position once no bird is left in bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdV : MonoBehaviour {
    Rigidbody2D rigidbody2d;
    public float speed;
    public float checkPositionTime = 3f;
    public SpriteRenderer scene;
    public List<Transform> birds = new List<Transform>();
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    public Transform[] kids;
    Vector2 respawnPosition;
    int birdsInBounds;
    void Start() {
        rigidbody2d = GetComponent<Rigidbody2D>();
        respawnPosition = (Vector2)transform.position;
        // GetComponentsInChildren includes this transform, so it is skipped and only descendants
        // count as birds.
        kids = GetComponentsInChildren<Transform>();
        foreach (var k in kids) {
            if (k != null && k != transform) {
                birds.Add(k.transform);
                sprites.Add(k.GetComponent<SpriteRenderer>());
            }
        }
        birdsInBounds = birds.Count;
        Invoke("EnableCheck", 0.5f);
        Invoke("PositionCheck", checkPositionTime);
    }
    void FixedUpdate() {
        rigidbody2d.velocity = new Vector2(speed, rigidbody2d.velocity.y);
    }
    void EnableCheck() {
        foreach (var s in sprites) {
            if (s != null) {
                s.enabled = scene.bounds.Contains(s.transform.position);
            }
        }
        Invoke("EnableCheck", 0.1f);
    }
    void PositionCheck() {
        // Each bird that is destroyed or outside the bounds takes one off the count. With 5 birds
        // all outside, it reaches 0 and the flock is moved back.
        for (int i = 0; i < birds.Count; i++) {
            if (birds[i] != null) {
                Vector2 pos = birds[i].position;
                if (!scene.bounds.Contains(pos)) {
                    birdsInBounds--;
                }
            } else {
                birdsInBounds--;
            }
        }
        if (birdsInBounds <= 0) {
            transform.position = respawnPosition;
        }
        // The count is reset to the full flock size before the next check.
        birdsInBounds = birds.Count;
        Invoke("PositionCheck", checkPositionTime);
    }
}
