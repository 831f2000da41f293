/*
 * One second after Awake, fades SlimebitRenderer toward clear every frame and, once only via
 * NotUsed, destroys Slimebit 2.2 seconds later.
 */
using UnityEngine;

public class FadeoutObject : MonoBehaviour
{
	public GameObject Slimebit;
	public SpriteRenderer SlimebitRenderer;
	bool Allowed = false;
	bool NotUsed = true;

	void Awake()
	{
		Invoke("FadeOut", 1.0f);
	}

	void Update()
	{
		if (Allowed)
			if (NotUsed)
			{
				Destroy(Slimebit, 2.2f);
				NotUsed = false;
			}

		if (Allowed)
			SlimebitRenderer.color = Color.Lerp(SlimebitRenderer.color, Color.clear, Time.deltaTime * 2);
	}

	void FadeOut()
	{
		Allowed = true;
	}
}
