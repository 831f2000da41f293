/*
 * Shows a saved character's look for one account slot by turning on one child object per feature
 * and tinting the body and shoe parts. When the object is enabled, SyncParts reads the slot's
 * customization file with a BinaryFormatter and maps each stored enum value to an array index for
 * the Set* helpers. If no file exists, Default applies a fixed look instead. The body and shoe
 * colour targets are gathered lazily into lists, either SpriteRenderers or UI Images depending on
 * the image flag, and those lists persist between calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CCSlotTree : MonoBehaviour
{
	/// <summary>
	/// Public arrays are serialized by Unity, so the sizes in these initializers only hold until
	/// inspector values replace them.
	/// </summary>
	[Space(6)] public GameObject[] bodies = new GameObject[5];
	/// <summary>
	/// Filled lazily from bodies when image is false. A null entry is possible if a body has no
	/// SpriteRenderer, which is why the colour loops check for null.
	/// </summary>
	private List<SpriteRenderer> bodyRenderers = new List<SpriteRenderer>();
	private List<Image> bodyImages = new List<Image>();
	public GameObject[] eyes = new GameObject[18];
	public GameObject[] mustaches = new GameObject[7];
	public GameObject[] mouths = new GameObject[13];
	public GameObject[] beards = new GameObject[7];
	public GameObject[] shoes = new GameObject[10];
	private List<SpriteRenderer> shoeRenderers = new List<SpriteRenderer>();
	private List<Image> shoeImages = new List<Image>();
	/// <summary>
	/// Selects the colour target type: false tints SpriteRenderers, true tints UI Images. Only the
	/// matching pair of lists is ever filled.
	/// </summary>
	public bool image;
	/// <summary>
	/// Account slot whose saved data is read. Changing it has no effect until SyncParts runs again.
	/// </summary>
	public int slot;

	/// <summary>
	/// Recomputed on every access, so it always follows the current slot value.
	/// </summary>
	private string path => SData.SpecificAccountDataPath(slot) + "Character Customization Data.secure";

	/// <summary>
	/// Runs on every enable, so re-showing the object picks up data saved since it was last shown.
	/// </summary>
	private void OnEnable()
	{
		SyncParts();
	}

	/// <summary>
	/// Deserializes the whole CCData record, then applies body, colours, face parts and shoes in
	/// that order. The caches are built before the switches so the colour loops that follow them
	/// have targets.
	/// </summary>
	public void SyncParts() //syncs parts to player's saved slot's settings.
	{
		if (File.Exists(path))
		{
			var bf = new BinaryFormatter();
			// The binder is set before Deserialize so type resolution for the stored data goes
			// through it.
			bf.Binder = new StatsAndAchievements.SaveDataBinder();
			var file = File.Open(path, FileMode.Open);
			var storage = (CCData)bf.Deserialize(file);
			file.Close();
			// The caches are rebuilt only when their count differs from the array length. Contains
			// stops a repeat call from adding the same component twice.
			if (!image && bodyRenderers.Count != bodies.Length)
			{
				foreach (var body in bodies)
					if (!bodyRenderers.Contains(body.GetComponent<SpriteRenderer>()))
						bodyRenderers.Add(body.GetComponent<SpriteRenderer>());
			}

			if (image && bodyImages.Count != bodies.Length)
			{
				foreach (var body in bodies)
					if (!bodyImages.Contains(body.GetComponent<Image>()))
						bodyImages.Add(body.GetComponent<Image>());
			}

			// Each enum member maps to a zero-based index one lower than its number, for example
			// Body.Body3 gives SetBody(2). A value with no case leaves the current body active.
			switch (storage.body)
			{
				case Body.Body1:
					SetBody(0);

					break;
				case Body.Body2:
					SetBody(1);

					break;
				case Body.Body3:
					SetBody(2);

					break;
				case Body.Body4:
					SetBody(3);

					break;
				case Body.Body5:
					SetBody(4);

					break;
				case Body.Body6:
					SetBody(5);

					break;
				case Body.Body7:
					SetBody(6);

					break;
				case Body.Body8:
					SetBody(7);

					break;
			}

			// Each cached target gets the same stored colour, so all body variants share one tint
			// whatever body is active.
			foreach (var sprite in bodyRenderers)
				if (sprite != null)
					sprite.color = storage.bodyColour.color;

			foreach (var sprite in bodyImages)
				if (sprite != null)
					sprite.color = storage.bodyColour.color;

			switch (storage.eyes)
			{
				case Eyes.Eyes1:
					SetEyes(0);

					break;
				case Eyes.Eyes2:
					SetEyes(1);

					break;
				case Eyes.Eyes3:
					SetEyes(2);

					break;
				case Eyes.Eyes4:
					SetEyes(3);

					break;
				case Eyes.Eyes5:
					SetEyes(4);

					break;
				case Eyes.Eyes6:
					SetEyes(5);

					break;
				case Eyes.Eyes7:
					SetEyes(6);

					break;
				case Eyes.Eyes8:
					SetEyes(7);

					break;
				case Eyes.Eyes9:
					SetEyes(8);

					break;
				case Eyes.Eyes10:
					SetEyes(9);

					break;
				case Eyes.Eyes11:
					SetEyes(10);

					break;
				case Eyes.Eyes12:
					SetEyes(11);

					break;
				case Eyes.Eyes13:
					SetEyes(12);

					break;
				case Eyes.Eyes14:
					SetEyes(13);

					break;
				case Eyes.Eyes15:
					SetEyes(14);

					break;
				case Eyes.Eyes16:
					SetEyes(15);

					break;
				case Eyes.Eyes17:
					SetEyes(16);

					break;
				case Eyes.Eyes18:
					SetEyes(17);

					break;
				case Eyes.Eyes19:
					SetEyes(18);

					break;
				case Eyes.Eyes20:
					SetEyes(19);

					break;
				case Eyes.Eyes21:
					SetEyes(20);

					break;
				case Eyes.Eyes22:
					SetEyes(21);

					break;
				case Eyes.Eyes23:
					SetEyes(22);

					break;
			}

			// None maps to -1, which SetMustache treats as hiding every mustache.
			switch (storage.mustache)
			{
				case Mustache.None:
					SetMustache(-1);

					break;
				case Mustache.Mustache1:
					SetMustache(0);

					break;
				case Mustache.Mustache2:
					SetMustache(1);

					break;
				case Mustache.Mustache3:
					SetMustache(2);

					break;
				case Mustache.Mustache4:
					SetMustache(3);

					break;
				case Mustache.Mustache5:
					SetMustache(4);

					break;
				case Mustache.Mustache6:
					SetMustache(5);

					break;
				case Mustache.Mustache7:
					SetMustache(6);

					break;
				case Mustache.Mustache8:
					SetMustache(7);

					break;
				case Mustache.Mustache9:
					SetMustache(8);

					break;
				case Mustache.Mustache10:
					SetMustache(9);

					break;
			}

			switch (storage.mouth)
			{
				case Mouth.Mouth1:
					SetMouth(0);

					break;
				case Mouth.Mouth2:
					SetMouth(1);

					break;
				case Mouth.Mouth3:
					SetMouth(2);

					break;
				case Mouth.Mouth4:
					SetMouth(3);

					break;
				case Mouth.Mouth5:
					SetMouth(4);

					break;
				case Mouth.Mouth6:
					SetMouth(5);

					break;
				case Mouth.Mouth7:
					SetMouth(6);

					break;
				case Mouth.Mouth8:
					SetMouth(7);

					break;
				case Mouth.Mouth9:
					SetMouth(8);

					break;
				case Mouth.Mouth10:
					SetMouth(9);

					break;
				case Mouth.Mouth11:
					SetMouth(10);

					break;
				case Mouth.Mouth12:
					SetMouth(11);

					break;
				case Mouth.Mouth13:
					SetMouth(12);

					break;
				case Mouth.Mouth14:
					SetMouth(13);

					break;
				case Mouth.Mouth15:
					SetMouth(14);

					break;
				case Mouth.Mouth16:
					SetMouth(15);

					break;
				case Mouth.Mouth17:
					SetMouth(16);

					break;
				case Mouth.Mouth18:
					SetMouth(17);

					break;
			}

			switch (storage.beard)
			{
				case Beard.None:
					SetBeard(-1);

					break;
				case Beard.Beard1:
					SetBeard(0);

					break;
				case Beard.Beard2:
					SetBeard(1);

					break;
				case Beard.Beard3:
					SetBeard(2);

					break;
				case Beard.Beard4:
					SetBeard(3);

					break;
				case Beard.Beard5:
					SetBeard(4);

					break;
				case Beard.Beard6:
					SetBeard(5);

					break;
				case Beard.Beard7:
					SetBeard(6);

					break;
				case Beard.Beard8:
					SetBeard(7);

					break;
				case Beard.Beard9:
					SetBeard(8);

					break;
			}

			// Same lazy caching as for bodies, done here just before the shoe switch and colour
			// loops.
			if (!image && shoeRenderers.Count != shoes.Length)
			{
				foreach (var shoe in shoes)
					if (!shoeRenderers.Contains(shoe.GetComponent<SpriteRenderer>()))
						shoeRenderers.Add(shoe.GetComponent<SpriteRenderer>());
			}

			if (image && shoeImages.Count != shoes.Length)
			{
				foreach (var shoe in shoes)
					if (!shoeImages.Contains(shoe.GetComponent<Image>()))
						shoeImages.Add(shoe.GetComponent<Image>());
			}

			// Unlike the other features, shoes are passed as the enum's number itself, not number
			// minus one, because SetShoes converts it to an array pair.
			switch (storage.shoes)
			{
				case Shoes.Shoes1:
					SetShoes(1);

					break;
				case Shoes.Shoes2:
					SetShoes(2);

					break;
				case Shoes.Shoes3:
					SetShoes(3);

					break;
				case Shoes.Shoes4:
					SetShoes(4);

					break;
				case Shoes.Shoes5:
					SetShoes(5);

					break;
				case Shoes.Shoes6:
					SetShoes(6);

					break;
				case Shoes.Shoes7:
					SetShoes(7);

					break;
				case Shoes.Shoes8:
					SetShoes(8);

					break;
				case Shoes.Shoes9:
					SetShoes(9);

					break;
				case Shoes.Shoes10:
					SetShoes(10);

					break;
			}

			foreach (var sprite in shoeRenderers)
				if (sprite != null)
					sprite.color = storage.shoesColour.color;

			foreach (var sprite in shoeImages)
				if (sprite != null)
					sprite.color = storage.shoesColour.color;
		}
		else // there were no data, so it will display the details of the 'default' character.
		{
			Default();
		}
	}

	/// <summary>
	/// Applies the fallback look: the first body, first eyes, no mustache, mouth index 3, no beard
	/// and the first shoe pair, tinted with CColor defaults. Like SyncParts, it builds the caches
	/// on first use so it works even when called on its own.
	/// </summary>
	public void Default() //default character data
	{
		if (!image && bodyRenderers.Count != bodies.Length)
		{
			foreach (var body in bodies)
				if (!bodyRenderers.Contains(body.GetComponent<SpriteRenderer>()))
					bodyRenderers.Add(body.GetComponent<SpriteRenderer>());
		}

		if (image && bodyImages.Count != bodies.Length)
		{
			foreach (var body in bodies)
				if (!bodyImages.Contains(body.GetComponent<Image>()))
					bodyImages.Add(body.GetComponent<Image>());
		}

		SetBody(0);
		foreach (var sprite in bodyRenderers)
			if (sprite != null)
				sprite.color = CColor.CCBodyNormal;

		foreach (var sprite in bodyImages)
			if (sprite != null)
				sprite.color = CColor.CCBodyNormal;

		SetEyes(0);
		SetMustache(-1);
		SetMouth(3);
		SetBeard(-1);

		if (!image && shoeRenderers.Count != shoes.Length)
		{
			foreach (var shoe in shoes)
				if (!shoeRenderers.Contains(shoe.GetComponent<SpriteRenderer>()))
					shoeRenderers.Add(shoe.GetComponent<SpriteRenderer>());
		}

		if (image && shoeImages.Count != shoes.Length)
		{
			foreach (var shoe in shoes)
				if (!shoeImages.Contains(shoe.GetComponent<Image>()))
					shoeImages.Add(shoe.GetComponent<Image>());
		}

		SetShoes(1);
		foreach (var sprite in shoeRenderers)
			if (sprite != null)
				sprite.color = CColor.CCShoesNormal;

		foreach (var sprite in shoeImages)
			if (sprite != null)
				sprite.color = CColor.CCShoesNormal;
	}

	/// <summary>
	/// Shows only bodies[index]. The loop sets every entry's active state to whether its position
	/// equals index, so any previous choice is turned off. index must lie within the array.
	/// </summary>
	private void SetBody(int index)
	{
		bodies[index].SetActiveSafe(true);
		for (var i = 0; i < bodies.Length; i++) bodies[i].SetActiveSafe(false || i == index);
	}

	private void SetEyes(int index)
	{
		eyes[index].SetActiveSafe(true);
		for (var i = 0; i < eyes.Length; i++) eyes[i].SetActiveSafe(false || i == index);
	}

	/// <summary>
	/// -1 means no mustache: every entry is deactivated and none is indexed. Any other value shows
	/// just that entry.
	/// </summary>
	private void SetMustache(int index)
	{
		if (index != -1)
		{
			mustaches[index].SetActiveSafe(true);
			for (var i = 0; i < mustaches.Length; i++) mustaches[i].SetActiveSafe(false || i == index);
		}
		else
		{
			for (var i = 0; i < mustaches.Length; i++) mustaches[i].SetActiveSafe(false);
		}
	}

	private void SetMouth(int index)
	{
		mouths[index].SetActiveSafe(true);
		for (var i = 0; i < mouths.Length; i++) mouths[i].SetActiveSafe(false || i == index);
	}

	/// <summary>
	/// Same -1 convention as SetMustache.
	/// </summary>
	private void SetBeard(int index)
	{
		if (index != -1)
		{
			beards[index].SetActiveSafe(true);
			for (var i = 0; i < beards.Length; i++) beards[i].SetActiveSafe(false || i == index);
		}
		else
		{
			for (var i = 0; i < beards.Length; i++) beards[i].SetActiveSafe(false);
		}
	}

	/// <summary>
	/// Takes a 1-based pair number and shows two adjacent entries. For example, 1 becomes 2 then 1,
	/// showing shoes[1] and shoes[0], and 3 becomes 5, showing shoes[5] and shoes[4].
	/// </summary>
	private void SetShoes(int index)
	{
		index *= 2; //(in the enum)
		index--; //we start from 1
		// Each shoe's active state comes from comparing it with the two chosen entries, so all
		// other shoes are turned off in the same pass.
		foreach (var shoe in shoes)
			shoe.SetActiveSafe(shoe.EqualsAny(shoes[index], shoes[index - 1]));
	}
}
