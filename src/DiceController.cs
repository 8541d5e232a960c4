using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using lanvorioFX;

/// <summary>
/// Owns the list of dice on the table and routes touch and mouse input to them. It also starts
/// rolls, runs the camera zoom and builds the summed results shown by the menu manager.
/// </summary>
public class DiceController : MonoBehaviour
{
	#region Enums

	public enum DeviceType
	{
		Phone,
		Tablet
	}

	#endregion

	#region Constants

	public static string kTag = "GameController";
	public static int kDieLayerMask = 1<<11;
	public static int kUILayerMask = 1<<10;
	private const float kMovingDiceOffsetZ = 15f;
	private const int kMaxDiceQty = 20;
	private const float kNumDragPositionsRemembered = 4f;
	private const float kShakeRollFrequency = 1.5f;
	private const float kDoubleInputTime = 0.5f;
	private const float kShakeToRollFrequency = 0.3f;
	private const int kZoomToggleInputCount = 2;
	private const float kInvertHoldDuration = 0.8f;
	protected const float kDiceZoomInFOV = 14f;
	protected const float kDiceZoomOutFOV = 20f;
	protected const float kZoomDuration = 1f;
	private const float kStandardDPI = 130f;
	private const float kStandardTouchDragThreshold = 30f;
	private const string kDiePrefix = "RollingDie";
	
	#endregion

	#region Member Variables

	#region Editable Dice Prefabs

	// Editable
	public GameObject prefabD4;
	public GameObject prefabD6;
	public GameObject prefabD8;
	public GameObject prefabD10;
	public GameObject prefabD12;
	public GameObject prefabD20;
	public GameObject prefabD100;
	public GameObject prefabRPGBoost;
	public GameObject prefabRPGSetback;
	public GameObject prefabRPGDifficulty;
	public GameObject prefabRPGAbility;
	public GameObject prefabRPGProficiency;
	public GameObject prefabRPGChallenge;
	public GameObject prefabRPGForce;
	public GameObject prefabXWingAttack;
	public GameObject prefabXWingDefense;
	public GameObject prefabArmadaBlack;
	public GameObject prefabArmadaBlue;
	public GameObject prefabArmadaRed;
	public GameObject prefabIABlack;
	public GameObject prefabIABlue;
	public GameObject prefabIARed;
	public GameObject prefabIAGreen;
	public GameObject prefabIAWhite;
	public GameObject prefabIAYellow;
	public GameObject prefabRebellionBlack;
	public GameObject prefabRebellionRed;
	public Camera diceCamera;
	private UICamera nguiCamera;
	public Material matDieWobble;
	public Material matDieNormal;
	public GameObject parentDice;

	#endregion

	#region Hidden Control Members

	private List<GameObject> allRollingDice = new List<GameObject>();
	private bool _processingInput = false;
	private int mouseInputID;
	private DieBase lastSelectedDie;
	private Dictionary<int, GameObject> movingDice = new Dictionary<int, GameObject>();
	private Dictionary<int, float> inputDistance = new Dictionary<int, float>();
	private Dictionary<int, Vector3> inputLastPos = new Dictionary<int, Vector3>();
	private Dictionary<int, Queue<Vector3>> dragPositions = new Dictionary<int, Queue<Vector3>>();
	private float lastShakeToRollTime = -1f;
	private float lastInputTime = -1f;
	private float zoomDiceFOVStart = 0f;
	private float zoomDiceFOVEnd = 0f;
	private int _numTouchedRegistered = -1;
	private bool _updatingResults = false;
	private float invertTimer = -1f;
	private float zoomTimeStart = -1f;
	
	#endregion

	#region External Control Members

	private DiceUIController menuManager;
	public ConstraintsManager rollingConstraints;
	public MenuSettings menuSettings;
	
	#endregion

	#region Static Members

	protected static DiceController.DeviceType curDeviceType = DiceController.DeviceType.Phone;

	#endregion

	#endregion

	#region Properties

	public static DeviceType ScreenType
	{
		get
		{
			return curDeviceType;
		}
	}

	#endregion

	#region Instance Methods

	#region Game State Methods

	/// <summary>
	/// Saves the application state when quitting
	/// </summary>
	private void OnApplicationQuit()
	{
		SaveState();
	}
	
	/// <summary>
	/// standard Unity function.
	/// </summary>
	private void Start()
	{
		// Resets variables to be modified before initialization/first roll
		this.menuManager = DiceUIController.Instance;
		this.nguiCamera = this.menuManager.uiCamera.GetComponent<UICamera>();
		UICamera.fallThrough = this.gameObject;
		ApplicationSettings.Instance.LoadSettings();
		this.nguiCamera.useMouse = false;
		this.allRollingDice.Clear();
		this.allRollingDice.AddRange(GameObject.FindGameObjectsWithTag("Die"));
		if(Screen.dpi != 0f)
		{
			// A screen wider than 3 inches or taller than 4 inches counts as a tablet.
			if((Screen.width / Screen.dpi > 3) || (Screen.height / Screen.dpi > 4))
				curDeviceType = DeviceType.Tablet;
			// Scales NGUI's drag threshold by screen density against a 130 dpi baseline, so a drag
			// covers the same physical distance on every device. For example, at 260 dpi a
			// threshold of 30 becomes 60 pixels. If the dpi is unknown (reported as 0), the
			// division is skipped.
			this.nguiCamera.touchDragThreshold = Screen.dpi / kStandardDPI * this.nguiCamera.touchDragThreshold; // Make the touch drag threshold independent of device
		}
		Debug.Log("New Touch Drag Threshold: " + this.nguiCamera.touchDragThreshold + " Screen DPI: " + Screen.dpi);
		// Setup UI and window for screen size
		this.AspectRatioAdjust();
		// Set up saved dice
		this.LoadCurrentPreset();
		// Setup accelerometer
		Input.compensateSensors = true;
		// Load background
		menuSettings.LoadBackgroundFromSettings();
		menuManager.SetAddDiceVisible(true);
	}
	
	/// <summary>
	/// Main update function for the dice roller. Checks to see/break:
	/// 1) if device is shaken
	/// 2) for input available
	/// 3) selection events in UI
	/// 4) back button presses
	/// </summary>
	private void Update()
	{
		if(!menuManager.MenuVisible())
		{
			// Update Acceleration
			if(ApplicationSettings.Instance.ShakeSensitivity > 0d)
			{
				AccelerationHelper.OnUpdate();
				Vector3 acceleration = AccelerationHelper.Acceleration;
				float sensitivity = ApplicationSettings.Instance.ShakeSensitivity;
				if(Mathf.Abs(acceleration.x) > sensitivity || Mathf.Abs(acceleration.y) > sensitivity || Mathf.Abs(acceleration.z) > sensitivity)
				{
					// Shakes above the sensitivity keep firing for several frames. Rolls are
					// limited to one per 1.5 seconds so a single shake causes one roll.
					if(Time.time - this.lastShakeToRollTime > kShakeRollFrequency)
					{
						this.RollDice(acceleration);
						this.lastShakeToRollTime = Time.time;
					}
				}
			}
			// Check for tap/touchs
			this._numTouchedRegistered = -1;
			for(int i = 0; i < Input.touches.Length; i++)
			{
				Touch inputTouch = Input.GetTouch(i);
				// Left at -1 when there are no touches, which makes the mouse branch below run
				// only on frames without touches.
				this._numTouchedRegistered = inputTouch.fingerId;
				
				// An input over the UI is ended rather than passed on, so a drag that reaches a
				// menu drops the die.
				if(IsInputHittingUI(inputTouch.position) ||
				   (inputTouch.phase == TouchPhase.Ended ||
				   inputTouch.phase == TouchPhase.Canceled))
				{
					this.InputEnded(this._numTouchedRegistered, true);
				}
				else if(inputTouch.phase == TouchPhase.Began)
					this.InputBegan(this._numTouchedRegistered, inputTouch.position);
				else if(inputTouch.phase == TouchPhase.Moved)
					this.InputMoved(this._numTouchedRegistered, inputTouch.position);
				else if(inputTouch.phase == TouchPhase.Stationary)
					this.InputStatic(this._numTouchedRegistered, inputTouch.position);
			}
			
			// Back key or escape key
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				menuManager.ShowMainMenu();
			}
			else if(Input.GetKeyDown(KeyCode.Menu) && this.movingDice.Count <= 0) 
				menuManager.ShowRadialMenu(new Vector3(Screen.width / 2f, Screen.height / 2f, Input.mousePosition.z));
			if(this._numTouchedRegistered < 0)
			{
				if(Input.GetMouseButtonUp(this.mouseInputID) || IsInputHittingUI(Input.mousePosition))
				{
					this.InputEnded(this.mouseInputID, true);
				}
				else if(Input.GetMouseButtonDown(this.mouseInputID))
					this.InputBegan(this.mouseInputID, Input.mousePosition);
				else if(Input.GetMouseButton(this.mouseInputID) && this.inputLastPos.ContainsKey(this.mouseInputID))
				{
					if(this.inputLastPos[this.mouseInputID] != Input.mousePosition)
						this.InputMoved(this.mouseInputID, Input.mousePosition);
					else
						this.InputStatic(this.mouseInputID, Input.mousePosition);
				}
			}
		}
		else if(this._processingInput)
			this.InputReset();
		
		// Zoom over time
		if(this.zoomTimeStart > 0)
		{
			// Linear field-of-view interpolation over kZoomDuration, e.g. from 20 to 14 in 1
			// second gives 17 at the halfway point. The final assignment snaps to the end value
			// because the last frame can overshoot.
			Camera.main.fieldOfView = ((Time.time - this.zoomTimeStart) / kZoomDuration) * (this.zoomDiceFOVEnd - this.zoomDiceFOVStart) + this.zoomDiceFOVStart;
			if((Time.time - this.zoomTimeStart) > kZoomDuration)
			{
				Camera.main.fieldOfView = this.zoomDiceFOVEnd;
				this.zoomTimeStart = -1f;
			}
		}
	}

	public void DebugTest()
	{
		StartCoroutine(this.CoroutineTestRandom());
	}

	#endregion

	#region Dice Control Methods

	/// <summary>
	/// Public Method. Rolls all of the rolling dice at this point.
	/// </summary>
	public void RollDice()
	{
		this.RollDice(new Vector3());
	}

	/// <summary>
	/// Main Roll Function. It also resets the results of the selected dice, and adds centered aligned rotational force if
	/// toggled to do so. Use for dice shaking and button presses
	/// </summary>
	/// <param name="direction">Center of direction</param>
	public void RollDice(Vector3 direction)
	{
		// No roll while any die is being held, since a held die is driven by MovePosition.
		if(this.allRollingDice.Count <= 0 || this.movingDice.Count > 0)
			return;
		
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.RollStarted);
		
		menuManager.ClearResults();

		// Only roll the selected if there are selected, else roll all
		List<DieBase> toRoll = new List<DieBase>();
		foreach(GameObject curRoll in this.allRollingDice)
		{
			if(curRoll.GetComponent<DieBase>().Selected)
				toRoll.Add(curRoll.GetComponent<DieBase>());
		}

		// If no die is selected, every die rolls.
		if(toRoll.Count <= 0)
		{
			foreach(GameObject gRoll in this.allRollingDice)
				gRoll.GetComponent<DieBase>().Roll(direction);
		}
		else
		{
			foreach(DieBase dRoll in toRoll)
				dRoll.Roll(direction);
		}

		// Zoom screen if desired
		if(ApplicationSettings.Instance.AutoZoom)
			this.ZoomIn();
	}

	/// <summary>
	/// Deletes the selected dice or all die if the active set includes selected
	/// </summary>
	public void DeleteDice()
	{
		// remove dice from list and destroy dice, or remove all
		List<GameObject> diceToDestroy = this.GetSelectedDiceGameObjects();
		// Deleting with nothing selected, or with every die selected, clears the table and zooms
		// out.
		if(diceToDestroy.Count <= 0 || diceToDestroy.Count == this.allRollingDice.Count)
			this.DeleteAllDice();
		else
		{
			foreach(GameObject dRem in diceToDestroy)
				this.allRollingDice.Remove(dRem);
			this.StartCoroutine(this.DestroyingDice(new List<GameObject>(diceToDestroy))); // Animate the dice dissapearing before destroying them
			diceToDestroy.Clear();
		}

		// Save state
		ApplicationSettings.Instance.CurrentDice = this.GetRollingDieTypes();
	}

	/// <summary>
	/// Deletes all die
	/// </summary>
	protected void DeleteAllDice()
	{
		this.StartCoroutine(this.DestroyingDice(new List<GameObject>(this.allRollingDice))); // Animate the dice dissapearing before destroying them
		this.allRollingDice.Clear();
		
		// Save state
		ApplicationSettings.Instance.CurrentDice = this.GetRollingDieTypes();
		this.ZoomOut();
	}

	/// <summary>
	/// Destroying the specified dice animated with wobble shader and alpha fade out
	/// </summary>
	/// <param name="diceToDestroy">Dice to destroy.</param>
	protected IEnumerator DestroyingDice(List<GameObject> diceToDestroy)
	{
		if(diceToDestroy.Count <= 0)
			yield break;
		menuManager.ClearResults();
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieDeleted);
		
		List<DieBase> diceComponents = new List<DieBase>();
		foreach(GameObject toDestroy in diceToDestroy)
		{
			DieBase dieComp = toDestroy.GetComponent<DieBase>();
			if(dieComp != null)
			{
				// Unhooked before the animation so a result change during the fade does not
				// trigger a results update for a die that is about to be destroyed.
				this.UnregisterDieEvents(dieComp);
				dieComp.DestroyDie(this.matDieWobble);
				diceComponents.Add(dieComp);
			}
		}
		
		float percent = 0f;
		float startDestroyTimestamp = Time.time;
		float alphaVal = 1f;
		float wobbleStart = 0.1f;
		float wobbleEnd = 0.75f;
		Color wobbleColor = this.matDieWobble.GetColor("_Color");
		while(percent < 1f)
		{
			alphaVal = 1f - percent;
			foreach(DieBase toChangeAlpha in diceComponents)
				toChangeAlpha.SetSidesAlpha(alphaVal);
			this.matDieWobble.SetFloat("_WobbleFactor", wobbleStart + ((wobbleEnd - wobbleStart) * percent));
			wobbleColor.a = alphaVal;
			this.matDieWobble.SetColor("_TintColor", wobbleColor);
			yield return null;
			// The fade lasts 0.2 seconds. The first frame always draws at full alpha.
			percent = ((Time.time - startDestroyTimestamp) / 0.2f);
		}

		foreach(GameObject toDestroy in diceToDestroy)
			Destroy(toDestroy);
		yield return new WaitForSeconds(0.1f);
		// Waits are added before and after unloading so results are only recomputed once the
		// destroyed objects are gone.
		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.25f);
		diceComponents.Clear();
		this.UpdateResults();
	}

	/// <summary>
	/// Inverts the selected status of all the dice
	/// </summary>
	public void InvertSelection()
	{
		foreach(GameObject inGo in this.allRollingDice)
		{
			DieBase dieComp = inGo.GetComponent<DieBase>();
			dieComp.SetSelected(!dieComp.Selected);
		}
	}

	/// <summary>
	/// Checks if there are any rolling dice in existence
	/// </summary>
	/// <returns><c>true</c>, if there are rolling die, <c>false</c> otherwise.</returns>
	public bool HasRollingDice()
	{
		return (this.allRollingDice.Count > 0);
	}

	/// <summary>
	/// Checks if the current selected dice are of only one die type
	/// </summary>
	/// <returns><c>true</c>, if the only selected die is of one types, <c>false</c> if there are any other die selected.</returns>
	public bool HasSelectedDiceOfOneType()
	{
		List<DieBase> selectedDie = this.GetSelectedDiceComponents();
		DieType firstDieType = DieType.INVALID;
		foreach(DieBase curDie in selectedDie)
		{
			if(firstDieType == DieType.INVALID)
				firstDieType = curDie.dieType;
			else if(firstDieType != curDie.dieType)
			{
				firstDieType = DieType.INVALID;
				break;
			}
		}
		// False when nothing is selected, because the type stays INVALID.
		return firstDieType != DieType.INVALID;
	}

	/// <summary>
	/// Adds a die of a specified type
	/// </summary>
	/// <param name="typeToAdd">Die type to add.</param>
	public void AddDieOfType(DieType typeToAdd)
	{
		// The cap counts existing dice only, so a preset added in steps can still be stopped
		// partway through.
		if(this.allRollingDice.Count >= kMaxDiceQty)
		{
			menuManager.ShowMaxDiceDialog();
			return;
		}
		GameObject toAdd = PrefabDieForType(typeToAdd);
		if(toAdd != null)
		{
			GameObject goDice = GameObject.Instantiate(toAdd);
			// Spawns the die at z = -20 with a random rotation and a sideways impulse of -20 to 20
			// on x and y.
			goDice.GetComponent<Rigidbody>().MovePosition(new Vector3(0f, 0f, -20f));
			goDice.GetComponent<Rigidbody>().MoveRotation(Quaternion.Euler(new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f))));
			goDice.GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), 0), ForceMode.Impulse);
			this.RegisterDieEvents(goDice.GetComponent<DieBase>());
			this.allRollingDice.Add(goDice);
		}
		ScaleDiceForQuantity();

		// Save state
		ApplicationSettings.Instance.CurrentDice = this.GetRollingDieTypes();
	}

	/// <summary>
	/// Called when a die result is changed, update the kept dice result
	/// </summary>
	/// <param name="changedDie">Changed die.</param>
	protected void DieResultChangedHandler(DieBase changedDie)
	{
		this.UpdateResults();
		if(ApplicationSettings.Instance.AutoOrientate)
			changedDie.RotateToSide(changedDie.Result);
	}
	
	/// <summary>
	/// Updates the results summed up text, is not a coroutine
	/// </summary>
	public void UpdateResults()
	{
		// At most one results check runs at a time. Calls made while one is running are dropped,
		// and calls while the object is inactive are ignored because coroutines cannot start then.
		if(!this._updatingResults && this.gameObject.activeInHierarchy)
			StartCoroutine(this.CoroutineUpdateResults());
	}

	/// <summary>
	/// Checks to see if the die are done rolling and updates the displayed results
	/// </summary>
	/// <returns>The update results.</returns>
	private IEnumerator CoroutineUpdateResults()
	{
		this._updatingResults = true;
		// The short wait lets several dice that stop together produce a single update.
		yield return new WaitForSeconds(0.1f);
		bool doneRolling = true;
		foreach(GameObject curDieObj in this.allRollingDice)
		{
			DieBase dieComp = curDieObj.GetComponent<DieBase>();
			// Any die without a result means a roll is still under way, so nothing is shown yet.
			if(dieComp != null && dieComp.Result == null)
			{
				doneRolling = false;
				break;
			}
		}
		if(doneRolling)
			menuManager.LoadResults(this.SumResults());
		this._updatingResults = false;
	}

	/// <summary>
	/// Public Method. loads a preset by name after checking if it is additive or destructive
	/// </summary>
	/// <param name="presetName">Preset name.</param>
	public void LoadPreset(string presetName)
	{
		// Add or Delete
		List<DieType> newDice = ApplicationSettings.Instance.Presets[presetName];
		if(ApplicationSettings.Instance.AdditivePresetLoading)
		{
			// When loading is additive, a preset that would exceed 20 dice adds nothing. The
			// warning waits until the preset menu closes.
			if(newDice.Count + this.allRollingDice.Count > kMaxDiceQty)
			{
				StartCoroutine(this.CoroutineWaitForPresetToCloseThenShowMaxDice());
				return;
			}
		}
		else
			this.DeleteAllDice();
		this.StartCoroutine(this.CoroutineAddSavedDice(newDice));
	}

	private IEnumerator CoroutineWaitForPresetToCloseThenShowMaxDice()
	{
		while(menuManager.MenuVisible())
			yield return null;

		menuManager.ShowMaxDiceDialog();
	}

	public void ZoomIn()
	{
		this.menuManager.AnimateHideUI();
		// The UI is hidden even when the camera is already zoomed in.
		if(this.IsZoomedIn())
			return;
		this.zoomTimeStart = Time.time;
		this.zoomDiceFOVStart = this.diceCamera.fieldOfView;
		this.zoomDiceFOVEnd = kDiceZoomInFOV;
	}

	public void ZoomOut()
	{
		this.menuManager.AnimateShowUI();
		if(Mathf.Abs(this.diceCamera.fieldOfView - kDiceZoomOutFOV) < 0.01f)
			return;
		this.zoomTimeStart = Time.time;
		this.zoomDiceFOVStart = this.diceCamera.fieldOfView;
		this.zoomDiceFOVEnd = kDiceZoomOutFOV;
	}

	public bool IsZoomedIn()
	{
		return Mathf.Abs(this.diceCamera.fieldOfView - kDiceZoomInFOV) < 0.01f;
	}

	/// <summary>
	/// Finds the die for a touch ray
	/// </summary>
	/// <returns>The die for ray.</returns>
	/// <param name="inputRay">Input ray.</param>
	public DieBase GetDieForRay(Ray inputRay)
	{
		RaycastHit inputHit;
		if(Physics.Raycast(inputRay, out inputHit, 1000f, kDieLayerMask))
			return inputHit.collider.gameObject.transform.parent.GetComponent<DieBase>();
		return null;
	}

	/// <summary>
	/// Finds the prefab die for DieType enum
	/// </summary>
	/// <returns>The GameObject for the die type</returns>
	/// <param name="typeToFind">Die type.</param>
	protected GameObject PrefabDieForType(DieType typeToFind)
	{
		switch(typeToFind)
		{
		case DieType.Generic_D4		: return this.prefabD4;
		case DieType.Generic_D6		: return this.prefabD6;
		case DieType.Generic_D8		: return this.prefabD8;
		case DieType.Generic_D10	: return this.prefabD10;
		case DieType.Generic_D12	: return this.prefabD12;
		case DieType.Generic_D20	: return this.prefabD20;
		case DieType.Generic_D100	: return this.prefabD100;
		case DieType.SWRPG_Ability	: return this.prefabRPGAbility;
		case DieType.SWRPG_Boost	: return this.prefabRPGBoost;
		case DieType.SWRPG_Challenge: return this.prefabRPGChallenge;
		case DieType.SWRPG_Difficulty: return this.prefabRPGDifficulty;
		case DieType.SWRPG_Force	: return this.prefabRPGForce;
		case DieType.SWRPG_Proficiency: return this.prefabRPGProficiency;
		case DieType.SWRPG_Setback	: return this.prefabRPGSetback;
		case DieType.XWing_Attack	: return this.prefabXWingAttack;
		case DieType.XWing_Defense	: return this.prefabXWingDefense;
		case DieType.ARM_Black		: return this.prefabArmadaBlack;
		case DieType.ARM_Blue		: return this.prefabArmadaBlue;
		case DieType.ARM_Red		: return this.prefabArmadaRed;
		case DieType.IA_Black		: return this.prefabIABlack;
		case DieType.IA_Blue		: return this.prefabIABlue;
		case DieType.IA_Green		: return this.prefabIAGreen;
		case DieType.IA_Red			: return this.prefabIARed;
		case DieType.IA_White		: return this.prefabIAWhite;
		case DieType.IA_Yellow		: return this.prefabIAYellow;
		case DieType.Rebellion_Black: return this.prefabRebellionBlack;
		case DieType.Rebellion_Red	: return this.prefabRebellionRed;
		default: Debug.Log("DiceController.PrefabDieForType() - Unable to find die prefab for type: " + typeToFind); break;
		}
		return null;
	}

	/// <summary>
	/// Saves the application preferences
	/// </summary>
	protected void SaveState()
	{
		ApplicationSettings.Instance.SaveSettings();
	}

	#endregion

	#region Dice Save/Load Methods

	protected void LoadCurrentPreset()
	{
		List<DieType> diceToAdd = ApplicationSettings.Instance.CurrentDice;
		this.DeleteAllDice();
		menuManager.LoadAddableDiceTypes(ApplicationSettings.Instance.ActiveDice);
		this.StartCoroutine(this.CoroutineAddSavedDice(diceToAdd));
	}

	/// <summary>
	/// Gets the dice types currently Rolling
	/// </summary>
	/// <returns>The rolling die types.</returns>
	protected List<DieType> GetRollingDieTypes()
	{
		List<DieType> allDiceTypes = new List<DieType>();
		foreach(GameObject dieObj in this.allRollingDice)
		{
			DieBase die = dieObj.GetComponent<DieBase>();
			if(die != null)
				allDiceTypes.Add(die.dieType);
		}
		return allDiceTypes;
	}

	#endregion

	#region General Dice controls

	/// <summary>
	/// Obtains the game object for all selected die
	/// </summary>
	/// <returns>The selected dice game objects.</returns>
	public List<GameObject> GetSelectedDiceGameObjects()
	{
		List<GameObject> selectedDice = new List<GameObject>();
		foreach(GameObject dieToCheck in this.allRollingDice)
		{
			if(dieToCheck.GetComponent<DieBase>().Selected)
				selectedDice.Add(dieToCheck);
		}
		return selectedDice;
	}

	/// <summary>
	/// Obtains the dice components for all selected dice
	/// </summary>
	/// <returns>The selected dice components.</returns>
	public List<DieBase> GetSelectedDiceComponents()
	{
		List<DieBase> selectedDice = new List<DieBase>();
		DieBase curDie = null;
		foreach(GameObject dieToCheck in this.allRollingDice)
		{
			curDie = dieToCheck.GetComponent<DieBase>();
			if(curDie != null && curDie.Selected)
				selectedDice.Add(curDie);
		}
		return selectedDice;
	}

	/// <summary>
	/// Selects all toggle dice with result (and deselect is all selected)
	/// </summary>
	/// <param name="resultTypeToSelect">Result type to select.</param>
	public void SelectAllToggleDiceWithResult(DieResultType resultTypeToSelect)
	{
		List<DieBase> diceWithResult = new List<DieBase>();
		DieBase curDie = null;
		foreach(GameObject dieToCheck in this.allRollingDice)
		{
			curDie = dieToCheck.GetComponent<DieBase>();
			if(curDie == null)
				continue;
			if(curDie.Result.ContainsResultType(resultTypeToSelect))
				diceWithResult.Add(curDie);
		}
		if(diceWithResult.Count == 0)
			return;
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieSelected);

		bool isAllSelected = true;
		foreach(DieBase selDie in diceWithResult)
		{
			if(!selDie.Selected)
			{
				isAllSelected = false;
				break;
			}
		}
		if(isAllSelected)
		{
			foreach(DieBase selDie in diceWithResult)
				selDie.Selected = false;
		}
		else
		{
			foreach(DieBase selDie in diceWithResult)
				selDie.Selected = true;
		}

	}

	/// <summary>
	/// Registers the events of a die
	/// </summary>
	/// <param name="die">Die.</param>
	protected void RegisterDieEvents(DieBase die)
	{
		if(die == null)
			return;
		die.resultChanged += DieResultChangedHandler;
	}

	/// <summary>
	/// Unregisters the events of a die
	/// </summary>
	/// <param name="die">Die.</param>
	protected void UnregisterDieEvents(DieBase die)
	{
		if(die == null)
			return;
		die.resultChanged -= DieResultChangedHandler;
	}

	/// <summary>
	/// Coroutine that adds the predefined die types from a preset or saved state before an initial roll
	/// </summary>
	/// <returns>The add saved die.</returns>
	/// <param name="diceToAdd">Die to add.</param>
	protected IEnumerator CoroutineAddSavedDice(List<DieType> diceToAdd)
	{
		// Dice are added 0.1 seconds apart, each going through AddDieOfType and its cap.
		yield return new WaitForSeconds(0.5f); // wait for the text to be faded out
		foreach(DieType toAdd in diceToAdd)
		{
			this.AddDieOfType(toAdd);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Input callback if the touch finger is lifted or the process is stopped.
	/// </summary>
	/// <param name="inputID">Input ID.</param>
	/// <param name="withSelection">If set to <c>true</c> with selection.</param>
	protected void InputEnded(int inputID, bool withSelection)
	{
		if(this.inputDistance.ContainsKey(inputID) && this.movingDice.ContainsKey(inputID))
		{
			// A release that moved less than the drag threshold is treated as a tap, which toggles
			// selection. A longer move is treated as a throw.
			if(this.inputDistance[inputID] < this.nguiCamera.touchDragThreshold && withSelection)
			{
				DieBase die = this.movingDice[inputID].GetComponent<DieBase>();
				if(die.Selected)
				{
					AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieDeselected);
					die.SetSelected(false);
				}
				else
				{
					AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieSelected);
					die.SetSelected(true);
				}
			}
			else if(this.dragPositions.ContainsKey(inputID))
			{
				Vector3 newPos = new Vector3();
				Queue<Vector3> posAccum = dragPositions[inputID];
				// The throw velocity is the sum of the steps between remembered positions, scaled
				// by 3 on x and y with z set to 0. A queue that holds fewer than four positions
				// drops the die with no velocity.
				if(posAccum.Count >= kNumDragPositionsRemembered)
				{
					Vector3 lastPos = posAccum.Dequeue();
					while(posAccum.Count > 0)
					{
						Vector3 curPos = posAccum.Dequeue();
						newPos += (curPos - lastPos);
						lastPos = curPos;
					}
					newPos.Scale(new Vector3(3.0f, 3.0f, 0.0f));
				}
				this.movingDice[inputID].GetComponent<DieBase>().Dropped(newPos);
			}
		}
		this.dragPositions.Remove(inputID);
		this.movingDice.Remove(inputID);
		this.inputLastPos.Remove(inputID);
		this.inputDistance.Remove(inputID);
		if(this.movingDice.Count == 0)
			this._processingInput = false;
	}

	/// <summary>
	/// Input callback if a touch/click is occuring
	/// </summary>
	/// <param name="inputID">Input ID.</param>
	/// <param name="inputPos">Input position.</param>
	protected void InputBegan(int inputID, Vector3 inputPos)
	{
		this._processingInput = true;
		this.movingDice.Remove(inputID);
		this.inputLastPos.Remove(inputID);
		this.inputDistance.Remove(inputID);
		this.dragPositions.Remove(inputID);
		Ray inputRay = this.diceCamera.ScreenPointToRay(inputPos);
		DieBase inputRayDie = this.GetDieForRay(inputRay);
		this.inputDistance.Add(inputID, 0f);
		this.inputLastPos.Add(inputID, inputPos);
		// The long-press invert timer only starts when this input is the first one holding
		// anything.
		if(this.movingDice.Count <= 0)
			this.invertTimer = Time.time;
		else
			this.invertTimer = -1f;
		// Tapping the same target twice within 0.5 seconds selects all dice if the die is
		// selected, and otherwise deselects all. Double-tapping empty space also deselects all.
		// The tap target is reset afterwards so a third tap starts over.
		if(Time.time - this.lastInputTime < kDoubleInputTime && inputRayDie == lastSelectedDie)
		{
			if(inputRayDie != null && inputRayDie.Selected)
				this.SelectAllDice();
			else
				this.DeselectAllDice();
			this.lastSelectedDie = null; 
		}
		else if(inputRayDie != null && inputRayDie.curState == DieBase.DieState.Rest)
		{
			this.lastSelectedDie = inputRayDie;
			this.movingDice.Add(inputID, inputRayDie.gameObject);
			this.dragPositions.Add(inputID, new Queue<Vector3>());
		}
		else if(inputRayDie == null && this.movingDice.Count <= 0)
		{
			// A tap on empty space opens the radial menu and ends the input without touching
			// selection.
			menuManager.ShowRadialMenu(inputPos);
			this.InputEnded(inputID, false);
		}
		this.lastInputTime = Time.time;
	}

	/// <summary>
	/// Input handler for moving die
	/// </summary>
	/// <param name="inputID">Input ID.</param>
	/// <param name="inputPos">Input position.</param>
	protected void InputMoved(int inputID, Vector3 inputPos)
	{
		if(this.inputDistance.ContainsKey(inputID) && this.movingDice.ContainsKey(inputID) && this.inputLastPos.ContainsKey(inputID))
		{
			this.inputDistance[inputID] += (this.inputLastPos[inputID] - inputPos).magnitude;
			if((this.movingDice.ContainsKey(inputID)) && (this.inputDistance[inputID] > this.nguiCamera.touchDragThreshold))
			{
				this.invertTimer = -1f;
				GameObject movingDie = this.movingDice[inputID];
				movingDie.GetComponent<DieBase>().PickedUp();
				if(movingDie != null && this.dragPositions.ContainsKey(inputID))
				{
					// Maps the screen point onto a plane 15 units in front of world z = 0 along
					// negative z, so a held die floats above the table.
					Vector3 newPos = this.diceCamera.ScreenToWorldPoint(new Vector3(inputPos.x, inputPos.y, (-kMovingDiceOffsetZ - this.diceCamera.transform.position.z)));
					Queue<Vector3> posAccum = dragPositions[inputID];
					posAccum.Enqueue(newPos);
					while(posAccum.Count > kNumDragPositionsRemembered)
						posAccum.Dequeue();
					movingDie.GetComponent<Rigidbody>().MovePosition(newPos);
				}
			}
			this.inputLastPos[inputID] = inputPos;
		}
	}

	/// <summary>
	/// Input static handler that checks if the touches are staying in one position (holding a die)
	/// </summary>
	/// <param name="inputID">Input ID.</param>
	/// <param name="inputPos">Input position.</param>
	protected void InputStatic(int inputID, Vector3 inputPos)
	{
		// toggle mode and update selected countdown
		if((invertTimer > 0f) && (Time.time - invertTimer > kInvertHoldDuration) && this.movingDice.Count == 1)
		{
			AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieSelected);
			this.InvertSelection();
			this.InputEnded(inputID, false);
			this.invertTimer = -1f;
		}

		if(!this.movingDice.ContainsKey(inputID))
			return;
		// static sitting resets the dragPositions for smooth dropping
		Vector3 curPos = inputPos;
		if(this.dragPositions.ContainsKey(inputID))
		{
			Queue<Vector3> posAccum = dragPositions[inputID];
			Vector3 newPos = this.diceCamera.ScreenToWorldPoint(new Vector3(curPos.x, curPos.y, (-kMovingDiceOffsetZ - this.diceCamera.transform.position.z)));
			posAccum.Enqueue(newPos);
			// Holding still trims the queue to three entries, so releasing with no further
			// movement gives no throw velocity.
			while(posAccum.Count > kNumDragPositionsRemembered - 1)
				posAccum.Dequeue();
		}
	}

	/// <summary>
	/// Input Reset for when the process is sent to the background (should not happen)
	/// </summary>
	protected void InputReset()
	{
		// Reset accumulared drag data
		this.dragPositions.Clear();
		this.inputDistance.Clear();
		this.inputLastPos.Clear();	
		foreach(KeyValuePair<int, GameObject> movePair in this.movingDice)
			movePair.Value.GetComponent<DieBase>().Dropped(Vector3.zero);
		this.movingDice.Clear();
		this._processingInput = false;
	}

	/// <summary>
	/// Coroutines: tests a random throw, started through DebugTest()
	/// </summary>
	/// <returns>The test random.</returns>
	protected IEnumerator CoroutineTestRandom()
	{
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		this.AddDieOfType(DieType.Generic_D20);
		yield return new WaitForSeconds(3f);
		
		List<DieBase> dice = new List<DieBase>();
		foreach(GameObject die in this.allRollingDice)
		{
			dice.Add(die.GetComponent<DieBase>());
		}
		
		int numDiceRolled = 0;
		Dictionary<int, int> total = new Dictionary<int, int>();
		// Runs 500 rolls, rotating the dice to their first side before each, then logs how often
		// each first result appeared.
		for(int i = 0; i < 500; i++)
		{
			foreach(DieBase toRotate in dice)
				toRotate.RotateToSide(toRotate.Sides[0]);
			yield return new WaitForSeconds(kShakeRollFrequency);
			this.RollDice();
			bool isRolling = true;
			while(isRolling)
			{
				yield return new WaitForSeconds(0.5f);
				isRolling = false;
				foreach(DieBase toCheck in dice)
				{
					if(toCheck.Result == null)
					{
						isRolling = true;
						break;
					}
				}
			}
			foreach(DieBase doneRolling in dice)
			{
				DieResult curDieResult = doneRolling.Result.GetResults()[0];
				if(curDieResult != null)
				{
					if(total.ContainsKey(curDieResult.resultValue))
						total[curDieResult.resultValue]++;
					else
						total.Add(curDieResult.resultValue, 1);
					numDiceRolled++;
				}
			}
			Debug.Log("Roll Done: " + i);
		}
		
		List<int> results = new List<int>(total.Keys);
		results.Sort();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendLine("Simulation Done");
		sb.AppendLine("-----------------------------");
		foreach(int key in results)
		{
			sb.AppendLine(String.Format("Result: {0} Qty: {1} Per: {2}", key, total[key], (float)total[key] / numDiceRolled));
		}
		sb.AppendLine("-----------------------------");
		Debug.Log(sb.ToString());
	}

	/// <summary>
	/// Selects all dice
	/// </summary>
	protected void SelectAllDice()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieSelected);
		foreach(GameObject inGo in this.allRollingDice)
			inGo.GetComponent<DieBase>().SetSelected(true);
	}

	/// <summary>
	/// Deselects all die
	/// </summary>
	protected void DeselectAllDice()
	{
		AudioController.Instance.PlaySFx(AudioController.SoundEffect.DieDeselected);
		foreach(GameObject inGo in this.allRollingDice)
			inGo.GetComponent<DieBase>().SetSelected(false);
	}

	#endregion

	#region UI Specific controls

	/// <summary>
	/// Adjust the NGUI to be matching window resolution and select the device type for scaling the UI
	/// </summary>
	protected void AspectRatioAdjust()
	{
		this.menuManager.SetupUIForScreen();
		float curFov = this.diceCamera.fieldOfView;
		// Constraints are computed at the zoomed-in field of view and the current view is restored
		// afterwards, so the dice stay in bounds at both zoom levels.
		this.diceCamera.fieldOfView = kDiceZoomInFOV;
		this.rollingConstraints.UpdateConstraints(this.diceCamera);
		this.diceCamera.fieldOfView = curFov;
	}

	/// <summary>
	/// Determines if is input hitting UI.
	/// </summary>
	/// <returns><c>true</c> if is input hitting UI at the specified position; otherwise, <c>false</c>.</returns>
	/// <param name="pos">Position of input.</param>
	protected bool IsInputHittingUI(Vector3 pos)
	{
		if(this.nguiCamera != null)
		{
			Ray inputRay = this.nguiCamera.GetComponent<Camera>().ScreenPointToRay(pos);
			RaycastHit inputHit = new RaycastHit();
			if(Physics.Raycast(inputRay.origin, inputRay.direction, out inputHit, Mathf.Infinity, kUILayerMask))
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Private Method. Gathers existing dice and types and transfers the results to the dice manager
	/// </summary>
	/// <returns>The number of results.</returns>
	private Dictionary<DieResultType, int> SumResults()
	{
		List<DieBase> dice = new List<DieBase>();
		foreach(GameObject die in allRollingDice)
		{
			DieBase toAdd = die.GetComponent<DieBase>();
			if(toAdd != null)
				dice.Add(toAdd);
		}

		List<DieResult> collectedResults = new List<DieResult>();
		List<DieBase> tabulatedDice = new List<DieBase>();
		// check for d10's and d100's
		foreach(DieBase curD100 in dice)
		{
			// Pairs each Generic_D100 with the first untabulated Generic_D10, one to one. Extra
			// d10s or d100s fall through and are summed on their own below. If either die of a
			// pair shows more than one result, their raw results are added unpaired.
			if(tabulatedDice.Contains(curD100) || curD100.dieType != DieType.Generic_D100)
				continue;
			foreach(DieBase curD10 in dice)
			{
				// skip if already tabulated or type mismatch
				if(tabulatedDice.Contains(curD10) || curD10.dieType != DieType.Generic_D10)
					continue;
				// check value of results
				List<DieResult> d10results = curD10.Result.GetResults();
				List<DieResult> d100results = curD100.Result.GetResults();
				if(d10results.Count == 1 && d100results.Count == 1)
				{
					int d10sum = d10results[0].resultValue;
					int d100sum = d100results[0].resultValue;
					Debug.Log("D10: " + d10sum + " D100: " + d100sum);
					int sum = d10sum + d100sum;
					// A d10 face of 10 is worth zero in a percentile pair, so the tens die alone
					// gives the total, e.g. d100 30 + d10 10 → 30. A d100 of 0 with a d10 of 10 is
					// 100, e.g. 0 + 10 → 100 rather than 10.
					if(d10sum == 10 && d100sum == 0)
						sum = 100;
					else if(d10sum == 10)
						sum = d100sum;
					collectedResults.Add(new DieResult(DieResultType.Number, sum));
				}
				else
				{
					collectedResults.AddRange(d10results);
					collectedResults.AddRange(d100results);
				}
				tabulatedDice.Add(curD10);
				tabulatedDice.Add(curD100);
				break;
			}
		}
		
		// strip out the combined d10's
		dice.RemoveAll(item => tabulatedDice.Contains(item));
		tabulatedDice.Clear();
		
		foreach(DieBase curDie in dice)
		{
			collectedResults.AddRange(curDie.Result.GetResults());
		}
		Dictionary<DieResultType, int> resultSetTotal = new Dictionary<DieResultType,int>();
		foreach(DieResult curResult in collectedResults)
		{
			// EMPTY faces add nothing to any total.
			if(curResult.resultType == DieResultType.EMPTY)
				continue;
			if(resultSetTotal.ContainsKey(curResult.resultType))
				resultSetTotal[curResult.resultType] += curResult.resultValue;
			else
			{
				resultSetTotal.Add(curResult.resultType, curResult.resultValue);
			}
		}

		if(ApplicationSettings.Instance.CancelResults)
		{
			// The key list is taken once before any cancelling, so each later check sees the types
			// present before any earlier block removed or re-added one.
			List<DieResultType> resultsTypes = new List<DieResultType>(resultSetTotal.Keys);
			if(resultsTypes.Contains(DieResultType.XWING_Miss))
			{
				if(resultsTypes.Contains(DieResultType.XWING_Hit) || resultsTypes.Contains(DieResultType.XWING_CritHit))
				{
					int numMiss = resultSetTotal[DieResultType.XWING_Miss];
					int numHits = resultSetTotal.ContainsKey(DieResultType.XWING_Hit) ? resultSetTotal[DieResultType.XWING_Hit] : 0;
					int numCrit = resultSetTotal.ContainsKey(DieResultType.XWING_CritHit) ? resultSetTotal[DieResultType.XWING_CritHit] : 0;
					// Misses cancel hits first, and only what is left cancels crits. For example 3
					// misses, 2 hits and 2 crits give 1 miss left after hits, then 1 - 2 = -1,
					// leaving 1 crit and no misses or hits.
					if(numHits > 0 && numMiss > 0)
					{
						numMiss -= numHits;
						if(numMiss >= 0)
							resultSetTotal.Remove(DieResultType.XWING_Hit);
						else
							resultSetTotal[DieResultType.XWING_Hit] = Mathf.Abs(numMiss);
					}
					if(numCrit > 0 && numMiss > 0)
					{
						numMiss -= numCrit;
						if(numMiss >= 0)
							resultSetTotal.Remove(DieResultType.XWING_CritHit);
						else
							resultSetTotal[DieResultType.XWING_CritHit] = Mathf.Abs(numMiss);
					}
					// If hits alone drive the miss count negative, the crit step is skipped and
					// the miss entry is removed.
					if(numMiss <= 0)
						resultSetTotal.Remove(DieResultType.XWING_Miss);
					else
						resultSetTotal[DieResultType.XWING_Miss] = numMiss;
				}
			}
			// Star Wars RPG
			if(resultsTypes.Contains(DieResultType.SWRPG_Threat) && resultsTypes.Contains(DieResultType.SWRPG_Advantage))
			{
				int numThreats = resultSetTotal[DieResultType.SWRPG_Threat];
				int numAdvants = resultSetTotal[DieResultType.SWRPG_Advantage];
				// Advantage and threat cancel one for one, and only the surplus side is kept. For
				// example 2 advantage and 3 threat leave 1 threat. Equal counts remove both.
				numAdvants -= numThreats;
				if(numAdvants > 0)
				{
					resultSetTotal[DieResultType.SWRPG_Advantage] = numAdvants;
					resultSetTotal.Remove(DieResultType.SWRPG_Threat);
				}
				else if(numAdvants < 0)
				{
					resultSetTotal[DieResultType.SWRPG_Threat] = Mathf.Abs(numAdvants);
					resultSetTotal.Remove(DieResultType.SWRPG_Advantage);
				}
				else
				{
					resultSetTotal.Remove(DieResultType.SWRPG_Threat);
					resultSetTotal.Remove(DieResultType.SWRPG_Advantage);
				}
			}
			if(resultsTypes.Contains(DieResultType.SWRPG_Success) || resultsTypes.Contains(DieResultType.SWRPG_CritSuccess) || resultsTypes.Contains(DieResultType.SWRPG_Failure) || resultsTypes.Contains(DieResultType.SWRPG_CritFail))
			{
				// calculate total successes
				int numSuccusses = resultSetTotal.ContainsKey(DieResultType.SWRPG_Success) ? resultSetTotal[DieResultType.SWRPG_Success] : 0;
				int numCritSuccus = resultSetTotal.ContainsKey(DieResultType.SWRPG_CritSuccess) ? resultSetTotal[DieResultType.SWRPG_CritSuccess] : 0;
				int numFails = resultSetTotal.ContainsKey(DieResultType.SWRPG_Failure) ? resultSetTotal[DieResultType.SWRPG_Failure] : 0;
				int numCritFails = resultSetTotal.ContainsKey(DieResultType.SWRPG_CritFail) ? resultSetTotal[DieResultType.SWRPG_CritFail] : 0;
				// Crits count as a success or failure here, but only the plain Success and Failure
				// entries are replaced with the net. The CritSuccess and CritFail entries stay in
				// the totals alongside it. For example 1 success, 1 crit success and 3 failures
				// gives a net of -1, shown as 1 Failure plus the crit.
				int totalAdded = (numSuccusses + numCritSuccus) - (numFails + numCritFails);
				// remove items with relative values
				resultSetTotal.Remove(DieResultType.SWRPG_Success);
				resultSetTotal.Remove(DieResultType.SWRPG_Failure);
				if(totalAdded > 0)
					resultSetTotal.Add(DieResultType.SWRPG_Success, totalAdded);
				else if(totalAdded < 0)
					resultSetTotal.Add(DieResultType.SWRPG_Failure, Mathf.Abs(totalAdded));
			}
			if(resultsTypes.Contains(DieResultType.IA_Damage) && resultsTypes.Contains(DieResultType.IA_Block))
			{
				int numDmgs = resultSetTotal[DieResultType.IA_Damage];
				int numBlks = resultSetTotal[DieResultType.IA_Block];
				// Damage is reduced by block and only the positive difference is shown. For
				// example 2 damage and 5 block leave 3 block.
				int totalRes = numDmgs - numBlks;
				resultSetTotal.Remove(DieResultType.IA_Block);
				resultSetTotal.Remove(DieResultType.IA_Damage);
				if(totalRes > 0)
					resultSetTotal.Add(DieResultType.IA_Damage, totalRes);
				else if(totalRes < 0)
					resultSetTotal.Add(DieResultType.IA_Block, Mathf.Abs(totalRes));
			}
			if(resultsTypes.Contains(DieResultType.IA_Surge) && resultsTypes.Contains(DieResultType.IA_Evade))
			{
				int numSrg = resultSetTotal[DieResultType.IA_Surge];
				int numEvd = resultSetTotal[DieResultType.IA_Evade];
				// Surge and evade cancel the same way as damage and block.
				int totalRes = numSrg - numEvd;
				resultSetTotal.Remove(DieResultType.IA_Surge);
				resultSetTotal.Remove(DieResultType.IA_Evade);
				if(totalRes > 0)
					resultSetTotal.Add(DieResultType.IA_Surge, totalRes);
				else if(totalRes < 0)
					resultSetTotal.Add(DieResultType.IA_Evade, Mathf.Abs(totalRes));
			}
		}
		return resultSetTotal;
	}

	protected void ScaleDiceForQuantity()
	{
		// The scale factor is always 1, so the dice parent keeps unit scale whatever the quantity.
		float scaleFactor = 1f;
		this.parentDice.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
	}

	#endregion

	#endregion
}
