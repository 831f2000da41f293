/*
 * Declares an empty component class with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class AnalyticsHelper : MonoBehaviour {
	
}
