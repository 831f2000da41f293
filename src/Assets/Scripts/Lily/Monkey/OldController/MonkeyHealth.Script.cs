/*
 * The death sound object and the four damage sound objects that the health logic switches on and
 * off.
 */
using UnityEngine;

public partial class MonkeyHealth : BaseHealth {
	public GameObject DieAudio, DamageAudio1, DamageAudio2, DamageAudio3, DamageAudio4;
}
