/*
 * Declares shared gameplay contracts and enums: interfaces for a 2D position and an active flag,
 * enemy attack kinds, world callbacks and load phases, UI and audio tags, and the numbered list of
 * in-game achievements.
 */
using Steamworks;
using UnityEngine;

#region Framework

public interface IPosition
{
    Vector2 Position { get; }
}

public interface IActiveStatus
{
    bool IsActive { get; }
}

#endregion

#region EnemyAI

public enum Attackables
{
    Player,
    Creature
}

public enum AttackType
{
    /// <summary>
    /// NULL is set far below the other members, which are 0 to 2, so default(AttackType) is Charge,
    /// not NULL.
    /// </summary>
    Charge, Spit, Lights, NULL = -1010101010
}

public enum BossAttackType
{
    Charge, Spit, Summon
}

public enum Direction2D
{
    Right, Left, None
}

#endregion

#region World

public enum ActiveType
{
    ActiveSelf, ActiveInHierarchy
}

public enum CallType
{
    /// <summary>
    /// None is -1, so Awake is 0, Start is 1 and OnEnable is 2; default(CallType) is Awake.
    /// </summary>
    None = -1, Awake, Start, OnEnable
}

/// <summary>
/// Region here is the global enum, where Home is 0, not VelsaVel.EasyDialogue.Region.
/// </summary>
public delegate void OnMapTravel(Region from, Region to);

public delegate void OnResolutionChanged(int newWidth, int newHeight);

#region Dialogue

public delegate void BasicVoidCallback();

#endregion

public enum ParameterType
{
    Bool, Int, Float
}

#region Transition

public enum FadeDirection
{
    In, Out
}

#endregion

#endregion

public enum Actions
{
    Give, Take
}


public enum QuickSaveFile
{
    InGame
}


public enum TextTag
{
    Bold, Italicized
}

public enum PrefabType
{
    MoneyBag
}

public enum ClipType
{
    Death, Damaged, Regular, Attack, Click, Error, SwitchPage, CantSwitchPage
}

public enum GUIAudioType
{
    Click
}

internal enum PState
{
    Normal, Worried, CryBaby
}

/// <summary>
/// Members count up from ChefsHelper at 0 in declaration order, so MasterAdventurer is 72.
/// </summary>
public enum InGameAchievementID : int
{
	ChefsHelper,
	AccompliceInCrime,
	MoneyToSpare,
	RichMan,
	SpiderSlayer,
	HawaiianParty,
	CozyAndWarm,
	JumpOfFaith,
	ALittleBlueFriend,
	HelmetOfVictory,
	ALittleGreenFriend,
	War,
	AirshipEngineer,
	MasterOfTheSkies,
	JubileeJam,
	Luck,
	HalfLife,
	SailingIsFun,
	OldMan,
	ReadyToMine,
	HostilePet,
	BadPlanning,
	HoneyIsYummy,
	SaveTheBestForLast,
	Passcode,
	FlyingColours,
	CrabbySlayer,
	Level10,
	DoubleJump,
	FlowerHunt,
	Plagiarism,
	GreenAndSlimy,
	SpicketGlue,
	Dreamer,
	ALittleMagentaFriend,
	BridgeBuilder,
	DeepAndDark,
	RedAndMushy,
	GlowingHead,
	Pirate,
	SpiderOrCricket,
	Level20,
	Persuasion,
	ALittleYellowFriend,
	SpookyTree,
	Archer,
	Winner,
	Addiction,
	LuckyThing,
	Pyromaniac,
	StoneDestructor,
	HiveQueen,
	BigBadBird,
	Cursed,
	RockOn,
	QuestionMarks,
	Creepy,
	OldTimer,
	StingingEtle,
	DefaultBreakfast,
	GoldenTree,
	BadTree,
	BuDieNotBuddy,
	Elite,
	MidnightCruise,
	PackRat,
	IHateThem,
	StingingHurts,
	HeHatesYou,
	BasicallyAFarmer,
	SlumberParty,
	TribalBoss,
	MasterAdventurer,
	/// <summary>
	/// Value 73 is skipped; the members after this count on from 75 to AppleCollector at 93.
	/// </summary>
	PoisonedMind = 74,
	LEGEND,
	Huh,
	GoodBoy,
	Festive,
	SugarMakesYouSmarter,
	EscapePlan,
	HowIsThisGood,
	DrugAddict,
	Infestation,
	Master,
	BadLifeChoices,
	Yummy,
	ALegendAmongUs,
	Disaster,
	OfficialTrader,
	BeeAngry,
	PumpkinOffender,
	SecretAccess,
	AppleCollector,
	/// <summary>
	/// CustomAchievement is 51, the same value as HiveQueen, so the two compare equal and ToString
	/// on 51 may return either name.
	/// </summary>
	CustomAchievement = 51,
}

public enum UIA
{
    Reg, Vec, Obj, Spr
}
