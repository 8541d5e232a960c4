/*
 * Static lookup tables that map each die type to its game group, tint colors, display name and
 * sort order, and each result type to a UI sprite name. GetAllTypes casts each index below
 * NUM_TYPES to a type, so it relies on the enum running contiguously from zero. SortDiceTypes
 * orders dice first by the numeric value of their group and then by their own type value. Unknown
 * inputs fall through to default branches: the INVALID group, a black or white tint, an empty
 * string or a name starting with "INVALID:".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiceDB {
    /// <summary>
    /// Group tints returned by GetTintColorForGroup; the three-argument Color constructor leaves
    /// alpha at 1.
    /// </summary>
    private static Color RPGTintColor = new Color(0.5f, 0.5f, 1.0f);
    private static Color XWingTint = new Color(0.89f, 0.23f, 0.23f);
    private static Color GenericTint = new Color(1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Builds a new list on each call, in enum value order; NUM_TYPES itself and any type whose
	/// value lies outside 0 to NUM_TYPES-1 are left out.
	/// </summary>
	public static List<DieType> GetAllTypes() {
        var types = new List<DieType>();
        for (int i = 0; i < (int)DieType.NUM_TYPES; ++i) {
            types.Add((DieType)i);
        }
        return types;
    }

    /// <summary>
    /// Stacked case labels fall through to one shared return per game; any type not listed here,
    /// including INVALID, yields DieGroup.INVALID.
    /// </summary>
    public static DieGroup GetGroupForDieType(DieType typeToGetGroupFor) {
        switch (typeToGetGroupFor) {
            /* Star Wars: RPG */
            case DieType.SWRPG_Boost:
            case DieType.SWRPG_Setback:
            case DieType.SWRPG_Ability:
            case DieType.SWRPG_Difficulty:
            case DieType.SWRPG_Proficiency:
            case DieType.SWRPG_Challenge:
            case DieType.SWRPG_Force:
                return DieGroup.SWRPG;
            /* Star Wars: X-Wing */
            case DieType.XWing_Attack:
            case DieType.XWing_Defense:
                return DieGroup.XWing;
            /* Star Wars: Armada */
            case DieType.ARM_Black:
            case DieType.ARM_Blue:
            case DieType.ARM_Red:
                return DieGroup.ARM;
            /*Star Wars Imperial Assault*/
            case DieType.IA_Black:
            case DieType.IA_Blue:
            case DieType.IA_Red:
            case DieType.IA_White:
            case DieType.IA_Green:
            case DieType.IA_Yellow:
                return DieGroup.IA;
            /* Generic */
            case DieType.Generic_D4:
            case DieType.Generic_D6:
            case DieType.Generic_D8:
            case DieType.Generic_D10:
            case DieType.Generic_D12:
            case DieType.Generic_D20:
            case DieType.Generic_D100:
                return DieGroup.Generic;
            /* Star Wars: Rebellion */
            case DieType.Rebellion_Red:
            case DieType.Rebellion_Black:
                return DieGroup.Rebellion;
            default:
                return DieGroup.INVALID;
        }
    }

    /// <summary>
    /// Only Generic, SWRPG and XWing have a tint; Armada, Imperial Assault, Rebellion and any other
    /// group get opaque black.
    /// </summary>
    public static Color GetTintColorForGroup(DieGroup groupToGetColorFor) {
        switch (groupToGetColorFor) {
            case DieGroup.Generic:
                return GenericTint;
            case DieGroup.SWRPG:
                return RPGTintColor;
            case DieGroup.XWing:
                return XWingTint;
            default:
                return new Color(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Per-die colors as bytes with full alpha. Only six SWRPG types and both X-Wing types are
    /// listed, so Force, Generic, Armada, Imperial Assault and Rebellion dice come out white.
    /// </summary>
    public static Color32 GetTintColorForDie(DieType type) {
        switch (type) {
            case DieType.SWRPG_Ability:
                return new Color32(56, 171, 42, 255);
            case DieType.SWRPG_Boost:
                return new Color32(97, 201, 255, 255);
            case DieType.SWRPG_Challenge:
                return new Color32(158, 29, 29, 255);
            case DieType.SWRPG_Difficulty:
                return new Color32(78, 15, 89, 255);
            case DieType.SWRPG_Proficiency:
                return new Color32(248, 245, 53, 255);
            case DieType.SWRPG_Setback:
                return new Color32(28, 28, 28, 255);
            case DieType.XWing_Attack:
                return new Color32(194, 0, 0, 255);
            case DieType.XWing_Defense:
                return new Color32(12, 97, 24, 255);
            default:
                return new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Display names for each group; INVALID and any unlisted group return an empty string rather
    /// than a placeholder.
    /// </summary>
    public static string GetNameForGroup(DieGroup toGetNameFor) {
        switch (toGetNameFor) {
            case DieGroup.Generic:
                return "General";
            case DieGroup.SWRPG:
                return "Star Wars: RPG";
            case DieGroup.XWing:
                return "Star Wars: X-Wing";
            case DieGroup.ARM:
                return "Star Wars: Armada";
            case DieGroup.IA:
                return "Imperial Assault";
            case DieGroup.Rebellion:
                return "Star Wars: Rebellion";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unlike GetNameForGroup, an unlisted type returns "INVALID: " followed by the enum name, so a
    /// missing case shows as visible text instead of a blank.
    /// </summary>
    public static string GetDieNameForType(DieType toGetNameFor) {
        switch (toGetNameFor) {
            case DieType.SWRPG_Ability:
                return "Ability Die";
            case DieType.SWRPG_Boost:
                return "Boost Die";
            case DieType.SWRPG_Challenge:
                return "Challenge Die";
            case DieType.SWRPG_Difficulty:
                return "Difficulty Die";
            case DieType.SWRPG_Force:
                return "Force Die";
            case DieType.SWRPG_Proficiency:
                return "Proficiency Die";
            case DieType.SWRPG_Setback:
                return "Setback Die";
            case DieType.XWing_Attack:
                return "Attack Die";
            case DieType.XWing_Defense:
                return "Defense Die";
            case DieType.Generic_D4:
                return "D4";
            case DieType.Generic_D6:
                return "D6";
            case DieType.Generic_D8:
                return "D8";
            case DieType.Generic_D10:
                return "D10";
            case DieType.Generic_D12:
                return "D12";
            case DieType.Generic_D20:
                return "D20";
            case DieType.Generic_D100:
                return "Percentile";
            case DieType.ARM_Black:
                return "Armada - Black";
            case DieType.ARM_Blue:
                return "Armada - Blue";
            case DieType.ARM_Red:
                return "Armada - Red";
            case DieType.IA_Black:
                return "IA - Black";
            case DieType.IA_Blue:
                return "IA - Blue";
            case DieType.IA_Red:
                return "IA - Red";
            case DieType.IA_Green:
                return "IA - Green";
            case DieType.IA_White:
                return "IA - White";
            case DieType.IA_Yellow:
                return "IA - Yellow";
            case DieType.Rebellion_Red:
                return "Rebellion - Red";
            case DieType.Rebellion_Black:
                return "Rebellion - Black";
            default:
                return "INVALID: " + toGetNameFor.ToString();
        }
    }
    


    /// <summary>
    /// Sprite names for result icons. Paired results share one sprite (light and dark Force, attack
    /// and defense focus, red and black Rebellion hits), and any unmapped result gives an empty
    /// string.
    /// </summary>
    public static string GetUISpriteForResult(DieResultType resultType) {
        switch (resultType) {
            /* Star Wars: RPG */
            case DieResultType.SWRPG_Advantage:
                return "swrpg_advantage";
            case DieResultType.SWRPG_CritFail:
                return "swrpg_critfailure";
            case DieResultType.SWRPG_CritSuccess:
                return "swrpg_critsuccess";
            case DieResultType.SWRPG_Failure:
                return "swrpg_failure";
            case DieResultType.SWRPG_ForceLight:
            case DieResultType.SWRPG_ForceDark:
                return "swrpg_forceresult";
            case DieResultType.SWRPG_Success:
                return "swrpg_success";
            case DieResultType.SWRPG_Threat:
                return "swrpg_bane";
            /* X-Wing */
            case DieResultType.XWING_CritHit:
                return "xwing_crit";
            case DieResultType.XWING_FocusAttack:
            case DieResultType.XWING_FocusDefense:
                return "xwing_focus";
            case DieResultType.XWING_Hit:
                return "xwing_hit";
            case DieResultType.XWING_Miss:
                return "xwing_miss";
            /* Armada */
            case DieResultType.ARM_Accuracy:
                return "ARM_Accuracy";
            case DieResultType.ARM_Hit:
                return "ARM_Hit";
            case DieResultType.ARM_Crit:
                return "ARM_Critical";
                /* Imperial Assault */
            case DieResultType.IA_Block:
                return "IA_Block";
            case DieResultType.IA_Damage:
                return "IA_Damage";
            case DieResultType.IA_Dodge:
                return "IA_Dodge";
            case DieResultType.IA_Evade:
                return "IA_Evade";
            case DieResultType.IA_Surge:
                return "IA_Surge";
            case DieResultType.IA_Accuracy:
                return "IA_Accuracy";
                /* Rebellion */
            case DieResultType.Rebellion_RedHit:
            case DieResultType.Rebellion_BlackHit:
                return "Rebellion_Hit";
            case DieResultType.Rebellion_DirectHit:
                return "Rebellion_DirectHit";
            case DieResultType.Rebellion_Sabers:
                return "Rebellion_Sabers";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Comparison for sorting lists of dice, returning -1, 1 or the type comparison. For example, a
    /// D6 against an X-Wing attack die is settled by their two group values alone, whatever the
    /// types' own values are; two SWRPG dice tie on group and fall through to CompareTo.
    /// </summary>
    public static int SortDiceTypes(DieType a, DieType b) {
        int groupA = (int)GetGroupForDieType(a);
        int groupB = (int)GetGroupForDieType(b);
        if (groupA < groupB) {
            return -1;
        } else if (groupA > groupB) {
            return 1;
        }
        // Within one group, enum value order decides, and equal types return 0.
        return a.CompareTo(b);
    }
}
