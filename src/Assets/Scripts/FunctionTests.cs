/*
 * Starting from Awake, prints five numbered messages one second apart, so the last appears about
 * five seconds in; the other callbacks are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FunctionTests : MonoBehaviour {

    private void Awake() {
        StartCoroutine(this.Test()); 
    }

    private void Start() {
        
    }

    private void OnEnable() {
 
    }

    private void FixedUpdate() {
  
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// These are scaled-time waits, so lowering Time.timeScale delays the prints.
    /// </summary>
    IEnumerator Test()
    {
        yield return new WaitForSeconds(1f);
        print("First...");
        yield return new WaitForSeconds(1f);
        print("Second...");
        yield return new WaitForSeconds(1f);
        print("Third...");
        yield return new WaitForSeconds(1f);
        print("Fourth...");
        yield return new WaitForSeconds(1f);
        print("Fifth...");
    }
}
