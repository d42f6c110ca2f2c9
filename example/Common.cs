// Stands for the part of the scene files that the menu and the maps share: message bar, loading screen,
// colours, UI sprites, cloud saves, sounds, and the settings, loadout and store screens.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, under one root, the objects that both the menu and the maps need. Build is the only
/// public entry besides Label. It makes the message bar, loading screen, palette, UI sprites,
/// effects, cloud saver and sounds, then calls BuildSettings and BuildLoadout, and makes the store
/// last.
/// </summary>
public static class Common
{
	// Every item of src/Inventory.cs
	public static readonly string[] Skus = ("weapon_pharah weapon_jrm79 weapon_m202 weapon_m202dual weapon_m32 weapon_jrm79dual weapon_m242 weapon_m242dual weapon_m242triple " +
		"weapon_minigun weapon_minilauncherdual weapon_panzerdual weapon_panzerquad weapon_spindual weapon_gauss " +
		"skin_default skin_evil skin_retro skin_bluered skin_greyscale skin_amethyst skin_bluegreen skin_icecream").Split(' ');

	// The store's real-money products (src/Resources/catalogue.json)
	public static readonly string[] Products = "gems_100 gems_550 gems_1200 gems_2500 coins_100 coins_550 coins_1200".Split(' ');

	public static void Build (Transform _root)
	{
		GameMessage message = Wire.Make<GameMessage>("GameMessage", _root);
		// The three show times rise from short (1.5) through standard (3) to long (5), so a
		// message bar picks its display length by kind.
		message.shortShowTime = 1.5f;
		message.standardShowTime = 3f;
		message.longShowTime = 5f;
		message.wipeSpeed = 4f;
		// The mask and the text both sit under one Message parent, so hiding or moving that parent
		// moves the whole bar.
		message.messageParent = Wire.Make("Message", message.transform);
		message.messageMask = Wire.Make<Image>("Mask", message.messageParent.transform);
		message.messageText = Wire.Make<Text>("Text", message.messageParent.transform);

		Loading loading = Wire.Make<Loading>("Loading", _root);
		loading.loadingObject = Wire.Make("Screen", loading.transform);
		loading.loadingBg = Wire.Make<Image>("Background", loading.loadingObject.transform);
		Label("Text", loading.loadingObject.transform, "Loading...");
		// Fill skips loadingObject and loadingBg because they are already set, and gives only the
		// still-empty engine-typed fields blank children.
		Wire.Fill(loading);

		ColorPalette palette = Wire.Make<ColorPalette>("ColorPalette", _root);
		palette.color_ui_friendly = new Color(0.2f, 0.8f, 0.3f);
		palette.color_ui_enemy = new Color(0.9f, 0.2f, 0.2f);
		palette.color_ui_default = Color.white;

		GetUI ui = Wire.Make<GetUI>("GetUI", _root);
		ui.itemSkus = Skus;
		// The icons are made in the same order as the skus, so index i of itemIcons belongs to
		// index i of itemSkus: 23 entries, 15 weapons then 8 skins.
		ui.itemIcons = Skus.Select(s => new Sprite { name = s }).ToArray();
		// The 15 weapon icons match the fifteen weapon skus. Five health bars are the steps 100,
		// 125, 150, 175 and 200, which rise by 25.
		Wire.Fill(ui, ("weaponIcons", 15), ("healthbars", 5)); // health 100, 125, .. 200

		Wire.Make<UIEffects>("UIEffects", _root);
		Wire.Make<CloudSaver>("CloudSaver", _root);
		// One object carries both the AudioSource and the sounds controller, and Fill gives the
		// controller's buttonClick array two blank clips.
		Wire.Fill(Wire.Make("Sounds", _root, typeof(AudioSource), typeof(GlobalSoundsController)).GetComponent<GlobalSoundsController>(), ("buttonClick", 2));

		BuildSettings(_root);
		BuildLoadout(_root);

		StoreScreenController store = Wire.Make<StoreScreenController>("Store", _root);
		// The Store component sits on the screen object, which starts inactive so the store stays
		// hidden until it is opened.
		store.storeParent = Wire.Make("Screen", store.transform, typeof(Store));
		store.storeParent.SetActive(false);
		// Each of the seven products gets its own object named after its sku, with a one-element
		// price array and an amount text.
		foreach (string sku in Products) {
			StoreProduct product = Wire.Make<StoreProduct>(sku, store.storeParent.transform);
			product.sku = sku;
			product.priceText = new[] { Wire.Make<Text>("Price", product.transform) };
			product.amountText = Wire.Make<Text>("Amount", product.transform);
		}
	}

	static void BuildSettings (Transform _root)
	{
		// One object holds the controller, the UI and the Settings. Settings is then pointed at
		// the SettingsUI on that same object.
		GameObject go = Wire.Make("Settings", _root, typeof(SettingsUIController), typeof(SettingsUI), typeof(Settings));
		SettingsUIController controller = go.GetComponent<SettingsUIController>();
		SettingsUI ui = go.GetComponent<SettingsUI>();
		go.GetComponent<Settings>().settingsUI = ui;
		controller.optionsParent = Wire.Make("Options", go.transform);
		// The options stay inactive at start, so the settings screen is closed until it is opened.
		controller.optionsParent.SetActive(false);
		controller.alwaysOn = Wire.Make("Tabs", controller.optionsParent.transform);
		controller.changeMenuSpeed = 10f;
		// The five submenus are made in this fixed order, so indexes 0 to 4 below match Video,
		// Sound, Controls, ButtonLayout and Gameplay.
		controller.submenuMasks = "Video Sound Controls ButtonLayout Gameplay".Split(' ')
			.Select(n => Wire.Make(n, controller.optionsParent.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>()).ToArray();
		controller.defaultSubmenu = controller.videoMenu = controller.submenuMasks[0];
		controller.soundMenu = controller.submenuMasks[1];
		controller.controlsMenu = controller.submenuMasks[2];
		controller.buttonLayoutMenu = controller.submenuMasks[3];
		controller.gameplayMenu = controller.submenuMasks[4];

		Transform video = controller.videoMenu.transform, controls = controller.controlsMenu.transform;
		ui.animationMoveSpeed = 10f;
		ui.animationDelay = 0.2f;
		ui.renderScaleValue = Wire.Make<Text>("RenderScale", video);
		ui.fovValue = Wire.Make<Text>("FieldOfView", video);
		// The four index fields below point into this array. StaticJoystick, at index 3, sits
		// under the controls menu, not under video.
		ui.animatedValues = new[] { Wire.Make<Text>("Textures", video), Wire.Make<Text>("AnisotropicFiltering", video),
			Wire.Make<Text>("Antialiasing", video), Wire.Make<Text>("StaticJoystick", controls) };
		ui.textureValueIndex = 0;
		ui.anisotropicValueIndex = 1;
		ui.msaaValueIndex = 2;
		ui.staticValueIndex = 3;
		ui.sensValue = Wire.Make<Text>("Sensitivity", controls);
		ui.sensFireValue = Wire.Make<Text>("FireSensitivity", controls);
		ui.joystickSizeValue = Wire.Make<Text>("JoystickSize", controls);
		ui.joystickLengthValue = Wire.Make<Text>("JoystickLength", controls);
		ui.aimAssistValue = Wire.Make<Text>("AimAssist", controller.gameplayMenu.transform);
		Wire.Fill(ui); // the plus and minus buttons
	}

	static void BuildLoadout (Transform _root)
	{
		// The stage the chosen weapon, body and thruster are shown on
		LoadoutParent stage = Wire.Make<LoadoutParent>("LoadoutStage", _root);
		// The preview transform is what the stage bobs, at speed 1 and height 0.05.
		stage.loadoutParent = Wire.Make("Preview", stage.transform).transform;
		stage.moveSpeed = 1f;
		stage.moveHeight = 0.05f;

		// The four loadout components share one object, so GetComponent on it finds each of them.
		GameObject go = Wire.Make("Loadout", _root, typeof(LoadoutView), typeof(LoadoutNew), typeof(LoadoutUI), typeof(LoadoutUIController));
		LoadoutView view = go.GetComponent<LoadoutView>();
		view.rotationAmount = 0.5f;
		view.smoothRotationSpeed = 5f;
		view.thrusterPositionY = -0.6f;
		view.objectChangeDelay = 0.1f;
		LoadoutNew loadout = go.GetComponent<LoadoutNew>();
		LoadoutUI ui = go.GetComponent<LoadoutUI>();
		// The same inactive Screen object becomes the controller's loadoutParent, and all the
		// loadout's buttons are placed under it.
		GameObject screen = go.GetComponent<LoadoutUIController>().loadoutParent = Wire.Make("Screen", go.transform);
		screen.SetActive(false); // its buttons start once the loadout first opens, after LoadoutUI built them

		loadout.loadoutInfo = Wire.Make<LoadoutInfo>("Info", screen.transform);
		loadout.loadoutInfo.barSpeed = 10f;
		Wire.Fill(loadout.loadoutInfo);

		ui.itemAmount = 8;
		// Four header buttons, named Header0 to Header3.
		ui.headerButtons = Enumerable.Range(0, 4).Select(i => Wire.Make<Button>("Header" + i, screen.transform)).ToArray();
		// The sidebar order puts Weapons at index 0 and Skins at index 1.
		ui.sidebarButtons = new[] { Wire.Make<Button>("Weapons", screen.transform), Wire.Make<Button>("Skins", screen.transform) };
		ui.itemGroupContainer = Wire.Make("Groups", screen.transform).transform;
		// This group is a template for item groups, and its Items child is where the item buttons
		// of the group go.
		ui.originalItemGroup = Wire.Make("Group", ui.itemGroupContainer, typeof(RectTransform), typeof(LoadoutItemGroup));
		ui.originalItemGroup.GetComponent<LoadoutItemGroup>().itemContainer = Wire.Make("Items", ui.originalItemGroup.transform).transform;

		// The item button is a template: ui.itemButtonOriginal holds it, and it is linked straight
		// to the LoadoutNew on the Loadout object.
		LoadoutItemButton button = Wire.Make("Item", screen.transform, typeof(RectTransform), typeof(LoadoutItemButton)).GetComponent<LoadoutItemButton>();
		button.loadout = loadout;
		button.itemIcon = Wire.Make<Image>("Icon", button.transform);
		button.equippedIcon = Label("Equipped", button.transform, "Equipped").gameObject;
		button.selection = Wire.Make<CanvasGroup>("Selection", button.transform);
		// At alpha 0 the Selected label counts as hidden, because show skips texts under a
		// CanvasGroup below 0.5.
		button.selection.alpha = 0f;
		Label("Text", button.selection.transform, "Selected");
		button.priceText = Wire.Make<Text>("Price", button.transform);
		button.coinIcon = Wire.Make<Image>("Coin", button.transform);
		ui.itemButtonOriginal = button.gameObject;
		ui.itemMissingOriginal = Wire.Make("Missing", screen.transform, typeof(Image));
	}

	/// <summary>
	/// Makes a named Text under the parent, sets its text, and returns it so callers can keep the
	/// Text or its gameObject.
	/// </summary>
	public static Text Label (string _name, Transform _parent, string _text)
	{
		Text text = Wire.Make<Text>(_name, _parent);
		text.text = _text;
		return text;
	}
}
