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
	private GameObject menuToNavigate;

	void Start()
	{
		AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
		music.volume = GlobalOptions.MusicVolumeLevel;
		music.Play();
		controllerUi = new GameObject("ControllerUi").AddComponent<ControllerUiScript>();

		mainCanvas = addCanvas("Canvas");
		Transform panel = mainCanvas.transform.Find("Panel");
		addButton(panel, "QUICK MATCH").onClick.AddListener(() => startMode(GameGlobal.GameModes.QuickMatch, 4));
		addButton(panel, "PRACTICE").onClick.AddListener(() => startMode(GameGlobal.GameModes.Practice, 4));
		addButton(panel, "CHALLENGE").onClick.AddListener(() => startMode(GameGlobal.GameModes.ChallengeMode, 4));
		addButton(panel, GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.FreeForAll)).onClick.AddListener(() => startMode(GameGlobal.GameModes.FreeForAll, 4));
		addButton(panel, "CREDITS").onClick.AddListener(() => startMode(GameGlobal.GameModes.Credits, 5));
		addButton(panel, "CONTROLS").onClick.AddListener(() => Application.LoadLevel(3));
		addButton(panel, "OPTIONS").onClick.AddListener(() => showMenu(optionsCanvas, GameGlobal.UI_IDs.TitleOptionsMenu));
		addButton(panel, GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Quit)).onClick.AddListener(() =>
		{
			GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
			Application.Quit();
		});

		optionsCanvas = addCanvas("OptionsCanvas");
		panel = optionsCanvas.transform.Find("Panel");
		addRow<GameOptionsPlusMinus>(panel, "MUSIC").Action = GameOptionsPlusMinus.PlusMinusActions.MusicVolume;
		addRow<GameOptionsPlusMinus>(panel, "SOUND").Action = GameOptionsPlusMinus.PlusMinusActions.SoundVolume;
		addRow<GameOptionsPlusMinus>(panel, "LANGUAGE").Action = GameOptionsPlusMinus.PlusMinusActions.Language;
		GameOptionsCheckbox xinput = addRow<GameOptionsCheckbox>(panel, "XINPUT");
		xinput.Action = GameOptionsCheckbox.CheckBoxActions.UseXInput;
		Button checkButton = addButton(xinput.transform, string.Empty);
		checkButton.name = "CheckButton";
		checkButton.transform.localPosition = Vector3.zero;
		checkButton.GetComponent<GameOptionsButtonScript>().UseDefaultImages = false;
		checkButton.onClick.AddListener(xinput.Toggle);
		addButton(panel, "BACK").onClick.AddListener(() => showMenu(mainCanvas, GameGlobal.UI_IDs.TitlePlayMenu));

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
		panel.transform.SetParent(canvas.transform, false);
		return canvas;
	}

	private Button addButton(Transform parent, string text)
	{
		GameObject buttonObject = new GameObject(text);
		buttonObject.transform.SetParent(parent, false);
		buttonObject.transform.localPosition = new Vector3(0f, 240f - 60f * parent.childCount, 0f);
		Button button = buttonObject.AddComponent<Button>();
		button.image = buttonObject.AddComponent<Image>();
		GameOptionsButtonScript buttonScript = buttonObject.AddComponent<GameOptionsButtonScript>();
		buttonScript.ControllerSelectable = true;
		buttonScript.SetText(text);
		return button;
	}

	// an option row of the options window, with its label at the left
	private T addRow<T>(Transform panel, string label) where T : MonoBehaviour
	{
		GameObject row = new GameObject(label);
		row.AddComponent<RectTransform>();
		row.transform.SetParent(panel, false);
		row.transform.localPosition = new Vector3(0f, 240f - 60f * panel.childCount, 0f);
		SpriteText labelText = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, GameResources.GetCharSize("font"), 101, label);
		labelText.Transform.SetParent(row.transform, false);
		labelText.Transform.localPosition = new Vector3(-400f, -2f, 0f);
		labelText.Transform.localScale = new Vector3(100f, 100f, 100f);
		return row.AddComponent<T>();
	}
}
