/*
 * Static helpers shared by Unity and NGUI code: component lookups that log or filter, parenting
 * and instantiation with local transform resets, a timed local-position lerp, collection and enum
 * helpers, XML loading from Resources, and tween starters. The tween starters set from, to and the
 * current value before playing, so a tween begins at the given start. The coroutine variants then
 * yield until the tween component disables itself.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public static class FENVIBEXTools
{
    #region Safe Component GET
    /// <summary>
    /// Returns whatever GetComponent finds; when nothing is found it only logs an error and still
    /// returns null, so callers must check.
    /// </summary>
    public static  T GetSafeComponent<T>(this GameObject obj) where T : MonoBehaviour
    {
        T ret = obj.GetComponent<T>();
        if (ret == null)
        {
            Debug.LogError("Could not find component of type " + typeof(T) + " on object " + obj);
        }
        return ret;
    }
    public static T GetSafeComponent<T>(this Component comp) where T : MonoBehaviour
    {
        T ret = comp.GetComponent<T>();
        if (ret == null)
        {
            Debug.LogError("Could not find component of type " + typeof(T) + " on object " + comp.gameObject);
        }
        return ret;
    }
    #endregion

    #region Has Component 

    /// <summary>
    /// A null component gives false rather than an exception.
    /// </summary>
    public static bool HasComponent<T>(this Component comp) where T : MonoBehaviour
    {
        if (comp == null)
        {
            return false;
        }

        return comp.GetComponent<T>() != null;
    }

    public static bool HasComponent(this Component comp, System.Type componentType)
    {
        if (comp == null)
        {
            return false;
        }

        return comp.GetComponent(componentType) != null;
    }

    /// <summary>
    /// Unlike the other overloads, this throws on a null component; it returns true at the first
    /// non-null component of type T that the filter accepts.
    /// </summary>
    public static bool HasComponent<T>(this Component comp, System.Func<T, bool> filterFunc) where T : MonoBehaviour
    {
        if (comp == null)
        {
            throw new System.ArgumentNullException("Component cannot be null");
        }
        if (filterFunc == null)
        {
            throw new System.ArgumentNullException("Filter function cannot be null");
        }

        T[] components = comp.GetComponents<T>();
        if (components == null || components.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < components.Length; ++i)
        {
            if (components[i] != null && filterFunc(components[i]))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Has GetMonobehaviourFromInterface
    /// <summary>
    /// Note: if the input is an interface and has no monobehaviour
    /// this will return NULL.
    /// </summary>
    public static T GetMonobehaviourFromInterface<T>(object theInterface) where T : MonoBehaviour
    {
        // Only works when the object is itself a MonoBehaviour; the result is the T found on that
        // behaviour's GameObject, which need not be the same component.
        MonoBehaviour mono = theInterface as MonoBehaviour;
        if (mono == null)
        {
            return null;
        }

        return mono.GetComponent<T>();
    }
    #endregion

    /// <summary>
    /// Progress is elapsed time over dur; with dur 0.5, a frame 0.25 s after the start places the
    /// object halfway. The last step assigns finalPos exactly, since the loop exits as soon as
    /// progress reaches 1 without setting that frame's position.
    /// </summary>
    public static System.Collections.IEnumerator CoroutineAnimateLocalPosition(Transform toAnimate, Vector3 finalPos, float dur)
    {
        float percentage = 0;
        float animateStart = Time.time;
        Vector3 startPos = toAnimate.localPosition;
        while (percentage < 1)
        {
            toAnimate.localPosition = Vector3.Lerp(startPos, finalPos, percentage);
            yield return null;
            percentage = (Time.time - animateStart) / dur;
        }

        toAnimate.localPosition = finalPos;
    }
    

    public static void ParentObject(GameObject parent, GameObject child)
    {
        ParentObject(parent, child, Vector3.zero, Quaternion.identity, Vector3.one);
    }

    /// <summary>
    /// A null child does nothing; a null parent leaves the current parent in place but still
    /// applies the local position, rotation and scale. Only the child's own layer is copied, not
    /// that of its descendants.
    /// </summary>
    public static void ParentObject(GameObject parent, GameObject child, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
    {
        if (child == null)
        {
            return;
        }
        Transform t = child.transform;
        if (parent != null)
        {
            t.parent = parent.transform;
            child.layer = parent.layer;
        }
        t.localPosition = localPosition;
        t.localRotation = localRotation;
        t.localScale = localScale;
    }

    /// <summary>
    /// Instantiate places the object at the world pose; assigning the parent keeps that pose, and
    /// only the scale is reset to one.
    /// </summary>
    public static GameObject InstantiateAtWorld(GameObject parent, GameObject prefab, Vector3 worldPos, Quaternion worldRot)
    {
        GameObject comp = Object.Instantiate(prefab, worldPos, worldRot);
        if (comp != null && parent != null)
        {
            comp.transform.parent = parent.transform;
            comp.transform.localScale = Vector3.one;
            comp.layer = parent.layer;
        }
        return comp;
    }

    /// <summary>
    /// Either collection being null turns this into a no-op.
    /// </summary>
    public static void AddRangeSafe<T>(this ICollection<T> us, IEnumerable<T> collection)
    {
        if (us != null && collection != null)
        {
            foreach (T t in collection)
            {
                us.Add(t);
            }
        }
    }

    /// <summary>
    /// Enum.Parse throws on null or unknown names; the failure is logged and default(T) is
    /// returned, which for an enum is the value 0 and cannot be told apart from a real match of
    /// that value.
    /// </summary>
    public static T ParseEnumFromString<T>(string strVal)
    {
        try
        {
            return (T)System.Enum.Parse(typeof(T), strVal);
        }
        catch (System.Exception e)
        {
            Debug.Log("Unable to parse enum from string Val: " + strVal + " Reason: " + e.ToString());
            return default(T);
        }
    }

    /// <summary>
    /// Uses the collection's own Contains, so equality follows T's Equals.
    /// </summary>
    public static void AddUniqueItem<T>(this ICollection<T> us, T item)
    {
        if (us.Contains(item))
        {
            return;
        }
        us.Add(item);
    }

    #region XML
    /// <summary>
    /// The path is relative to a Resources folder and has no extension. A missing asset logs and
    /// returns null, and malformed XML makes XElement.Parse throw. The asset is unloaded once
    /// parsed.
    /// </summary>
    public static XElement GetXElementFromAsset(string filePath)
    {
        TextAsset asset = Resources.Load<TextAsset>(filePath);
        if (asset == null)
        {
            Debug.LogError("Unable to locate " + filePath);
            return null;
        }

        XElement root = XElement.Parse(asset.text);
        Resources.UnloadAsset(asset);
        return root;
    }

    /// <summary>
    /// On failure val always ends as defaultValue, overriding the zero that int.TryParse writes; a
    /// null element logs and fails too.
    /// </summary>
    public static bool TryParseInt(this XElement element, out int val, int defaultValue = -1)
    {
        if (element == null)
        {
            Debug.Log("FENVIBEXTools.TryParseInt Unsuccesful - element is null");
            val = defaultValue;
            return false;
        }

        if (!int.TryParse(element.Value, out val))
        {
            val = defaultValue;
            Debug.Log("FENVIBEXTools.TryParseInt Unsuccesful: " + element);
            return false;
        }

        return true;
    }
    #endregion

    #region Tweens
    public static void StartTween(this TweenPosition tween, Vector3 start, Vector3 end)
    {
        StartTween(tween, start, end, tween.duration);
    }

    /// <summary>
    /// Writing value and zeroing tweenFactor before PlayForward makes the tween start from start
    /// rather than from where it last stopped.
    /// </summary>
    public static void StartTween(this TweenPosition tween, Vector3 start, Vector3 end, float dur)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.duration = dur;
        tween.tweenFactor = 0;
        tween.PlayForward();
    }

    public static void StartTween(this TweenScale tween, Vector3 start, Vector3 end, float dur)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.duration = dur;
        tween.tweenFactor = 0;
        tween.PlayForward();
    }

    public static System.Collections.IEnumerator CoroutineStartTween(this TweenScale tween, Vector3 start, Vector3 end, float dur)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.duration = dur;
        tween.tweenFactor = 0;
        tween.PlayForward();

        // Waits while the component stays enabled, so the coroutine ends only when the tween
        // disables itself.
        while (tween.enabled)
        {
            yield return null;
        }
    }

    public static System.Collections.IEnumerator CoroutineStartTween(this TweenPosition tween, Vector3 start, Vector3 end, float dur)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.duration = dur;
        tween.tweenFactor = 0;
        tween.PlayForward();

        while (tween.enabled)
        {
            yield return null;
        }
    }

    public static void ResetPlayForward(this UITweener tween)
    {
        // The immediate Update applies the reset factor at once instead of on the tween's next
        // frame.
        tween.tweenFactor = 0;
        tween.PlayForward();
        tween.Update();
    }

    public static void ResetPlayReverse(this UITweener tween)
    {
        // Factor 1 is the end, so reverse play runs from to back to from.
        tween.tweenFactor = 1;
        tween.PlayReverse();
        tween.Update();
    }

    public static System.Collections.IEnumerator CoroutinePlayForward(this UITweener tween)
    {
        // No reset here: play continues from the tween's current factor.
        tween.PlayForward();
        tween.Update();

        while (tween.enabled)
        {
            yield return null;
        }
    }

    public static System.Collections.IEnumerator CoroutinePlayReverse(this UITweener tween)
    {
        tween.PlayReverse();
        tween.Update();

        while (tween.enabled)
        {
            yield return null;
        }
    }

    public static void StartTween(this TweenScale tween, Vector3 start, Vector3 end)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        // These overloads reset through ResetToBeginning and keep the tween's existing duration.
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static void StartTween(this TweenRotation tween, Vector3 start, Vector3 end)
    {
        // The current value is a Quaternion, so start is converted from Euler angles; from and to
        // stay as Euler vectors.
        tween.value = Quaternion.Euler(start);
        tween.from = start;
        tween.to = end;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static void StartTween(this TweenColor tween, Color start, Color end)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static void StartTween(this TweenAlpha tween, float start, float end)
    {
        tween.value = start;
        tween.from = start;
        tween.to = end;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static void StartTween(this TweenTransform tween, Transform start, Transform end)
    {
        tween.from = start;
        tween.to = end;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    #endregion
}
