using System.Collections.Generic;
using UnityEngine;

/// Animator bools saver
public class AnimatorBools : MonoBehaviour
{
    /// Bools that need to be saved
    public List<string> savableBools = new List<string>();
    /// Animator bools
    public List<bool> boolsSave = new List<bool>();

    /// Animator animation controller
    private Animator anim;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    /// Gets animator bools
    public void GetBools() {
        // Rebuilt from empty so each value sits at the same index as its name.
        boolsSave.Clear(); // Clears saved values
        foreach (var item in savableBools) // Loops through bool names
        {
            boolsSave.Add(anim.GetBool(item)); // Saves bool names value
        }
    }

    /// Sets animator bools
    public void SetBools() {
        // Pairs names and values by index, so savableBools must keep the order and count it had
        // when GetBools last ran.
        for (int i = 0; i < boolsSave.Count; i++) { // Loops through saved bool names
            anim.SetBool(savableBools[i], boolsSave[i]); // Applies previous values
        }
    }
}
