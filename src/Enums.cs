/*
 * Serializable game enums shared by gameplay, boss, challenge and achievement code. Unity stores
 * serialized enum fields by their integer value, so inserting or reordering members remaps saved
 * values.
 */
using System;

[Serializable]
public enum ColorBall { Red, Green, Yellow, AllCollor, Black }
[Serializable]
public enum SlotType { Circle, Triangle, Quad, Romb }
[Serializable]
public enum ModsType { RailGunRate, RailGunDamage, BlasterDamage, BlasterRate, LaserDamage, LaserRate, Shield, Armor, ArmorLaser, ShieldBlaster, ArmorShild, None}
/// <summary>
/// Non is -1, so default(ShipControlType) is Touch (0), not Non.
/// </summary>
[Serializable]
public enum ShipControlType { Non = -1, Touch = 0, Relative = 1 }

/// <summary>
/// The only enum here without [Serializable].
/// </summary>
public enum TurretState { Start, Shoot, Pump, Burst, End }
[Serializable]
public enum CoreType { Core1, Core2, Core3, Core5}
[Serializable]
public enum HangarShipStatus { Buy, Equip, Equiped}
[Serializable]
public enum GameEventStart { Instantiate, Activate, Finish, DeActivate}
[Serializable]
public enum Boss6Action {
	BolderDash,
    Laser1,
    Laser2,
    Laser3,
    Center1,
    Center2,
    Center3,
    Idle,
}
[Serializable]
public enum Boss3Action {
	Ears,
    Cheeks,
    Punch,
    PunchUp,
    MidPunch,
    MidPunchUp,
    KnockOut,
    KnockIn,
    AimPunch,
}
/// <summary>
/// Same names as ColorBall in a different order: Red is 0 in ColorBall but 2 here, so casting
/// between them through int mixes colours.
/// </summary>
[Serializable]
public enum SlotColor { Green, Yellow, Red, AllCollor }
[Serializable]
public enum ChallengeTabType { Easy , Medium, Hard}
[Serializable]
public enum ChallengeType {OneTime, AllTime }
[Serializable]
public enum Challenge { DestroyEnemy, CollectCoins, CollectMod, CollectGreen, CollectYellow, CollectRed, 
						ReachDistance, SpendCoins, PlayAllert, PlaySurvival, DoCoreMod, UseReviv, UseDistanceBust, UseCoinsMagnet, Die, KillTheBoss}

[Serializable]
public enum AchievementType { Tutorial, UnlockStage, DestroyEnemy, MileFly, CollectShip, InFacebook, InTwitter, CollectCoins, Die, Fan, CollectScores, WinStage, TimeBoost, Revive, AchiveList}
