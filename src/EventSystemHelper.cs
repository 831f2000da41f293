/*
 * Fetches the EventSystem on its own GameObject at Start and stores it in a private field.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventSystemHelper : MonoBehaviour
{
    private EventSystem system;

    void Start()
    {
        this.system = GetComponent<EventSystem>();
    }

    void Update()
    {
        
    }
}
