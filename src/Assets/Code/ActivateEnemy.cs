/*
 * Brings in a waiting enemy when the player enters this trigger. The enemy is moved to the local
 * point (SpawnX, SpawnY) and switched on, and its placeholder is hidden. The wake sound object is
 * enabled for one second.
 */
using UnityEngine;

public class ActivateEnemy : MonoBehaviour
{
    public GameObject Enemy;

    public GameObject EnemyPlaceholder;

    public GameObject EnemyAwakeAound;

    public float SpawnX;

    public float SpawnY;

    private GameObject player;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerEnter2D(Collider2D BoxCollider2D)
    {
        // An enemy that is already active is skipped, so it is not teleported back to the spawn
        // point.
        if (BoxCollider2D.gameObject == player && !Enemy.activeInHierarchy)
        {
            Enemy.transform.localPosition = new Vector2(SpawnX, SpawnY);
            EnemyAwakeAound.SetActive(value: true);
            Invoke("RebootAudio", 1f);
            Enemy.SetActive(value: true);
            EnemyPlaceholder.SetActive(value: false);
        }
    }

    private void RebootAudio()
    {
        EnemyAwakeAound.SetActive(value: false);
    }
}
