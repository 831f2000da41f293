/*
 * Loads the Menu scene as soon as this object starts.
 */
using UnityEngine;

public class SplashScreenHelper : MonoBehaviour
{
	protected void Start()
	{
		SceneManager.LoadScene("Menu");
	}
}
