/*
 * Declares the attack timer, the array of all monkeys filled in Awake, and the audio child objects
 * that are switched on to play sounds.
 */
using UnityEngine;

public partial class MonkeyController : BaseController {
	float timer;
	MonkeyController[] monkies;
	public GameObject IdleAudio1, IdleAudio2, IdleAudio3, IdleAudio4, MadAudio1, MadAudio2, MadAudio3, MadAudio4, WalkingAudio, SprintingAudio, AttackAudio1, AttackAudio2, AttackAudio3, BlowDartAudio1, BlowDartAudio2, BlowDartAudio3;
	public GameObject WorriedAudio1, WorriedAudio2, WorriedAudio3, JumpAudio;

}
