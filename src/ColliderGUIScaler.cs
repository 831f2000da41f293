/*
 * Resizes every BoxCollider on the object each frame in proportion to the screen size, measured
 * against a reference size in scale. Sizes are captured once, on the first Update, and every new
 * size scales those originals, so the scaling never compounds.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class ColliderGUIScaler : MonoBehaviour
{
    [Header("Note: This is for 100x555 screens in the editor.")]
    public Vector2 scale = new Vector2(1100, 655);
    private BoxCollider[] colls;
    private Vector3[] vanillaSizes;

    void Update()
    {
        this.DataCheck();
        for (int i = 0; i < this.colls.Length; i++)
        {
            BoxCollider coll = colls[i];
            if (coll != null)
            {
                // x and y scale by screen over reference and z stays the same; e.g. an original x
                // of 100, a 2200-pixel-wide screen and a scale.x of 1100 give 200.
                Vector3 currentScale = new Vector3(this.vanillaSizes[i].x * (Screen.width / this.scale.x), this.vanillaSizes[i].y * (Screen.height / this.scale.y), this.vanillaSizes[i].z);
                if(coll.size != currentScale)
                {
                    coll.size = currentScale;
                }
            }
        }
    }

    void DataCheck()
    {
        if (this.colls == null)
        {
            this.colls = base.GetComponents<BoxCollider>();
            List<Vector3> vanillaSizesList = new List<Vector3>();
            foreach (BoxCollider coll in this.colls)
            {
                if (coll != null)
                {
                    vanillaSizesList.Add(coll.size);
                }
            }
            this.vanillaSizes = vanillaSizesList.ToArray();
        }
    }
}
