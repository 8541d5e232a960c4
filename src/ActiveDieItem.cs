/*
 * One die entry whose on/off state is simply whether SpriteActive is shown. LoadDieType sets that
 * sprite without touching settings, while the IsActive setter and clicks go through
 * SetActiveState, which also adds or removes the type in ApplicationSettings.Instance.ActiveDice.
 */
using UnityEngine;

public class ActiveDieItem : MonoBehaviour
{
	// the sprite showing active or not
	public UISprite SpriteActive;
	
	// the die that will be shown
	public DieTypeImageView imageView;

	// Data	
	private DieType ourType;
	
	// Properties
	//-------------------------------------------------------------
	public bool IsActive
	{ 
		get { return SpriteActive.gameObject.activeSelf; } 
		set { SetActiveState(value); }
	}
	
	public void LoadDieType(DieType toLoad, bool isActive)
	{
		SpriteActive.gameObject.SetActive(isActive);
		ourType = toLoad; 
		imageView.LoadModel(ourType);
		imageView.imageDieType.MakePixelPerfect();
	}

	void OnClick()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.ActiveDice_ItemSelected);
		SetActiveState(!IsActive);
	}

	void SetActiveState (bool newActiveState)
	{
		SpriteActive.gameObject.SetActive(newActiveState);
		System.Collections.Generic.List<DieType> activeSet = ApplicationSettings.Instance.ActiveDice;
		// Adding checks Contains first, so this path never puts the same type in twice.
		if (!newActiveState)
		{
			activeSet.Remove(ourType);
		}
		else if (!activeSet.Contains(ourType))
		{
			activeSet.Add(ourType);
		}
		ApplicationSettings.Instance.ActiveDice = activeSet;
	}
}
