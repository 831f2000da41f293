/*
 * Attack tuning values and the two range flags read by the attack logic.
 */
using UnityEngine;

public partial class MonkeyController : BaseController {
	public LayerMask PlayerLayer;
	public float timeBetweenAttacks = 1f;
	public int attackDamage = 5;
	public float BlowDartRange = 10f;

	bool playerInRange, playerInBlowDartRange;
}
