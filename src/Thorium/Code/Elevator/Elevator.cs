using UnityEngine;

// The mine elevator: StartElevator (ElevatorButton) sends it to the other end of its track at its speed.
// Registered with GameData, which saves speed, moving and target position by the guid of its BaseGameObejct.
public class Elevator : MonoBehaviour
{
    public float speed = 4f;
    public bool moving;
    public Vector3 targetPosition;
    public Transform otherEnd;

    Vector3 startPosition;
    Vector3 endPosition;

    void Awake()
    {
        startPosition = transform.position;
        endPosition = otherEnd != null ? otherEnd.position : startPosition;
        targetPosition = startPosition;
    }

    void Start()
    {
        if (GameData.instance != null)
            GameData.instance.RegisterElevator(gameObject);
    }

    public void StartElevator()
    {
        if (moving)
            return;

        targetPosition = transform.position == endPosition ? startPosition : endPosition;
        moving = true;
    }

    void FixedUpdate()
    {
        // Stopped away from its target: the target came from a saved game, where it had already arrived.
        if (!moving)
        {
            if (transform.position != targetPosition)
                transform.position = targetPosition;
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.fixedDeltaTime);
        if (transform.position == targetPosition)
            moving = false;
    }
}
