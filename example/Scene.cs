// The example's scene: builds in code what the engine would load from the game's scene, with the
// scripts of src/ wired as the scene holds them. Objects are built under inactive roots and the roots
// are activated at the end; menus that start hidden stay inactive until the game shows them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One Scene per game run. Game creates it and calls Build once. The public cameras, controllers
/// and background material are filled during Build, so they are null before it. Game then reads
/// them to place tap targets and print the screen.
/// </summary>
public class Scene
{
	/// <summary>
	/// Game projects objects on this layer through uiCamera and lists only non-die objects on it.
	/// Node copies a parent's layer onto each child when the child is created, so setting it on
	/// UIRoot or a template before adding children puts the whole subtree on it.
	/// </summary>
	public const int kUILayer = 10;
	/// <summary>
	/// DiePrefabs.Build puts each die's Touch child on this layer. That gives it a second 2×2×2 box
	/// apart from the die body's own collider.
	/// </summary>
	public const int kDieTouchLayer = 11;
	// The UI lives far from the table, 1 unit to the pixel, in front of its orthographic camera.
	static readonly Vector3 kUICameraPosition = new Vector3(5000f, 0f, 0f);
	/// <summary>
	/// UIRoot's z. Overlays then use negative local z to come nearer the UI camera. For example,
	/// MainMenu at local z -100 sits at world z 400, and its dialogs go lower still.
	/// </summary>
	const float kUIDistance = 500f;
	/// <summary>
	/// The background sits at the opposite x from the UI, with the table near the origin between
	/// them. BuildBackground places its camera at z -10 and its quad at z 0 at this x and y.
	/// </summary>
	static readonly Vector3 kBackgroundPosition = new Vector3(-5000f, 0f, 0f);

	public Camera diceCamera;
	public Camera uiCamera;
	/// <summary>
	/// Build sets this before BuildUI runs. BuildUI hands it menuSettings, and BuildMenuMain
	/// borrows its matDieNormal, so the die setup has to come first.
	/// </summary>
	public DiceController diceController;
	public DiceUIController diceUI;
	public MenuController menuController;
	/// <summary>
	/// One shared instance. BuildBackground creates it and puts it on the background quad,
	/// BuildSettingsMenu passes the same object to MenuSettings, and Game.ScreenText prints its
	/// mainTexture's name. So BuildBackground has to run before BuildUI.
	/// </summary>
	public Material matRollingBG;

	/// <summary>
	/// Screen size captured at Build time, kept as floats so half sizes like height / 2 keep their
	/// fraction. The layout is not rebuilt if Screen changes afterwards.
	/// </summary>
	float width;
	float height;
	/// <summary>
	/// The one root that Build leaves inactive. Die prefabs and list-item templates hang under it,
	/// so those templates never become active themselves.
	/// </summary>
	GameObject prefabs;
	/// <summary>
	/// Every object made by Root, in creation order. The loop at the end of Build uses this list to
	/// activate all of them except prefabs.
	/// </summary>
	List<GameObject> roots = new List<GameObject>();

	#region Building helpers

	/// <summary>
	/// A new object under parent (on its layer) at a local position; without parent, a new
	/// inactive root.
	/// </summary>
	public static GameObject Node(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject node = new GameObject(name);
		if (parent != null)
		{
			node.transform.parent = parent.transform;
			// The layer is copied only once, here. Changing a parent's layer afterwards does not
			// reach children already made. That is why UIRoot and each template set kUILayer
			// before their children are created.
			node.layer = parent.layer;
		}
		else
		{
			// Parentless nodes start inactive. The scripts added while building stay asleep until
			// Build activates the roots, by which time their fields have all been wired.
			node.SetActive(false);
		}
		// Set after parenting, so x, y and z are local to parent. Rotation and scale are reset to
		// identity so each helper starts from a plain transform.
		node.transform.localPosition = new Vector3(x, y, z);
		node.transform.localRotation = Quaternion.identity;
		node.transform.localScale = Vector3.one;
		return node;
	}

	GameObject Root(string name, float x = 0f, float y = 0f, float z = 0f)
	{
		// Goes through Node with no parent, so the root starts inactive, and is recorded for
		// activation at the end of Build.
		GameObject root = Node(name, null, x, y, z);
		roots.Add(root);
		return root;
	}

	/// <summary>
	/// A placeholder mesh: the eight corners of a unit cube.
	/// </summary>
	public static Mesh CubeMesh()
	{
		// Only eight vertices and no triangles. Each call returns a new Mesh, so no two objects
		// share one.
		Mesh mesh = new Mesh();
		Vector3[] corners = new Vector3[8];
		for (int i = 0; i < 8; ++i)
		{
			// Bits 0, 1 and 2 of i choose ±0.5 on x, y and z. For example, i = 5 (binary 101)
			// gives (0.5, -0.5, 0.5). Together, i from 0 to 7 visits every corner once.
			corners[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
		}
		mesh.vertices = corners;
		return mesh;
	}

	static BoxCollider Box(GameObject node, Vector3 size, bool isTrigger = false)
	{
		BoxCollider box = node.AddComponent<BoxCollider>();
		box.size = size;
		// Solid passes Vector3.one and lets the transform's scale give the box its world size.
		// Widget and Button pass pixel sizes on nodes of scale 1.
		box.isTrigger = isTrigger;
		return box;
	}

	static T Widget<T>(GameObject node, int width, int height, bool tappable = false) where T : UIWidget
	{
		T widget = node.AddComponent<T>();
		widget.width = width;
		widget.height = height;
		// A tappable widget gets a box of its own pixel size and depth 1. That collider is what
		// the touch input hits, and it also lets Game.Shown list the object.
		if (tappable)
		{
			Box(node, new Vector3(width, height, 1f));
		}
		return widget;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName, float x, float y, int width, int height, bool tappable = false, float z = 0f)
	{
		UISprite sprite = Widget<UISprite>(Node(name, parent, x, y, z), width, height, tappable);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label(string name, GameObject parent, string text, float x, float y, int width = 500, int height = 60, float z = 0f)
	{
		// Defaults to a 500×60 area. Like every widget here, a label sits at its node's position,
		// with z giving its nearness to the UI camera.
		UILabel label = Widget<UILabel>(Node(name, parent, x, y, z), width, height);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button is its label, with a collider the label's size and an onClick running target's method.
	/// </summary>
	static UIButton Button(string name, GameObject parent, string text, float x, float y, MonoBehaviour target, string method, int width = 400, int height = 100, float z = 0f)
	{
		UILabel label = Label(name, parent, text, x, y, width, height, z);
		// The collider and the UIButton sit on the label's own object, so Game finds the button by
		// the label's name. The onClick delegate names target's method as a string, so renaming
		// that method silently cuts the link.
		Box(label.gameObject, new Vector3(width, height, 1f));
		UIButton button = label.gameObject.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static UIToggle Toggle(string name, GameObject parent, string text, float x, float y, MonoBehaviour target = null, string method = null)
	{
		// The checkbox sprite is made tappable and sits at z -1, nearer the camera than the menu
		// surface.
		UISprite box = Sprite(name, parent, "checkbox", x, y, 60, 60, true, -1f);
		// The label is the box's first child, placed 250 px to its right. BuildSettingsMenu relies
		// on this order when it reads GetChild(0).
		Label(name + "Label", box.gameObject, text, 250f, 0f, 400, 60);
		UIToggle toggle = box.gameObject.AddComponent<UIToggle>();
		if (target != null)
		{
			// With no target there is no onChange delegate. ToggleZoom, ToggleCancelResults and
			// ToggleAutoOrientate are built this way.
			toggle.onChange.Add(new EventDelegate(target, method));
		}
		return toggle;
	}

	static T Tween<T>(GameObject node, float duration) where T : UITweener
	{
		T tween = node.AddComponent<T>();
		tween.duration = duration;
		// Disabled on creation, so no tween runs at start. Each one stays still until something
		// enables it.
		tween.enabled = false;
		return tween;
	}

	static TweenPosition TweenMove(GameObject node, Vector3 from, Vector3 to, float duration)
	{
		TweenPosition tween = Tween<TweenPosition>(node, duration);
		tween.from = from;
		tween.to = to;
		return tween;
	}

	#endregion

	/// <summary>
	/// Builds the whole scene for the current Screen size, then activates it.
	/// </summary>
	public void Build()
	{
		width = Screen.width;
		height = Screen.height;
		// Gravity points along +z, away from the dice camera at z -60. Dice spawn at z -20
		// (DiePrefabs.Build) and fall onto the ground, whose top face is at z 0.
		Physics.gravity = new Vector3(0f, 0f, 60f);

		GameObject diceCameraObject = Root("DiceCamera", 0f, 0f, -60f);
		diceCameraObject.tag = "MainCamera";
		diceCamera = diceCameraObject.AddComponent<Camera>();
		// A narrow 20° view from 60 units away. Game prints this value as the "camera fov" line,
		// so changing it here changes the screen text.
		diceCamera.fieldOfView = 20f;
		GameObject light = Root("DieLight");
		light.tag = "DieLight";
		light.transform.localRotation = Quaternion.Euler(20f, -15f, 0f);

		// The background comes first because it creates matRollingBG, which BuildUI hands to the
		// settings menu. BuildTable returns the ConstraintsManager passed on to diceController
		// below.
		BuildBackground();
		ConstraintsManager constraints = BuildTable();

		GameObject uiCameraObject = Root("UICamera", kUICameraPosition.x, kUICameraPosition.y, kUICameraPosition.z);
		uiCameraObject.layer = kUILayer;
		uiCamera = uiCameraObject.AddComponent<Camera>();
		uiCamera.orthographic = true;
		// Half the screen height, which maps one world unit to one pixel. For example, height 1280
		// gives size 640, so the view spans y from -640 to 640 around the camera.
		uiCamera.orthographicSize = height / 2f;
		uiCameraObject.AddComponent<UICamera>();

		GameObject audio = Root("AudioController");
		audio.tag = AudioController.kTag;
		AudioController audioController = audio.AddComponent<AudioController>();
		// Two separate AudioSources on the same object, one for sound effects and one for music.
		// That way one does not cut off the other.
		audioController.audioSFx = audio.AddComponent<AudioSource>();
		audioController.audioMusic = audio.AddComponent<AudioSource>();

		// Created before the die prefabs and the UI templates, all of which parent to it.
		prefabs = Root("Prefabs");
		GameObject controller = Root("DiceController");
		controller.tag = DiceController.kTag;
		diceController = controller.AddComponent<DiceController>();
		controller.AddComponent<ScreenOrientationController>();
		diceController.diceCamera = diceCamera;
		diceController.rollingConstraints = constraints;
		diceController.parentDice = Node("Dice", controller);
		diceController.matDieNormal = new Material { name = "DieNormal" };
		diceController.matDieWobble = new Material { name = "DieWobble" };
		// A single shadow material is shared by every die prefab's Shadow child.
		Material shadowMaterial = new Material { name = "DieShadow" };
		GameObject diePrefabs = Node("Dice", prefabs);
		// DiePrefabs.Build looks the type up in its own face table. A type from DiceDB that has no
		// entry there throws KeyNotFoundException here, partway through Build.
		foreach (DieType type in DiceDB.GetAllTypes())
		{
			SetDiePrefab(type, DiePrefabs.Build(type, diePrefabs, diceController.matDieNormal, shadowMaterial));
		}

		// Needs diceController, prefabs and matRollingBG to exist already. It writes
		// diceController.menuSettings.
		BuildUI();

		// Activating a root does not touch children that a builder deactivated on their own, such
		// as the menus and dialogs. Those stay hidden.
		foreach (GameObject root in roots)
		{
			if (root != prefabs)
			{
				root.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Maps each type to its DiceController field. A type not listed in the switch is dropped
	/// without error, and its prefab stays under the inactive Prefabs root.
	/// </summary>
	void SetDiePrefab(DieType type, GameObject prefab)
	{
		DiceController controller = diceController;
		switch (type)
		{
			case DieType.Generic_D4: controller.prefabD4 = prefab; break;
			case DieType.Generic_D6: controller.prefabD6 = prefab; break;
			case DieType.Generic_D8: controller.prefabD8 = prefab; break;
			case DieType.Generic_D10: controller.prefabD10 = prefab; break;
			case DieType.Generic_D12: controller.prefabD12 = prefab; break;
			case DieType.Generic_D20: controller.prefabD20 = prefab; break;
			case DieType.Generic_D100: controller.prefabD100 = prefab; break;
			case DieType.SWRPG_Boost: controller.prefabRPGBoost = prefab; break;
			case DieType.SWRPG_Setback: controller.prefabRPGSetback = prefab; break;
			case DieType.SWRPG_Ability: controller.prefabRPGAbility = prefab; break;
			case DieType.SWRPG_Difficulty: controller.prefabRPGDifficulty = prefab; break;
			case DieType.SWRPG_Proficiency: controller.prefabRPGProficiency = prefab; break;
			case DieType.SWRPG_Challenge: controller.prefabRPGChallenge = prefab; break;
			case DieType.SWRPG_Force: controller.prefabRPGForce = prefab; break;
			case DieType.XWing_Attack: controller.prefabXWingAttack = prefab; break;
			case DieType.XWing_Defense: controller.prefabXWingDefense = prefab; break;
			case DieType.ARM_Black: controller.prefabArmadaBlack = prefab; break;
			case DieType.ARM_Blue: controller.prefabArmadaBlue = prefab; break;
			case DieType.ARM_Red: controller.prefabArmadaRed = prefab; break;
			case DieType.IA_Black: controller.prefabIABlack = prefab; break;
			case DieType.IA_Blue: controller.prefabIABlue = prefab; break;
			case DieType.IA_Red: controller.prefabIARed = prefab; break;
			case DieType.IA_Green: controller.prefabIAGreen = prefab; break;
			case DieType.IA_White: controller.prefabIAWhite = prefab; break;
			case DieType.IA_Yellow: controller.prefabIAYellow = prefab; break;
			case DieType.Rebellion_Black: controller.prefabRebellionBlack = prefab; break;
			case DieType.Rebellion_Red: controller.prefabRebellionRed = prefab; break;
		}
	}

	/// <summary>
	/// The rolling background: a quad with the background material before its own orthographic
	/// camera, which CameraScript keeps sized.
	/// </summary>
	void BuildBackground()
	{
		// The camera sits 10 units in front of the quad at the same x and y, so the quad is
		// centred in its view.
		GameObject backgroundCamera = Root("BackgroundCamera", kBackgroundPosition.x, kBackgroundPosition.y, -10f);
		Camera camera = backgroundCamera.AddComponent<Camera>();
		camera.orthographic = true;
		backgroundCamera.AddComponent<CameraScript>();
		GameObject background = Root("Background", kBackgroundPosition.x, kBackgroundPosition.y, 0f);
		// Keeps the quad in the screen's aspect. For example, 720×1280 gives a y scale of 1.5 ×
		// 1280 / 720 ≈ 2.67 against an x scale of 1.5.
		background.transform.localScale = new Vector3(1.5f, 1.5f * height / width, 1f);
		background.AddComponent<MeshFilter>().mesh = CubeMesh();
		matRollingBG = new Material { name = "RollingBackground" };
		background.AddComponent<MeshRenderer>().material = matRollingBG;
	}

	/// <summary>
	/// The table: ground (top face at z = 0), four walls that ConstraintsManager moves to the view's
	/// edges, a lid above, a back behind and the ground trigger just above the ground.
	/// </summary>
	ConstraintsManager BuildTable()
	{
		GameObject table = Root("Table");
		ConstraintsManager constraints = table.AddComponent<ConstraintsManager>();
		// Centre z 1 and depth 2 span z 0 to 2, so the top face is at z 0, where the dice land
		// under +z gravity.
		constraints.groundGO = Solid("Ground", table, new Vector3(0f, 0f, 1f), new Vector3(60f, 60f, 2f));
		// The side walls are 4 thick and 60 deep, centred at z -10, so they span z -40 to 20. They
		// are tagged Wall, which the ground, lid and back are not.
		constraints.west = Solid("West", table, new Vector3(-10f, 0f, -10f), new Vector3(4f, 60f, 60f), "Wall");
		constraints.east = Solid("East", table, new Vector3(10f, 0f, -10f), new Vector3(4f, 60f, 60f), "Wall");
		constraints.north = Solid("North", table, new Vector3(0f, 10f, -10f), new Vector3(60f, 4f, 60f), "Wall");
		constraints.south = Solid("South", table, new Vector3(0f, -10f, -10f), new Vector3(60f, 4f, 60f), "Wall");
		// The lid spans z -26 to -24, between the camera at -60 and the dice spawn height of -20.
		// The lid and the back are handed over as their BoxColliders, the other sides as
		// GameObjects.
		constraints.front = Solid("Front", table, new Vector3(0f, 0f, -25f), new Vector3(60f, 60f, 2f)).GetComponent<BoxCollider>();
		// The back spans z 2 to 4, directly behind the ground.
		constraints.back = Solid("Back", table, new Vector3(0f, 0f, 3f), new Vector3(60f, 60f, 2f)).GetComponent<BoxCollider>();
		// Spans z -3 to 0, the layer just above the ground's top face. Its collider is turned into
		// a trigger on the next line.
		GameObject trigger = Solid("GroundTrigger", table, new Vector3(0f, 0f, -1.5f), new Vector3(60f, 60f, 3f), "GroundTrigger");
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		return constraints;
	}

	static GameObject Solid(string name, GameObject parent, Vector3 position, Vector3 scale, string tag = null)
	{
		GameObject solid = Node(name, parent, position.x, position.y, position.z);
		// The scale sets the box's world size, because Box gives it a unit collider.
		solid.transform.localScale = scale;
		Box(solid, Vector3.one);
		if (tag != null)
		{
			solid.tag = tag;
		}
		return solid;
	}

	#region UI

	void BuildUI()
	{
		// Placed at the UI camera's x and y and kUIDistance in front of it. With one unit per
		// pixel, local (0, 0) is the screen centre.
		GameObject uiRoot = Root("UIRoot", kUICameraPosition.x, kUICameraPosition.y, kUIDistance);
		uiRoot.layer = kUILayer;
		diceUI = uiRoot.AddComponent<DiceUIController>();
		diceUI.uiCamera = uiCamera;

		// Table UI, hung from the screen's top edge so that SetupUIForScreen's scale keeps it there:
		// the add-dice list along the top, the results down the right side, both clear of the dice.
		GameObject tableUI = Node("TableUI", uiRoot, 0f, height / 2f);
		diceUI.parentTableUI = tableUI;
		diceUI.addDiceList = BuildAddDiceList(tableUI);
		GameObject results = Node("Results", tableUI);
		// For example, 720 wide gives x = 300, 60 px inside the right edge, and y = -300 from the
		// top. Rows stack downward 90 px apart.
		diceUI.gridResults = Node("ResultsGrid", results, width / 2f - 60f, -300f).AddComponent<UIGrid>();
		diceUI.gridResults.arrangement = UIGrid.Arrangement.Vertical;
		diceUI.gridResults.cellHeight = 90f;
		diceUI.prefabResultItem = BuildResultItem();

		// Overlays, nearer the camera than the table UI.
		UISprite maxDice = Sprite("DialogMaxDice", uiRoot, "dialog_dim", 0f, 0f, (int)width, (int)height, true, -60f);
		maxDice.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(diceUI, "HideMaxDiceDialog"));
		Label("MaxDiceLabel", maxDice.gameObject, "THE TABLE HOLDS AT MOST 20 DICE", 0f, 0f, 600, 80, -1f);
		maxDice.gameObject.SetActive(false);
		diceUI.dialogMaxDice = maxDice.gameObject;

		// Built first because the radial menu and diceController take references from it.
		menuController = BuildMainMenu(uiRoot);
		diceUI.menuMain = menuController;
		diceController.menuSettings = menuController.menuSettings;
		diceUI.menuRadial = BuildRadialMenu(uiRoot);
		diceUI.menuRadial.menuMain = menuController;
		diceUI.menuRadial.menuPresets = BuildPresetManager(uiRoot);
		diceUI.menuRadial.menuDieEdit = BuildDieEditDialog(uiRoot);
	}

	AddDiceList BuildAddDiceList(GameObject tableUI)
	{
		GameObject listObject = Node("AddDiceList", tableUI);
		AddDiceList list = listObject.AddComponent<AddDiceList>();
		list.panelListMain = listObject.AddComponent<UIPanel>();
		// The tween moves the list between y 400 and 0. tweenFactor is set to 1, the end of the
		// from→to range.
		list.tweenPos = TweenMove(listObject, new Vector3(0f, 400f, 0f), Vector3.zero, 0.3f);
		list.tweenPos.tweenFactor = 1f;
		GameObject scroll = Node("AddDiceScroll", listObject);
		list.panelListDrag = scroll.AddComponent<UIScrollView>();
		// Nine cells fit between 40 px margins. For 720 wide, cell = 640 / 9 ≈ 71.1 and the first
		// cell centre is -360 + 40 + 35.6 ≈ -284.4. The ninth then lands at ≈ 284.4.
		float cell = (width - 80f) / 9f;
		list.parentLayout = Node("AddDiceGrid", scroll, -width / 2f + 40f + cell / 2f, -60f).AddComponent<UIGrid>();
		list.parentLayout.cellWidth = cell;
		list.parentLayout.cellHeight = 80f;
		list.parentLayout.maxPerLine = 9;

		// The item: its die picture is the widget, AddDiceList scales it to 0.6.
		GameObject item = Node("AddDieItem", prefabs);
		// The Prefabs root never gets a layer, so each template under it sets kUILayer itself.
		// Children made afterwards inherit it.
		item.layer = kUILayer;
		DieTypeImageView image = item.AddComponent<DieTypeImageView>();
		image.imageDieType = Widget<UISprite>(item, 100, 100, true);
		item.AddComponent<AddDieListItem>().imageDieView = image;
		list.prefabListItem = item;
		return list;
	}

	GameObject BuildResultItem()
	{
		GameObject row = Node("ResultRow", prefabs);
		row.layer = kUILayer;
		ResultListItem item = row.AddComponent<ResultListItem>();
		// The row's own sprite is its tappable background, and the UIButton next to it calls
		// ResultTapped.
		item.spriteBGShade = Widget<UISprite>(row, 100, 80, true);
		item.spriteBGShade.spriteName = "result_bg";
		item.ButtonBGShade = row.AddComponent<UIButton>();
		item.ButtonBGShade.onClick.Add(new EventDelegate(item, "ResultTapped"));
		item.tweenMain = FadeIn(row);

		// The number view and the symbol view share one spot at z -1.
		item.spriteNumberBorder = Sprite("NumberView", row, "result_border", 0f, 0f, 90, 70, false, -1f);
		item.NumberView = item.spriteNumberBorder.gameObject;
		item.tweenNumber = FadeIn(item.NumberView);
		item.labelNumberQuantity = Label("ResultNumber", item.NumberView, "", 0f, 0f, 100, 60, -1f);

		item.spriteSymbolBorder = Sprite("SymbolView", row, "result_border", 0f, 0f, 90, 70, false, -1f);
		item.SymbolView = item.spriteSymbolBorder.gameObject;
		item.tweenSymbol = FadeIn(item.SymbolView);
		// The shadow sits 2 px right and 2 px below the icon, and at z -1 against the icon's -2,
		// so the icon draws over it.
		item.spriteSymbolShadow = Sprite("SymbolShadow", item.SymbolView, "", -18f, -2f, 44, 44, false, -1f);
		item.spriteSymbolIcon = Sprite("SymbolIcon", item.SymbolView, "", -20f, 0f, 44, 44, false, -2f);
		item.labelQty = Label("ResultQty", item.SymbolView, "", 25f, 0f, 40, 60, -1f);
		return row;
	}

	static TweenAlpha FadeIn(GameObject node)
	{
		// Fades alpha from 0 to 1 over 0.25 s. Like every Tween here, it is created disabled.
		TweenAlpha tween = Tween<TweenAlpha>(node, 0.25f);
		tween.from = 0f;
		tween.to = 1f;
		return tween;
	}

	RadialMenuController BuildRadialMenu(GameObject uiRoot)
	{
		// At z -40, nearer the camera than the table UI but behind MainMenu's -100.
		GameObject menuObject = Node("RadialMenu", uiRoot, 0f, 0f, -40f);
		RadialMenuController menu = menuObject.AddComponent<RadialMenuController>();
		// Behind the buttons, it takes every other touch on the screen: lifting there closes the menu.
		GameObject background = Node("RadialBackground", menuObject, 0f, 0f, 10f);
		// Twice the screen in each direction, for example 1440×2560 on a 720×1280 screen, at local
		// z 10 behind the buttons.
		Box(background, new Vector3(width * 2f, height * 2f, 1f));
		background.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu, "CloseMenu"));
		menu.menuBGCollider = background;

		GameObject panel = Node("RadialPanel", menuObject);
		// The panel starts scaled to 0.01. tweenPosition and tweenScale are attached here with no
		// from or to values set.
		panel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		menu.tweenPosition = Tween<TweenPosition>(panel, 0.2f);
		menu.tweenScale = Tween<TweenScale>(panel, 0.2f);
		UISprite spin = Sprite("RadialSpin", panel, "radial_ring", 0f, 0f, 460, 460, false, 2f);
		menu.parentBGSpin = spin.gameObject;
		// A 4-second turn toward -360° about z, on the ring sprite only, not the buttons.
		menu.tweenActiveRotation = Tween<TweenRotation>(spin.gameObject, 4f);
		menu.tweenActiveRotation.to = new Vector3(0f, 0f, -360f);
		menu.textFunction = Label("RadialLabel", panel, "", 0f, 250f, 400, 60);

		// The six outer buttons lie on a ring of radius about 160, 60° apart. For example, (139,
		// 80) is √(139² + 80²) ≈ 160.4 from the centre, matching (0, 160).
		menu.buttonNothing = RadialButton("RadialNothing", panel, "radial_center", 0f, 0f);
		menu.buttonRoll = RadialButton("RadialRoll", panel, "radial_roll", 0f, 160f);
		menu.buttonZoom = RadialButton("RadialZoom", panel, "radial_zoom", 139f, 80f);
		menu.buttonDelete = RadialButton("RadialDelete", panel, "radial_delete", 139f, -80f);
		menu.buttonPreset = RadialButton("RadialPresets", panel, "radial_presets", 0f, -160f);
		menu.buttonDieEdit = RadialButton("RadialEdit", panel, "radial_edit", -139f, -80f);
		menu.buttonMenu = RadialButton("RadialMenu", panel, "radial_menu", -139f, 80f);
		// Hidden until shown, and stays inactive when Build activates UIRoot.
		menuObject.SetActive(false);
		return menu;
	}

	static RadialUIButton RadialButton(string name, GameObject parent, string icon, float x, float y)
	{
		RadialUIButton button = Node(name, parent, x, y).AddComponent<RadialUIButton>();
		button.spriteBG = Widget<UISprite>(button.gameObject, 100, 100, true);
		button.spriteBG.spriteName = "radial_button";
		// The UIButton gets no onClick here, unlike Button's.
		button.buttonInteract = button.gameObject.AddComponent<UIButton>();
		button.spriteIcon = Sprite(name + "Icon", button.gameObject, icon, 0f, 0f, 60, 60, false, -1f);
		return button;
	}

	/// <summary>
	/// A menu opened over the table: a full-screen sprite that keeps touches from the table's UI.
	/// </summary>
	GameObject Dialog(string name, GameObject parent, float z)
	{
		// The dialog is as large as the screen and has a collider, so taps anywhere on it land
		// here rather than on the UI behind.
		return Sprite(name, parent, "dialog_dim", 0f, 0f, (int)width, (int)height, true, z).gameObject;
	}

	MenuPresetManager BuildPresetManager(GameObject uiRoot)
	{
		GameObject menuObject = Dialog("Presets", uiRoot, -40f);
		MenuPresetManager menu = menuObject.AddComponent<MenuPresetManager>();
		// The title is placed from the top edge: height / 2 - 120 from the centre.
		Label("PresetTitle", menuObject, "PRESETS", 0f, height / 2f - 120f, 500, 80, -1f);
		menu.gridPresets = Node("PresetGrid", menuObject, 0f, height / 2f - 240f, -1f).AddComponent<UIGrid>();
		menu.gridPresets.arrangement = UIGrid.Arrangement.Vertical;
		menu.gridPresets.cellHeight = 90f;
		menu.toggleAdditive = Toggle("PresetAdditive", menuObject, "ADDITIVE", -150f, -height / 2f + 300f, menu, "AdditiveToggled");
		Button("PresetSave", menuObject, "SAVE", -220f, -height / 2f + 160f, menu, "SaveSelected", 200, 100, -1f);
		Button("PresetDelete", menuObject, "DELETE", 0f, -height / 2f + 160f, menu, "DeleteSelected", 200, 100, -1f);
		Button("PresetClose", menuObject, "CLOSE", 220f, -height / 2f + 160f, menu, "CloseMenu", 200, 100, -1f);

		// The template row is one tappable 500×80 label whose UIButton calls PresetTapped. It
		// lives under the inactive Prefabs root.
		GameObject item = Node("PresetItem", prefabs);
		item.layer = kUILayer;
		Widget<UILabel>(item, 500, 80, true);
		item.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu, "PresetTapped"));
		menu.prefabPresetItem = item;

		// At local z -10, nearer the camera than the Presets dialog it covers.
		menu.dialogSave = Dialog("DialogSave", menuObject, -10f);
		Label("SaveLabel", menu.dialogSave, "PRESET NAME", 0f, 200f, 500, 80, -1f);
		menu.inputPresetName = Sprite("PresetName", menu.dialogSave, "input", 0f, 100f, 500, 80, true, -1f).gameObject.AddComponent<UIInput>();
		// The UIInput is given the label that shows its text. Game prints the input's value, not
		// this label's text.
		menu.inputPresetName.label = Label("PresetNameLabel", menu.inputPresetName.gameObject, "", 0f, 0f, 480, 60, -1f);
		Button("PresetConfirm", menu.dialogSave, "SAVE", -130f, -50f, menu, "SaveConfirmed", 220, 100, -1f);
		Button("PresetCancel", menu.dialogSave, "CANCEL", 130f, -50f, menu, "SaveCancelled", 220, 100, -1f);
		menu.dialogSave.SetActive(false);

		menu.dialogDelete = Dialog("DialogDelete", menuObject, -10f);
		menu.labelDelete = Label("DeleteLabel", menu.dialogDelete, "", 0f, 150f, 600, 80, -1f);
		Button("DeleteConfirm", menu.dialogDelete, "DELETE", -130f, -50f, menu, "DeleteConfirmed", 220, 100, -1f);
		Button("DeleteCancel", menu.dialogDelete, "CANCEL", 130f, -50f, menu, "DeleteCancelled", 220, 100, -1f);
		menu.dialogDelete.SetActive(false);
		// The dialog and both of its sub-dialogs start inactive.
		menuObject.SetActive(false);
		return menu;
	}

	DieEditDialog BuildDieEditDialog(GameObject uiRoot)
	{
		GameObject menuObject = Dialog("DieEdit", uiRoot, -40f);
		DieEditDialog menu = menuObject.AddComponent<DieEditDialog>();
		Label("EditTitle", menuObject, "MODIFY RESULT", 0f, height / 2f - 120f, 500, 80, -1f);
		// Three 240 px columns starting at x -240, so the column centres fall at -240, 0 and 240,
		// symmetric on screen.
		menu.gridSides = Node("EditGrid", menuObject, -240f, height / 2f - 260f, -1f).AddComponent<UIGrid>();
		menu.gridSides.maxPerLine = 3;
		menu.gridSides.cellWidth = 240f;
		menu.gridSides.cellHeight = 100f;
		Button("EditClose", menuObject, "CLOSE", 0f, -height / 2f + 160f, menu, "CloseMenu", 200, 100, -1f);

		GameObject item = Node("SideItem", prefabs);
		item.layer = kUILayer;
		Widget<UILabel>(item, 220, 90, true);
		item.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu, "SideTapped"));
		menu.prefabSideItem = item;
		menuObject.SetActive(false);
		return menu;
	}

	/// <summary>
	/// The main menu: doors that close over the table, the circle fill, the "something new" dialog
	/// and the menus that MenuController pushes, each with a TweenPosition on its root.
	/// </summary>
	MenuController BuildMainMenu(GameObject uiRoot)
	{
		GameObject menuObject = Node("MainMenu", uiRoot, 0f, 0f, -100f);
		MenuController menu = menuObject.AddComponent<MenuController>();
		// A plain UIWidget the size of the screen. Game.Shown skips widgets of exactly this type,
		// so it is never printed.
		menu.WidgetMenuSize = Widget<UIWidget>(Node("MenuSize", menuObject), (int)width, (int)height);

		// The doors and the fill sit behind the menus, whose roots tween to z = 0.
		UISprite doorTop = Sprite("DoorTop", menuObject, "door_top", 0f, height * 0.75f, (int)width, (int)(height / 2f), true, 20f);
		// Each door is half the screen tall. It slides from just off the screen edge to cover its
		// half. For height 1280, the top door moves from y 960 (spanning 640–1280) to 320
		// (spanning 0–640).
		menu.tweenPosTopParent = TweenMove(doorTop.gameObject, new Vector3(0f, height * 0.75f, 20f), new Vector3(0f, height * 0.25f, 20f), 0.5f);
		UISprite doorBottom = Sprite("DoorBottom", menuObject, "door_bottom", 0f, -height * 0.75f, (int)width, (int)(height / 2f), true, 20f);
		menu.tweenPosBottom = TweenMove(doorBottom.gameObject, new Vector3(0f, -height * 0.75f, 20f), new Vector3(0f, -height * 0.25f, 20f), 0.5f);
		menu.TextureCircleFill = Widget<UITexture>(Node("CircleFill", menuObject, 0f, 0f, 10f), (int)width, (int)width);
		// Starts empty. Game.Shown skips a UITexture with fillAmount ≤ 0, so it stays off the
		// screen text until it fills.
		menu.TextureCircleFill.fillAmount = 0f;

		menu.menuMainMenu = BuildMenuMain(menuObject, menu);
		// The button column's tween is reused here rather than built twice.
		menu.tweenPosButtons = menu.menuMainMenu.TweenPos;
		menu.menuDiceManager = BuildActiveDiceMenu(menuObject);
		menu.menuSettings = BuildSettingsMenu(menuObject);
		menu.menuCredits = BuildCreditsMenu(menuObject);
		menu.menuHelp = BuildHelpMenu(menuObject);

		// "Something new": a dimmed screen and a dialog that scales in, dismissed by its button.
		menu.menuSomethingNew = Node("SomethingNew", menuObject, 0f, 0f, -50f);
		UISprite dim = Sprite("SomethingNewBG", menu.menuSomethingNew, "dialog_dim", 0f, 0f, (int)width, (int)height, true);
		menu.tweenColorNewBG = Tween<TweenColor>(dim.gameObject, 0.3f);
		// Fades the dim sprite from clear black to black at 0.7 alpha.
		menu.tweenColorNewBG.from = new Color(0f, 0f, 0f, 0f);
		menu.tweenColorNewBG.to = new Color(0f, 0f, 0f, 0.7f);
		UISprite dialog = Sprite("SomethingNewDialog", menu.menuSomethingNew, "dialog", 0f, 0f, 560, 400, false, -1f);
		menu.tweenScaleNewDialog = Tween<TweenScale>(dialog.gameObject, 0.3f);
		// Only the start scale of 0.01 is set. The end value stays whatever TweenScale defaults
		// to.
		menu.tweenScaleNewDialog.from = new Vector3(0.01f, 0.01f, 0.01f);
		Label("SomethingNewText", dialog.gameObject, "NEW: IMPERIAL ASSAULT, ARMADA AND REBELLION DICE", 0f, 80f, 520, 120, -1f);
		Button("ButtonSomethingNew", dialog.gameObject, "OK", 0f, -120f, menu, "DismissSomethingNewDialog", 200, 100, -1f);
		// The dialog and the whole main menu start inactive.
		menu.menuSomethingNew.SetActive(false);
		menuObject.SetActive(false);
		return menu;
	}

	/// <summary>
	/// A menu that MenuController pushes: its panel, its slide tween and, with a title, the title and
	/// a back button that closes it.
	/// </summary>
	T PushedMenu<T>(string name, GameObject parent, string title, out UIPanel panel) where T : MenuBase
	{
		GameObject menuObject = Node(name, parent);
		panel = menuObject.AddComponent<UIPanel>();
		Tween<TweenPosition>(menuObject, 0.3f);
		// Deactivated before the menu script is added, so the script is attached to an inactive
		// object.
		menuObject.SetActive(false);
		T menu = menuObject.AddComponent<T>();
		if (title != null)
		{
			Label(name + "Title", menuObject, title, 0f, height / 2f - 80f, 400, 80, -1f);
			// The back button goes in the top-left corner. For 720×1280 it sits at (-270, 560).
			// Passing a null title, as MenuMain does, gives no title and no back button.
			Button("BackButton", menuObject, "BACK", -width / 2f + 90f, height / 2f - 80f, menu, "CloseMenu", 160, 80, -1f);
		}
		return menu;
	}

	MenuMain BuildMenuMain(GameObject parent, MenuController controller)
	{
		MenuMain menu = PushedMenu<MenuMain>("MenuMain", parent, null, out UIPanel panel);
		GameObject menuObject = menu.gameObject;
		menu.PanelMain = panel;

		// A spinning, vertex-coloured die decorates the menu.
		GameObject decoration = Node("MenuDie", menuObject, 0f, height / 2f - 150f, -5f);
		// Scales the unit cube mesh to 80 px in the UI's one-unit-per-pixel space.
		decoration.transform.localScale = new Vector3(80f, 80f, 80f);
		VertexColorer colorer = decoration.AddComponent<VertexColorer>();
		colorer.mesh = decoration.AddComponent<MeshFilter>();
		colorer.mesh.mesh = CubeMesh();
		// Tinted with the X-Wing attack die's colour from DiceDB.
		colorer.vertexColors = DiceDB.GetTintColorForDie(DieType.XWing_Attack);
		decoration.AddComponent<MeshRenderer>().material = diceController.matDieNormal;
		decoration.AddComponent<SlowSpin>();

		// Starts one screen height below its rest position. For 1280 high it moves from y -950 to
		// 330, at which point the six buttons sit at 330 down to -320, all on screen.
		GameObject buttons = Node("MainButtons", menuObject, 0f, 330f - height, -1f);
		menu.LayoutButtonGrid = buttons.AddComponent<UIGrid>();
		menu.LayoutButtonGrid.arrangement = UIGrid.Arrangement.Vertical;
		menu.LayoutButtonGrid.cellHeight = 130f;
		menu.TweenPos = TweenMove(buttons, new Vector3(0f, 330f - height, -1f), new Vector3(0f, 330f, -1f), 0.4f);
		menu.ButtonRoll = Button("ButtonRoll", buttons, "ROLL", 0f, 0f, controller, "CloseMenu");
		menu.ButtonActiveDice = Button("ButtonActiveDice", buttons, "ACTIVE DICE", 0f, -130f, controller, "ShowDiceManagerMenu");
		menu.ButtonSettings = Button("ButtonSettings", buttons, "SETTINGS", 0f, -260f, controller, "ShowSettingsMenu");
		menu.ButtonHelp = Button("ButtonHelp", buttons, "HELP", 0f, -390f, controller, "ShowHelpMenu");
		// The credits button is not stored on the menu, unlike the others.
		Button("ButtonCredits", buttons, "CREDITS", 0f, -520f, controller, "ShowCreditsMenu");
		menu.ButtonExit = Button("ButtonExit", buttons, "EXIT", 0f, -650f, controller, "ExitApplication");
		return menu;
	}

	MenuActiveDice BuildActiveDiceMenu(GameObject parent)
	{
		MenuActiveDice menu = PushedMenu<MenuActiveDice>("MenuActiveDice", parent, "ACTIVE DICE", out UIPanel panel);
		GameObject menuObject = menu.gameObject;
		menu.PanelMain = panel;
		GameObject scroll = Node("ActiveDiceScroll", menuObject);
		menu.draggableArea = scroll.AddComponent<UIScrollView>();
		// The six groups are shown whole, the table shrunk to the screen's height.
		GameObject table = Node("GroupTable", scroll, 0f, height / 2f - 150f, -1f);
		// Shrinks the table to fit both the height (a 2100 px tall table) and the width (640 px),
		// never enlarging it. For 720×1280: min(1, 1080 / 2100 ≈ 0.514, 660 / 640 ≈ 1.03) = 0.514.
		float scale = Mathf.Min(Mathf.Min(1f, (height - 200f) / 2100f), (width - 60f) / 640f);
		table.transform.localScale = new Vector3(scale, scale, 1f);
		menu.layoutGroups = table.AddComponent<UITable>();
		menu.layoutGroups.padding = new Vector2(0f, 10f);

		// The group template lives in the menu; MenuActiveDice clones it into the table.
		GameObject group = Node("ActiveDiceGroup", menuObject);
		ActiveDiceGroup groupArea = group.AddComponent<ActiveDiceGroup>();
		groupArea.labelTitle = Widget<UILabel>(group, 600, 50, true);
		groupArea.imageTitleBarBG = Sprite("TitleBar", group, "group_title", 0f, 0f, 640, 50, false, 1f);
		groupArea.imageDieAreaBG = Sprite("DieArea", group, "group_area", 0f, -165f, 640, 280, false, 1f);
		// Seven 85 px cells starting at x -255 end at -255 + 6 × 85 = 255, centred on the group.
		groupArea.gridDice = Node("GroupGrid", group, -255f, -105f).AddComponent<UIGrid>();
		groupArea.gridDice.maxPerLine = 7;
		groupArea.gridDice.cellWidth = 85f;
		groupArea.gridDice.cellHeight = 120f;
		menu.prefabGroupArea = group;

		GameObject item = Node("ActiveDie", prefabs);
		item.layer = kUILayer;
		ActiveDieItem dieItem = item.AddComponent<ActiveDieItem>();
		dieItem.imageView = item.AddComponent<DieTypeImageView>();
		dieItem.imageView.imageDieType = Widget<UISprite>(item, 75, 75, true);
		// A small check offset to the die picture's lower right corner.
		dieItem.SpriteActive = Sprite("Check", item, "checkmark", 25f, -25f, 30, 30, false, -1f);
		menu.prefabDieItem = item;
		return menu;
	}

	MenuSettings BuildSettingsMenu(GameObject parent)
	{
		MenuSettings menu = PushedMenu<MenuSettings>("MenuSettings", parent, "SETTINGS", out UIPanel panel);
		GameObject menuObject = menu.gameObject;
		menu.PanelMain = panel;
		// The same material the background quad renders with.
		menu.matRollingBG = matRollingBG;
		menu.TexBGUI = Widget<UITexture>(Node("BackgroundPreview", menuObject, 0f, 400f, -1f), 300, 150);

		menu.popupBackground = Sprite("PopupBackground", menuObject, "popup", 0f, 270f, 400, 70, true, -1f).gameObject.AddComponent<UIPopupList>();
		menu.popupBackground.onChange.Add(new EventDelegate(menu, "OnBackgroundChange"));
		menu.popupBackground.gameObject.AddComponent<MyButtonSound>().effectToPlay = AudioController.SoundEffect.Settings_DropListShow;
		menu.toggleZoom = Toggle("ToggleZoom", menuObject, "AUTO ZOOM", -150f, 170f);
		menu.toggleResults = Toggle("ToggleResults", menuObject, "SHOW RESULTS", -150f, 80f, menu, "OnShowResultsChanged");
		menu.toggleCancelResults = Toggle("ToggleCancelResults", menuObject, "CANCEL RESULTS", -150f, -10f);
		// The toggle's first child is the label Toggle created.
		GameObject cancelLabel = menu.toggleCancelResults.transform.GetChild(0).gameObject;
		menu.tweenColorCancelResultsLabel = Tween<TweenColor>(cancelLabel, 0.3f);
		// The check sprite becomes the toggle's second child, after the label, and gets its own
		// colour tween.
		menu.tweenColorCancelResultsCheckmark = Tween<TweenColor>(Sprite("CancelCheck", menu.toggleCancelResults.gameObject, "checkmark", 0f, 0f, 40, 40, false, -1f).gameObject, 0.3f);
		menu.toggleAutoOrientate = Toggle("ToggleAutoOrientate", menuObject, "AUTO ORIENTATE", -150f, -100f);
		menu.popupSound = Sprite("PopupSound", menuObject, "popup", 0f, -200f, 400, 70, true, -1f).gameObject.AddComponent<UIPopupList>();
		menu.popupSound.onChange.Add(new EventDelegate(menu, "OnSoundPackChange"));
		menu.popupSound.gameObject.AddComponent<MyButtonSound>().effectToPlay = AudioController.SoundEffect.Settings_DropListShow;

		menu.labelShake = Label("LabelShake", menuObject, "SHAKE TO ROLL", 0f, -300f, 400, 60, -1f);
		menu.tweenColorShakeLabel = Tween<TweenColor>(menu.labelShake.gameObject, 0.3f);
		UISprite slider = Sprite("SliderShake", menuObject, "slider", 0f, -380f, 400, 50, true, -1f);
		menu.sliderShake = slider.gameObject.AddComponent<UISlider>();
		menu.sliderShake.onChange.Add(new EventDelegate(menu, "OnSensitivityChange"));
		menu.tweenColorSliderBG = Tween<TweenColor>(slider.gameObject, 0.3f);
		return menu;
	}

	MenuCreditsLegal BuildCreditsMenu(GameObject parent)
	{
		MenuCreditsLegal menu = PushedMenu<MenuCreditsLegal>("MenuCredits", parent, "CREDITS", out UIPanel panel);
		GameObject menuObject = menu.gameObject;
		menu.PanelMain = panel;
		GameObject scroll = Node("CreditsScroll", menuObject);
		menu.dragPanel = scroll.AddComponent<UIScrollView>();
		Label("CreditsText", scroll, "CREDITS AND LEGAL NOTICES", 0f, 0f, 600, 400, -1f);
		return menu;
	}

	MenuHelp BuildHelpMenu(GameObject parent)
	{
		MenuHelp menu = PushedMenu<MenuHelp>("MenuHelp", parent, "HELP", out UIPanel panel);
		GameObject menuObject = menu.gameObject;
		menu.PanelMain = panel;
		GameObject scroll = Node("HelpScroll", menuObject);
		menu.dragPanel = scroll.AddComponent<UIScrollView>();
		string[] topics = { "ADD DICE: TAP A DIE IN THE LIST AT THE TOP.", "ROLL: TAP THE TABLE, THEN ROLL, OR SHAKE THE PHONE.", "SELECT: TAP A DIE; DOUBLE TAP FOR ALL; HOLD TO INVERT." };
		for (int i = 0; i < topics.Length; ++i)
		{
			// Topics are 160 px apart starting at y 300: 300, 140 and -20.
			UILabel topic = Label("HelpTopic" + (i + 1), scroll, topics[i], 0f, 300f - i * 160f, 600, 120, -1f);
			// The box makes each topic tappable, so Game.Shown lists it. The MyButtonSound on it
			// is set to play the help-topic sound.
			Box(topic.gameObject, new Vector3(600f, 120f, 1f));
			topic.gameObject.AddComponent<MyButtonSound>().effectToPlay = AudioController.SoundEffect.Help_TopicSelected;
		}
		return menu;
	}

	#endregion
}
