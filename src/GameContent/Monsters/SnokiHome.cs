/*
 * Shelters the Snoki that is this object's first child. When the Snoki is inside the trigger and
 * shelled, it is hidden a second later, healed every two seconds while inside, and released once
 * full. check, reset and inHome are shared by the trigger callbacks, Update and the regen loop,
 * and all three clear when the Snoki leaves.
 */
using UnityEngine;

public class SnokiHome : MonoBehaviour
{
    //snoki settings.
    public int healthRegen = 15;
    GameObject snoki;
    SnokiController controller;
    SnokiHealth health;
    MobCheck attackble;
    bool inHome, check, reset;

    private void Start()
	{
        snoki = transform.GetChild(0).gameObject;
        controller = snoki.GetComponent<SnokiController>();
        health = snoki.GetComponent<SnokiHealth>();
        attackble = snoki.GetComponent<MobCheck>();
        Invoke(nameof(HealthRegen), 2f);
	}

	private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == snoki) {
            check = true;
        }
    }

	private void Update()
	{
        // reset stops Disable from being scheduled again every frame while the Snoki stays inside.
        if (check && controller.shelled && !reset) {
            inHome = true;
            Invoke(nameof(Disable), 1.0f);
            reset = true;
        }
    }

	private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == snoki) {
            reset = false;
            check = false;
            inHome = false;
        }
    }

    private void HealthRegen()
    {
        // Example with regen 15 and starting health 100: 80 becomes 95 and then 110, and the next
        // tick calls Reset.
        if (inHome && health.currentHealth < health.startingHealth)
        {
            health.currentHealth += healthRegen;
        } else if (inHome)
        {
            Reset();
        }
        Invoke(nameof(HealthRegen), 2f);
	}

    void Disable()
    {
        attackble.enabled = false;
        snoki.SetActive(false);
    }

    void Reset()
    {
        controller.shelled = false;
        controller.Allowed = true;
        attackble.enabled = true;
        snoki.SetActive(true);
        controller.goB = true;
        CancelInvoke(nameof(Reset));
    }
}
