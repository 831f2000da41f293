/*
 * Holds two groups of sprite renderers that SkyManager recolours. The entity registers on Start
 * and deregisters on destroy, and UpdateValues gives every day renderer one colour and every night
 * renderer another. A null list is skipped.
 */
using UnityEngine;

public class SkyEntity : MonoBehaviour 
{
	[SerializeField] protected System.Collections.Generic.List<SpriteRenderer> dayRenderers = new System.Collections.Generic.List<SpriteRenderer>();
	[SerializeField] protected System.Collections.Generic.List<SpriteRenderer> nightRenderers = new System.Collections.Generic.List<SpriteRenderer>();

	protected void Start()
	{
		SkyManager.Register(this);
	}

	protected void OnDestroy()
	{
		SkyManager.Deregister(this);
	}

	internal void UpdateValues(Color dayColor, Color nightColor)
	{
		dayRenderers?.ForEach(renderer => { renderer.color = dayColor; });
		nightRenderers?.ForEach(renderer => { renderer.color = nightColor; });
	}
}
