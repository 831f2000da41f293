/*
 * On Start it finds the object tagged Player, then destroys any other object that enters this
 * trigger and whose name contains whatToDestroy.
 */
using UnityEngine;


    public class DestroyGameObject : MonoBehaviour
    {
        GameObject Player;

        public string whatToDestroy;

        void Start()
        {
            Player = GameObject.FindGameObjectWithTag("Player");

        }

        void OnTriggerEnter2D(Collider2D other)
        {
        if (other.gameObject != Player)
        {
            if (other.gameObject.name.Contains(whatToDestroy))
            {
                Destroy(other.gameObject);
            }
        }
    }

    }
