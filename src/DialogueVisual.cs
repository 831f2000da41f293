using UnityEngine;
using VelsaVel.Utilities;

namespace VelsaVel.EasyDialogue
{
	/// <summary>
	/// Identifier object storing an <see cref="ID"/>, <see cref="Name"/>, and <see cref="Icon"/> value.
	/// </summary>
	[System.Serializable]
	public class DialogueVisual : IEnumCodeValue
	{
		/// <summary>
		/// Value which indicates the display icon of <see langword="this"/>, in dialogue bars.<br />
		/// Separate to space-bounded values.
		/// </summary>
		[SerializeField] protected Sprite icon;
		
		/// <inheritdoc />
		public int ID => id;

		/// <inheritdoc />
		public string Name => name;
		
		/// <summary>
		/// The same as <see cref="Name"/>, but without any 'special' (spacing, ASCII) characters.
		/// </summary>
		public string SafeName
			=> name != null && name != "" ? name.RemoveSpecialCharacters() : "NULL";
		
		/// <summary>
		/// Formatted value, using <see cref="ID"/> and <see cref="Name"/> ('(#) NAME').
		/// </summary>
		public string ListName
			=> $"({ID}) {Name}";
		
		/// <summary>
		/// Value which indicates the display icon of <see langword="this"/>, in dialogue bars.<br />
		/// Separate to space-bounded values.
		/// </summary>
		public Sprite Icon => icon;

		/// <summary>
		/// Unique identifying integer value of <see langword="this"/>.<br />
		/// This value <b>must</b> be unique for every existing instance, to avoid forced in-editor corrections.
		/// </summary>
		[SerializeField] protected int id = 1;
		/// <summary>
		/// Name/title of <see langword="this"/>.
		/// </summary>
		[SerializeField] protected string name = "";

		/// <summary>
		/// Constructor for a new instance of <see langword="this"/>.
		/// </summary>
		/// <param name="id">
		/// Value of <see cref="ID"/>.
		/// </param>
		/// <param name="name">
		/// Value of <see cref="Name"/>.
		/// </param>
		/// <param name="icon">
		/// Value of <see cref="Icon"/>.
		/// </param>
		public DialogueVisual(int id, string name, Sprite icon)
		{
			// Nothing is validated here. IsConflicting treats a shared ID or a shared name as a
			// clash, and GetName returns "NULL" for a null or empty name.
			this.id = id;
			this.name = name;
			this.icon = icon;
		}

		/// <param name="reference">
		/// Reference <see cref="DialogueVisual"/> to compare against <see langword="this"/>.
		/// </param>
		/// <returns>
		/// Whether or not the <paramref name="reference"/> uses a component which shares it's <see cref="ID"/> or
		/// <see cref="Name"/> with those from <see langword="this"/>.
		/// </returns>
		public bool IsConflicting(DialogueVisual reference)
			=> id.Equals(reference.id) || name.Equals(reference.name);
		
		/// <inheritdoc />
		public string GetName()
			=> SafeName;

		/// <inheritdoc />
		public int GetNumberValue()
			=> ID;
	}
}
