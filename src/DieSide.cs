/*
 * Describes a die face as a list of results, and each result as a type plus an integer value.
 * DieResult orders results first by a fixed rank for each type, then by value. DieSide hands out
 * copies of its results, scores how closely its forward axis points along a given direction, and
 * compares faces in two ways: ValueEquals ignores order and CompareTo does not. Start must run
 * before SetAlpha or SetColor, because those calls only touch the PackedSprite components
 * collected there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class DieResult : IComparable<DieResult> {

    /// <summary>
    /// A new result defaults to type EMPTY with value 1.
    /// </summary>
    public DieResult() {
        resultType = DieResultType.EMPTY;
        resultValue = 1;
    }

    public DieResult(DieResult copy) {
        resultType = copy.resultType;
        resultValue = copy.resultValue;
    }

    public DieResult(DieResultType newType, int newValue ) {
        resultType = newType;
        resultValue = newValue;
    }

    /// <summary>
    /// Two results match when both type and value are equal; null or any non-DieResult object gives
    /// false.
    /// </summary>
    public bool ValueEquals(System.Object obj) {
        var otherResult = obj as DieResult;
        if (otherResult == null) {
            return false;
        }
        return (resultType == otherResult.resultType && resultValue == otherResult.resultValue);
    }

    /// <summary>
    /// Results of different types are ordered by their type rank alone, so a Success of value 5
    /// still sorts before a CritSuccess of value 1 (rank 10 vs 20).
    /// </summary>
    public int CompareTo(DieResult other) {
        if (resultType != other.resultType) {
            return GetSortValueForType(resultType).CompareTo(GetSortValueForType(other.resultType));
        }
        return resultValue.CompareTo(other.resultValue);
    }

    /// <summary>
    /// Number has the lowest rank at 1, so numeric results sort before every game symbol. Any type
    /// without a case, such as EMPTY, gets 1000 and sorts after all listed types.
    /// </summary>
    public static int GetSortValueForType(DieResultType toSort) {
        switch (toSort) {
            case DieResultType.Number:
                return 1;
            case DieResultType.SWRPG_CritSuccess:
                return 20;
            case DieResultType.SWRPG_CritFail:
                return 21;
            case DieResultType.SWRPG_Success:
                return 10;
            case DieResultType.SWRPG_Failure:
                return 11;
            case DieResultType.SWRPG_Advantage:
                return 30;
            case DieResultType.SWRPG_Threat:
                return 31;
            case DieResultType.SWRPG_ForceLight:
                return 40;
            case DieResultType.SWRPG_ForceDark:
                return 41;
            case DieResultType.XWING_Hit:
                return 50;
            case DieResultType.XWING_Miss:
                return 51;
            case DieResultType.XWING_FocusAttack:
                return 52;
            case DieResultType.XWING_FocusDefense:
                return 53;
            case DieResultType.IA_Dodge:
                return 60;
            case DieResultType.IA_Accuracy:
                return 61;
            case DieResultType.IA_Block:
                return 62;
            case DieResultType.IA_Damage:
                return 63;
            case DieResultType.IA_Evade:
                return 64;
            case DieResultType.IA_Surge:
                return 65;
            case DieResultType.ARM_Accuracy:
                return 70;
            case DieResultType.ARM_Crit:
                return 71;
            case DieResultType.ARM_Hit:
                return 72;
            case DieResultType.Rebellion_BlackHit:
                return 80;
            case DieResultType.Rebellion_RedHit:
                return 81;
            case DieResultType.Rebellion_DirectHit:
                return 82;
            case DieResultType.Rebellion_Sabers:
                return 83;
        }
        return 1000;
    }

    public DieResultType resultType;
    public int resultValue;
}

public class DieSide :  MonoBehaviour, IComparable<DieSide> {

    public List<DieResult> results;
    List<PackedSprite> images = new List<PackedSprite>();

    /// <summary>
    /// Collects the PackedSprite components on this object and its children into images, which
    /// SetAlpha and SetColor iterate over.
    /// </summary>
    void Start () {
        var topSprites = GetComponents<PackedSprite>();
        images.Clear();
        images.AddRange(topSprites);
        var allSprites = GetComponents<PackedSprite>();
        images.AddRange(allSprites);
        var childSprites = GetComponentsInChildren<PackedSprite>();
        images.AddRange(childSprites);
    }
	
    /// <summary>
    /// Returns a new list of copied results, so callers can change the entries without altering
    /// this face's own list.
    /// </summary>
    public List<DieResult> GetResults() {
        var newResultList = new List<DieResult>();
        foreach (var result in results) {
            newResultList.Add(new DieResult(result));
        }
        return newResultList;
    }

    /// <summary>
    /// Dot product of this face's unit forward axis with worldForward. For a unit worldForward,
    /// this gives 1 when aligned, 0 when perpendicular and -1 when opposite.
    /// </summary>
    public float GetFaceResultValue(Vector3 worldForward)
    {
        return Vector3.Dot(transform.forward, worldForward);
    }

    public void SetAlpha(float valAlpha)
    {
        // Keeps each sprite's RGB and replaces only its alpha.
        foreach (var image in images)
        {
            image.SetColor(new Color(image.color.r, image.color.g, image.color.b, valAlpha));
        }
    }

    /// <summary>
    /// Linear scan; a face with an empty results list returns false.
    /// </summary>
    public bool ContainsResultType(DieResultType toFind) {
        foreach(var result in results) {
            if (result.resultType == toFind) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Multiset comparison that ignores order. Each match is removed from a copy of the other list,
    /// so duplicates must match in count. For example, [Success, Success] against [Success,
    /// Advantage]: the first Success removes the other's Success, and the second Success finds no
    /// match, so the result is false.
    /// </summary>
    public bool ValueEquals(DieSide other) {
        if (other == null)
            return false;

        var safeList = new List<DieResult>(other.results);
        DieResult matchingResult = null;

        foreach (var result in results) {
            matchingResult = null;
            foreach (var otherResult in safeList) {
                if (result.ValueEquals(otherResult)) {
                    matchingResult = otherResult;
                    break;
                }
            }
            if (matchingResult == null) {
                return false;
            }
            safeList.Remove(matchingResult);
        }
        // Any results left in the copy mean the other face has extra entries.
        return safeList.Count == 0;
    }

    /// <summary>
    /// A face with fewer results sorts first. When the counts are equal, the first index whose
    /// results differ decides, so the list order matters.
    /// </summary>
    public int CompareTo(DieSide other) {
        var finalCompareValue = 0;
        if (results.Count != other.results.Count) {
            return results.Count.CompareTo(other.results.Count);
        }
        // If every pair compares equal, the value stays 0. Two faces that ValueEquals reports
        // equal can still compare nonzero here when their lists are in different orders.
        for (int index = 0; index < results.Count; index++) {
            finalCompareValue = results[index].CompareTo(other.results[index]);
            if (finalCompareValue != 0) {
                break;
            }
        }
        return finalCompareValue;
    }

    public override string ToString()
    {
        // Produces text such as "[DieSide  Result: SWRPG_Success Value: 1]", with the enum written
        // by name.
        var stringVal = new StringBuilder("[DieSide ");
        foreach (var result in results) {
            stringVal.Append(" Result: ");
            stringVal.Append(result.resultType);
            stringVal.Append(" Value: ");
            stringVal.Append(result.resultValue);
        }
        stringVal.Append("]");
        return stringVal.ToString();
    }

    /// <summary>
    /// Unlike SetAlpha, this replaces the whole color, alpha included, on every collected sprite.
    /// </summary>
    public void SetColor(Color newColor)
    {
        foreach(var image in images)
        {
            image.color = newColor;
        }
    }
}
