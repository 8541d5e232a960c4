/*
 * A row in the dice-results list that shows one result kind either as a numeric count or as a
 * symbol icon with a quantity, cross-fading the two views with alpha tweens. numberVisible and
 * symbolVisible record which view is shown, so each Show call fades only what changes, and the
 * hide methods clear both. Tapping the row asks the tagged DiceController to toggle selection of
 * all dice with this row's result.
 */
using UnityEngine;

public class ResultListItem : MonoBehaviour
{
	public UISprite spriteBGShade;
	public UIButton ButtonBGShade;
	
	public GameObject NumberView;
	public UISprite spriteNumberBorder;
	public UILabel labelNumberQuantity;
	
	public GameObject SymbolView;
	public UISprite spriteSymbolBorder;
	public UISprite spriteSymbolIcon;
	public UISprite spriteSymbolShadow;
	public UILabel labelQty;
	
	public TweenAlpha tweenMain;
	public TweenAlpha tweenSymbol;
	public TweenAlpha tweenNumber;
	
	
	
	private bool numberVisible = true;
	private bool symbolVisible = true;
	
	private Color32 colorBGShade = new Color32(112, 112, 112, 144);
	private Color32 colorSymbolIcon = new Color32(255, 255, 255, 255);
	
	private DieResultType modelType = DieResultType.EMPTY;
	
	public void LoadResult(DieResultType type, int numValue)
	{
		modelType = type;
		ButtonBGShade.defaultColor = colorBGShade;
		
		if (type == DieResultType.Number)
		{
			ShowNumberValue(numValue);
		}
		else
		{
			ShowSymbolValue(type, numValue);
		}
	}
	
	public void HideListItem(bool animated)
	{
		if (animated)
		{
			AnimateHideView();
		}
		else
		{
			HideView();
		}
		
		numberVisible = false;
		symbolVisible = false;
	}
	
	public void HideThenDelete()
	{
		AnimateHideView();
		numberVisible = false;
		symbolVisible = false;
		// Moves the row up to its grandparent, so it leaves its current parent's children while it
		// fades; the object is destroyed 0.3 seconds later.
		this.transform.parent = this.transform.parent.parent.transform;
		Destroy(this.gameObject, 0.3f);
	}
	
	protected void ShowNumberValue(int numValue)
	{
		// Both flags start true, so a first load into the number view fades the symbol out and,
		// since numberVisible is still true, skips the number fade-in.
		if (symbolVisible)
		{
			tweenSymbol.PlayReverse();
			symbolVisible = false;
		}
		
		if (!numberVisible)
		{
			AnimateShowNumberView();
		}
		
		labelNumberQuantity.text = numValue.ToString();
		
		numberVisible = true;
	}
	
	protected void ShowSymbolValue(DieResultType type, int numValue)
	{
		if (numberVisible)
		{
			tweenNumber.PlayReverse();
			numberVisible = false;
		}
		
		LoadSymbolIconForDieResult(type);
		labelQty.text = numValue.ToString();
		
		if (!symbolVisible)
		{
			AnimateShowSymbolView();
		}
		
		symbolVisible = true;
	}
	
	protected void LoadSymbolIconForDieResult(DieResultType type)
	{
		// Each call resets to white with a translucent shadow so no earlier tint carries over; the
		// switch then tints a few result kinds, and Rebellion_BlackHit also gives the shadow zero
		// alpha.
		colorSymbolIcon = Color.white;
		spriteSymbolShadow.color = new Color32(0,0,0,160);
		string spriteName = DiceDB.GetUISpriteForResult(type);
		
		switch (type)
		{
		case DieResultType.Rebellion_RedHit:
			colorSymbolIcon = new Color32(255, 59, 59, 255);
			break;
		case DieResultType.Rebellion_BlackHit:
			colorSymbolIcon = new Color32(9, 9, 9, 255);
			spriteSymbolShadow.color = new Color32(0,0,0,0);
			break;
		case DieResultType.XWING_FocusAttack:
			colorSymbolIcon = new Color32(211, 74, 74, 255);
			break;
		case DieResultType.XWING_FocusDefense:
			colorSymbolIcon = new Color32(126, 217, 107, 255);
			break;
		case DieResultType.SWRPG_ForceDark:
			colorSymbolIcon = new Color32(0, 0, 0, 255);
			break;
		default:
			// do nothing
			break;
		}
		
		spriteSymbolIcon.spriteName = spriteName;
		spriteSymbolIcon.MakePixelPerfect();
		spriteSymbolIcon.color = colorSymbolIcon;
		
		spriteSymbolShadow.spriteName = spriteName;
		spriteSymbolShadow.MakePixelPerfect();
	}
	
	public void ResultTapped()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag(DiceController.kTag);
		if (gameController != null)
		{
			DiceController controller = gameController.GetComponent<DiceController>();
			if (controller != null)
			{
				controller.SelectAllToggleDiceWithResult(this.modelType);
			}
		}
	}
	
	
	
	protected void AnimateShowSymbolView()
	{
		tweenMain.PlayForward();
		tweenSymbol.PlayForward();
		tweenNumber.PlayReverse();
	}
	
	protected void AnimateShowNumberView()
	{
		tweenMain.PlayForward();
		tweenSymbol.PlayReverse();
		tweenNumber.PlayForward();
	}
	
	/// <summary>
	/// Chooses the view to fade from numberVisible, so callers clear the flags only after this
	/// call, as HideListItem and HideThenDelete do; with neither flag set, the symbol tween is
	/// reversed.
	/// </summary>
	protected void AnimateHideView()
	{
		tweenMain.PlayReverse();
		
		if (numberVisible)
		{
			tweenNumber.PlayReverse();
		}
		else
		{
			tweenSymbol.PlayReverse();
		}
	}
	
	protected void HideView()
	{
		// Playing forward and then resetting snaps each tween to its start value without
		// animating, and disabling it keeps it there.
		tweenMain.PlayForward();
		tweenMain.ResetToBeginning();
		tweenMain.enabled = false;
		
		tweenNumber.PlayForward();
		tweenNumber.ResetToBeginning();
		tweenNumber.enabled = false;
		
		tweenSymbol.PlayForward();
		tweenSymbol.ResetToBeginning();
		tweenSymbol.enabled = false;
	}
}
