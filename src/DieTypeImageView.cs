/*
 * Shows a die type by choosing the matching sprite name on a UISprite and tinting that sprite.
 * Assigning the model property goes through LoadModel, so the stored type and the displayed sprite
 * change together. Generic polyhedral dice get a light grey tint, and every other type gets white.
 */
using UnityEngine;

//***************************************************
//***************************************************
//the view class that displays a die type. It retrieves from a type the corresponding sprite to show. 
//***************************************************
//***************************************************

public class DieTypeImageView : MonoBehaviour
{

    public UISprite imageDieType;
    /// <summary>
    /// Backing field for model. Only LoadModel writes it.
    /// </summary>
    protected DieType modelType;

    /// <summary>
    /// Light grey at full opacity, used for the generic dice only.
    /// </summary>
    Color colorGeneric = new Color(0.9f, 0.9f, 0.9f, 1.0f);

    /// <summary>
    /// The setter does not store the value directly; LoadModel sets the sprite, the tint and
    /// modelType in one step.
    /// </summary>
    public DieType model {
        get {
            return modelType;
        }
        set {
            LoadModel(value);
        }
    }

    public void LoadModel(DieType typeToLoad) {

        // Set to true only by the Generic_D4 through Generic_D100 cases and read after the switch
        // to pick the tint.
        bool isGenericDie = false;

        // A type with no case here leaves spriteName unchanged, yet still updates modelType and
        // sets the tint to white.
        switch (typeToLoad) {
            case DieType.SWRPG_Ability:
                imageDieType.spriteName = "swrpg_ability";
                break;
            case DieType.SWRPG_Boost:
                imageDieType.spriteName = "swrpg_boost";
                break;
            case DieType.SWRPG_Challenge:
                imageDieType.spriteName = "swrpg_challenge";
                break;
            case DieType.SWRPG_Difficulty:
                imageDieType.spriteName = "swrpg_difficulty";
                break;
            case DieType.SWRPG_Force:
                imageDieType.spriteName = "swrpg_force";
                break;
            case DieType.SWRPG_Proficiency:
                imageDieType.spriteName = "swrpg_proficiency";
                break;
            case DieType.SWRPG_Setback:
                imageDieType.spriteName = "swrpg_setback";
                break;

            // Each generic die sets the flag as well as its sprite name, so any new generic size
            // needs both lines to get the grey tint.
            case DieType.Generic_D4:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d4";
                break;
            case DieType.Generic_D6:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d6";
                break;
            case DieType.Generic_D8:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d8";
                break;
            case DieType.Generic_D10:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d10";
                break;
            case DieType.Generic_D12:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d12";
                break;
            case DieType.Generic_D20:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d20";
                break;
            case DieType.Generic_D100:
                isGenericDie = true;
                imageDieType.spriteName = "generic_d100";
                break;

            case DieType.XWing_Attack:
                imageDieType.spriteName = "xwing_attack";
                break;
            case DieType.XWing_Defense:
                imageDieType.spriteName = "xwing_defense";
                break;

            // These sprite names use a different naming style from the ones above; each string
            // must match a sprite name that the UISprite can find.
            case DieType.ARM_Black:
                imageDieType.spriteName = "ARM_Die_Black";
                break;
            case DieType.ARM_Blue:
                imageDieType.spriteName = "ARM_Die_Blue";
                break;
            case DieType.ARM_Red:
                imageDieType.spriteName = "ARM_Die_Red";
                break;

            case DieType.IA_Black:
                imageDieType.spriteName = "IA_Die_Black";
                break;
            case DieType.IA_Blue:
                imageDieType.spriteName = "IA_Die_Blue";
                break;
            case DieType.IA_Green:
                imageDieType.spriteName = "IA_Die_Green";
                break;
            case DieType.IA_Red:
                imageDieType.spriteName = "IA_Die_Red";
                break;
            case DieType.IA_White:
                imageDieType.spriteName = "IA_Die_White";
                break;
            case DieType.IA_Yellow:
                imageDieType.spriteName = "IA_Die_Yellow";
                break;

            case DieType.Rebellion_Red:
                imageDieType.spriteName = "Rebellion_Die_Red";
                break;
            case DieType.Rebellion_Black:
                imageDieType.spriteName = "Rebellion_Die_Black";
                break;
        }

        // The type is stored after the sprite name is set, including for types that have no case.
        modelType = typeToLoad;
        // The tint is set on every load, so switching from a generic die to another type resets
        // the grey back to white.
        if (isGenericDie) {
            imageDieType.color = colorGeneric;
        }
        else {
            imageDieType.color = Color.white;
        }
    }
}
