/*
 * Eases the object's rotation toward the last point clicked with the left mouse button; before any
 * click it aims at the world origin.
 */
using UnityEngine;

public class FaceMouse : MonoBehaviour {

    public float speed = 1.5f;
    private Vector3 mousePos;


    void Update() {
        if(Input.GetMouseButton(0)) {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Vector3.forward, mousePos - transform.position), Time.deltaTime * speed);
    }
}
