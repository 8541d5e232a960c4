/// <summary>
/// Enumerations for dice: game group, polyhedral model, face result kinds and specific die types.
/// Where INVALID = -1 leads, the real members start at zero and the trailing NUM_ member equals
/// their count, e.g. NUM_GROUPS is 6 and NUM_TYPES is 27.
/// </summary>
public enum DieGroup
{
	INVALID = -1,
	Rebellion,
	IA,
	ARM,
	SWRPG,
	XWing,
	Generic,
	NUM_GROUPS
}

public enum DieModel
{
	INVALID = -1,
	D4,
	D6,
	D8,
	D10,
	D12,
	D20,
	NUM_SIDES
}

public enum DieResultType
{
	/// <summary>
	/// Number is 0; ResultListItem.LoadResult shows it as a number and any other value as a symbol.
	/// </summary>
	Number,
	SWRPG_Advantage,
	SWRPG_Threat,
	SWRPG_CritFail,
	SWRPG_CritSuccess,
	SWRPG_Failure,
	SWRPG_ForceLight,
	SWRPG_ForceDark,
	SWRPG_Success,
	XWING_Miss,
	XWING_CritHit,
	XWING_Hit,
	XWING_FocusDefense,
	XWING_FocusAttack,
	EMPTY,
	ARM_Hit,
	ARM_Crit,
	ARM_Accuracy,
	IA_Damage,
	IA_Surge,
	IA_Block,
	IA_Evade,
	IA_Dodge,
	IA_Accuracy,
	Rebellion_RedHit,
	Rebellion_BlackHit,
	Rebellion_DirectHit,
	Rebellion_Sabers
}

public enum DieType
{
	INVALID = -1,
	SWRPG_Boost,
	SWRPG_Setback,
	SWRPG_Ability,
	SWRPG_Difficulty,
	SWRPG_Proficiency,
	SWRPG_Challenge,
	SWRPG_Force,
	Generic_D4,
	Generic_D6,
	Generic_D8,
	Generic_D10,
	Generic_D12,
	Generic_D20,
	XWing_Attack,
	XWing_Defense,
	Generic_D100,
	ARM_Red,
	ARM_Black,
	ARM_Blue,
	IA_Black,
	IA_Blue,
	IA_Red,
	IA_White,
	IA_Green,
	IA_Yellow,
	Rebellion_Red,
	Rebellion_Black,
	NUM_TYPES
}
