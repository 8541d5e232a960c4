using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sliding list of the active die types. Tapping an item adds a die of that type.
/// </summary>
public class AddDiceList : MonoBehaviour
{
    // UI
    public UIPanel panelListMain;
    public UIScrollView panelListDrag;
    public UIGrid parentLayout;
    public GameObject prefabListItem;
    public TweenPosition tweenPos;

    // Data
    private List<AddDieListItem> listItems = new List<AddDieListItem>();
    private bool isVisible = true;

    // Properties
    // -------------------------------------------
    public bool Visible
    {
        get { return isVisible; }
    }

    // -------------------------------------------
    public void LoadAddableDiceTypes(List<DieType> newList)
    {
        // Order them by Die Type
		newList.Sort(DiceDB.SortDiceTypes);

        // Make sure our lists all match up
        if (newList.Count < listItems.Count)
        {
            // The Sort above reorders the caller's own list. Extra items are removed from the
            // front, and the rest are reloaded below.
            int deleteCount = listItems.Count - newList.Count;
            for (int i = 0; i < deleteCount; ++i)
            {
                AddDieListItem item = listItems[0];
                listItems.Remove(item);
				// Destroyed immediately so the grid no longer counts the child when it
				// repositions. A normal Destroy waits until the end of the frame.
				DestroyImmediate(item.gameObject);
            }
        }
        else if (newList.Count > listItems.Count)
        {
            int addCount = newList.Count - listItems.Count;
            
			for (int i = 0; i < addCount; ++i)
			{
				GameObject tmp = NGUITools.AddChild(parentLayout.gameObject, prefabListItem);
				// New items are shown at 0.6 scale.
				tmp.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			    // The item script may sit on a child of the prefab root.
			    AddDieListItem itemScript = tmp.GetComponentInChildren<AddDieListItem>();
			    listItems.Add(itemScript);
			}
        }

        // now load up all the types
        for (int i = 0; i < newList.Count; ++i)
        {
            // Each object is named after its die type so it can be told apart in the hierarchy.
            listItems[i].gameObject.name = "AddDie-" + newList[i];
            listItems[i].LoadDieType(newList[i]);
        }

        // since the grid resets its position at a the beginning of a frame, we need to do ours at the end
        // to make sure we won't override that.
        if (gameObject.activeInHierarchy)
        {
            // Coroutines cannot start on an inactive object. An animated Show runs the same
            // reposition when the list reappears.
            StartCoroutine(CoroutineRepositionAfterFrame());
        }
    }

    // -------------------------------------------
    protected System.Collections.IEnumerator CoroutineRepositionAfterFrame()
    {
        yield return null;

        parentLayout.Reposition();

		// Waits another frame so the scroll reset uses the layout that has already settled.
		yield return null;
		
		panelListDrag.ResetPosition();
    }

    // Show / Hide
    // -------------------------------------------
    public void Show(bool animated)
    {
        if (isVisible)
        {
            return;
        }
        // Activated before the tween and coroutine start, because both need an active object. A hide
        // still sliding out is stopped, so it cannot deactivate the list once it shows.
        StopCoroutine("CoroutineHidePart1Done");
        NGUITools.SetActive(gameObject, true);
        if (animated)
        {
            isVisible = true;
            FENVIBEXTools.ResetPlayForward(tweenPos);
            StartCoroutine(CoroutineRepositionAfterFrame());
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.AddDice_Appear);
        }
        else
        {
            // A non-animated show only sets the flag. The object is already active and the tween
            // is left alone.
            isVisible = true;
        }
    }

    // -------------------------------------------
    public void Hide(bool animated)
    {
        if (!isVisible)
        {
            return;
        }
        if (animated)
        {
            // The flag flips at once, but the object stays active until the reverse tween ends.
            StartCoroutine("CoroutineHidePart1Done");
            isVisible = false;
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.AddDice_Disappear);
        }
        else
        {
            gameObject.SetActive(false);
            isVisible = false;
        }
    }

    // -------------------------------------------
    private System.Collections.IEnumerator CoroutineHidePart1Done()
    {
        // Reverses from the current factor, so an interrupted slide-in returns from where it
        // stopped.
        tweenPos.PlayReverse();

        while (tweenPos.enabled)
        {
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
