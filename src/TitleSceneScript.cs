/*
 * Builds the title's two menus in code at Start. The main canvas holds the mode, credits,
 * controls, options and quit buttons; the options canvas holds the music, sound, language and
 * XInput rows and a back button. showMenu shows one canvas, sets UI_ID and leaves that canvas for
 * the next Update to hand to the controller UI. Update also rewrites every button and row label
 * when the language changes, and backs out of the options window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the title (scene 2): the game's modes, the credits, the controls, the options window and quit,
/// picked with the arrow keys and Space or a controller (ControllerUiScript)
/// </summary>
public class TitleSceneScript : MonoBehaviour
{
	private ControllerUiScript controllerUi;
	private GameObject mainCanvas;
	private GameObject optionsCanvas;
	/// <summary>
	/// The canvas just shown by showMenu; it is handed to controllerUi.Init on the next Update and
	/// then cleared.
	/// </summary>
	private GameObject menuToNavigate;
	// the texts, shown again in the language picked in the options window
	private List<GameOptionsButtonScript> buttons = new List<GameOptionsButtonScript>();
	private Dictionary<SpriteText, GameResources.LanguageKeys> labels = new Dictionary<SpriteText, GameResources.LanguageKeys>();
	/// <summary>
	/// The language the texts were last written in; Update compares it with the options' current
	/// one.
	/// </summary>
	private GlobalOptions.Languages language;

	void Start()
	{
		AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
		// The music volume is taken from the options once, at scene start.
		music.volume = GlobalOptions.MusicVolumeLevel;
		music.Play();
		controllerUi = ControllerUiScript.GetControllerUiScript();	// scene content, as in the picker and the set-up

		mainCanvas = addCanvas("Canvas");
		Transform panel = mainCanvas.transform.Find("Panel");
		language = GlobalOptions.CurrentLanguage;
		// Each click handler captures its mode and scene; buttons are placed top down in the order
		// they are added.
		addButton(panel, GameResources.LanguageKeys.QuickMatch).onClick.AddListener(() => startMode(GameGlobal.GameModes.QuickMatch, (int)GameGlobal.SceneIds.ControllerSelection));
		addButton(panel, GameResources.LanguageKeys.Practice).onClick.AddListener(() => startMode(GameGlobal.GameModes.Practice, (int)GameGlobal.SceneIds.ControllerSelection));
		addButton(panel, GameResources.LanguageKeys.ChallengeMode).onClick.AddListener(() => startMode(GameGlobal.GameModes.ChallengeMode, (int)GameGlobal.SceneIds.ControllerSelection));
		addButton(panel, GameResources.LanguageKeys.FreeForAll).onClick.AddListener(() => startMode(GameGlobal.GameModes.FreeForAll, (int)GameGlobal.SceneIds.ControllerSelection));
		// Credits skip the picker and run in the gameplay scene under their own mode.
		addButton(panel, GameResources.LanguageKeys.Credits).onClick.AddListener(() => startMode(GameGlobal.GameModes.Credits, (int)GameGlobal.SceneIds.GamePlay));
		addButton(panel, GameResources.LanguageKeys.Controls).onClick.AddListener(() => Application.LoadLevel((int)GameGlobal.SceneIds.ControllerConfig));
		addButton(panel, GameResources.LanguageKeys.Options).onClick.AddListener(() => showMenu(optionsCanvas, GameGlobal.UI_IDs.TitleOptionsMenu));
		addButton(panel, GameResources.LanguageKeys.Quit).onClick.AddListener(() =>
		{
			GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
			Application.Quit();
		});

		optionsCanvas = addCanvas("OptionsCanvas");
		panel = optionsCanvas.transform.Find("Panel");
		addRow<GameOptionsPlusMinus>(panel, GameResources.LanguageKeys.Music).Action = GameOptionsPlusMinus.PlusMinusActions.MusicVolume;
		addRow<GameOptionsPlusMinus>(panel, GameResources.LanguageKeys.Sound).Action = GameOptionsPlusMinus.PlusMinusActions.SoundVolume;
		addRow<GameOptionsPlusMinus>(panel, GameResources.LanguageKeys.Language).Action = GameOptionsPlusMinus.PlusMinusActions.Language;
		GameOptionsCheckbox xinput = addRow<GameOptionsCheckbox>(panel, GameResources.LanguageKeys.XInput);
		xinput.Action = GameOptionsCheckbox.CheckBoxActions.UseXInput;
		// The XInput row gets its own check button, without the default images; clicking it
		// toggles the checkbox.
		Button checkButton = addButton(xinput.transform, GameResources.LanguageKeys.None);
		checkButton.name = "CheckButton";
		// addButton placed it by the row's child count, so it is put back at the row's origin.
		checkButton.transform.localPosition = Vector3.zero;
		checkButton.GetComponent<GameOptionsButtonScript>().UseDefaultImages = false;
		checkButton.onClick.AddListener(xinput.Toggle);
		addButton(panel, GameResources.LanguageKeys.Back).onClick.AddListener(() => showMenu(mainCanvas, GameGlobal.UI_IDs.TitlePlayMenu));

		// The main menu is shown first, so the options canvas starts hidden.
		showMenu(mainCanvas, GameGlobal.UI_IDs.TitlePlayMenu);
	}

	void Update()
	{
		// the buttons of a menu just opened exist once its rows have started
		if (menuToNavigate != null)
		{
			controllerUi.Init(menuToNavigate);
			menuToNavigate = null;
		}
		// The texts are rewritten only when the language differs from the last one seen, not every
		// frame.
		if (language != GlobalOptions.CurrentLanguage)
		{
			language = GlobalOptions.CurrentLanguage;
			foreach (GameOptionsButtonScript button in buttons)
			{
				button.SetText(button.LanguageKey);
			}
			foreach (KeyValuePair<SpriteText, GameResources.LanguageKeys> label in labels)
			{
				label.Key.SetText(GameResources.GetCurrentLanguageText(label.Value));
			}
		}
		// Back or Escape only leaves the options window; on the main menu nothing here responds to
		// it.
		if ((controllerUi.BackButtonHit || Input.GetKeyDown(KeyCode.Escape)) && GameGlobal.UI_ID == GameGlobal.UI_IDs.TitleOptionsMenu)
		{
			showMenu(mainCanvas, GameGlobal.UI_IDs.TitlePlayMenu);
		}
	}

	private void startMode(GameGlobal.GameModes mode, int scene)
	{
		GameGlobal.GameMode = mode;
		GameGlobal.ActiveGame = null;	// made again, with this mode's options, when next used
		Application.LoadLevel(scene);
	}

	private void showMenu(GameObject menu, GameGlobal.UI_IDs uiId)
	{
		// After this, exactly one of the two canvases is active.
		mainCanvas.SetActive(menu == mainCanvas);
		optionsCanvas.SetActive(menu == optionsCanvas);
		GameGlobal.UI_ID = uiId;
		menuToNavigate = menu;
	}

	private GameObject addCanvas(string name)
	{
		GameObject canvas = new GameObject(name);
		canvas.AddComponent<Canvas>();
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<RectTransform>();
		// Start finds this child by the name Panel, so the name must stay.
		panel.transform.SetParent(canvas.transform, false);
		return canvas;
	}

	private Button addButton(Transform parent, GameResources.LanguageKeys text)
	{
		GameObject buttonObject = new GameObject(text.ToString());
		buttonObject.transform.SetParent(parent, false);
		// y is set after parenting, so the first child of a panel sits at 180 and each later one
		// 60 lower (120, 60, …); rows and buttons share the count.
		buttonObject.transform.localPosition = new Vector3(0f, 240f - 60f * parent.childCount, 0f);
		Button button = buttonObject.AddComponent<Button>();
		button.image = buttonObject.AddComponent<Image>();
		GameOptionsButtonScript buttonScript = buttonObject.AddComponent<GameOptionsButtonScript>();
		buttonScript.ControllerSelectable = true;
		buttonScript.SetText(text);
		// Kept so that a language change rewrites its text.
		buttons.Add(buttonScript);
		return button;
	}

	// an option row of the options window, with its label at the left
	private T addRow<T>(Transform panel, GameResources.LanguageKeys label) where T : MonoBehaviour
	{
		GameObject row = new GameObject(label.ToString());
		row.AddComponent<RectTransform>();
		row.transform.SetParent(panel, false);
		row.transform.localPosition = new Vector3(0f, 240f - 60f * panel.childCount, 0f);
		SpriteText labelText = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, GameResources.GetCharSize("font"), 101, GameResources.GetCurrentLanguageText(label));
		labelText.Transform.SetParent(row.transform, false);
		// The label sits at -400 at the row's left, 2 units down and scaled 100, as the sprite
		// font is placed in PlusMinusOptionsScript.
		labelText.Transform.localPosition = new Vector3(-400f, -2f, 0f);
		labelText.Transform.localScale = new Vector3(100f, 100f, 100f);
		labels.Add(labelText, label);
		// The option component is added last, after the row and label are in place; the caller
		// sets its Action right after, before the component's Start runs.
		return row.AddComponent<T>();
	}
}
