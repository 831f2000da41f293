/*
 * Defines the local-x walking limits of the upper and lower floors, which are used to clamp
 * wandering and to pick the jump-off edge.
 */
using UnityEngine;

public partial class MonkeyController : BaseController {
	Bounds UpStairsBounds = new Bounds(2.4f, 5.1f);
	Bounds DownStairsBounds = new Bounds(2.4f, 4.4f);

	class Bounds
	{
		public float left;
		public float right;


		public Bounds(float left, float right)
		{
			this.left = left;
			this.right = right;
		}
	}
}
