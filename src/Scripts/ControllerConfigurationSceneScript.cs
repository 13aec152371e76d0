/*
 * Lets the player rebind game controls for each connected joystick model and for keyboard plus
 * mouse, and set a per-joystick dead zone, keeping saved bindings in PlayerPrefs and mirroring
 * them into GameGlobal. Start loads saved bindings into working dictionaries, finds the UI
 * canvases and buttons, and builds an index of joysticks with one entry per distinct name; an
 * index at or past that count selects the keyboard page. UI handlers such as SetA1 only record
 * which action and slot to capture. Update then calls assignButton, assignKey or assignMouse every
 * frame until an input is taken, waits for all buttons to be released, and then saves through
 * SaveCustomControls and reloads through LoadCustomControls. The fields currentActionAssigning,
 * currentKeyActionAssigning and waitForButtonRelease, together with which popup canvas is active,
 * decide the next step on each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Rewired;
using System.Linq;
using System;

/// <summary>
/// Unity calls Start once and then Update on every frame; all capture work is driven from Update by
/// polling rather than by events.
/// </summary>
public class ControllerConfigurationSceneScript : MonoBehaviour {

    /// <summary>
    /// Scene paths looked up with GameObject.Find in Start; Update shows the joystick canvas while
    /// CurrentControllerIndex selects a stick and the keyboard canvas otherwise.
    /// </summary>
    const string JOYSTICK_CANVAS_NAME = "2D/ConfigCanvas";
    const string KEYBOARD_CANVAS_NAME = "2D/KeyConfigCanvas";

    GameObject joystickCanvas;
    GameObject keyboardCanvas;
    /// <summary>
    /// Popup for the first joystick slot; altButtonAssignmentCanvas is used instead when
    /// isAssigningAlt is set, which is the case for slot 2.
    /// </summary>
    GameObject buttonAssignmentCanvas;
    GameObject altButtonAssignmentCanvas;
    /// <summary>
    /// keyAssignmentCanvas is opened by assignKey and mouseAssignmentCanvas by assignMouse; the
    /// active state of each popup feeds isAssignmentCanvasOpen.
    /// </summary>
    GameObject keyAssignmentCanvas;
    GameObject mouseAssignmentCanvas;

    /// <summary>
    /// key is the ui button name (ex:  A-1) 
    /// value is the button that this UI represents
    /// </summary>
    Dictionary<string, GameOptionsButtonScript> stickAssignmentUiButtons;
    /// <summary>
    /// Keys are "A-1" to "D-1" for keyboard keys, "A-2" to "D-2" for mouse buttons, and "D-Up",
    /// "D-Down", "D-Left", "D-Right" for the direction keys, matching what Start registers and what
    /// updateKeyboardUiButtons looks up.
    /// </summary>
    Dictionary<string, GameOptionsButtonScript> keyboardMouseAssignmentUiButtons;

    /// <summary>
    /// Its text is refreshed with UpdateText when updateStick switches to a different stick.
    /// </summary>
    GameOptionsPlusMinus deadzonePlusMinus;
    /// <summary>
    /// prevButton is hidden at index 0 and nextButton at the last stick index; Update sets initUi
    /// whenever nextButton changes visibility.
    /// </summary>
    GameOptionsButtonScript prevButton;
    GameOptionsButtonScript nextButton;
    /// <summary>
    /// Values below uniqueSticks.Count select that stick; any value at or above the count selects
    /// the keyboard and mouse page (see isKeyboard).
    /// </summary>
    int CurrentControllerIndex;
    ControllerUiScript controllerUiScript;
    string[] suffixes = new string[] { "-A", "-B", "-C", "-D", "-start", "-back", "-deadzone" };
    /// <summary>
    /// Player 0, fetched in Start; updateUiButtons swaps which controllers are attached to it.
    /// </summary>
    Rewired.Player RewiredPlayer;
    /// <summary>
    /// Map of the current stick as returned by ControllerData.GetControllerInfo; it supplies the
    /// button labels and the action ids used when building an assignment.
    /// </summary>
    ControllerMap controllerMap;
    /// <summary>
    /// Set to 4 in Start and applied to the "2D" root transform on x and y.
    /// </summary>
    float scale;
    Transform twoDee;
    /// <summary>
    /// Shows the current stick name on joystick pages and is hidden on the keyboard page.
    /// </summary>
    SpriteFontText controllerName;

    /// <summary>
    /// key is a combination of the controller and the action name (separated with an underscore)
    /// 
    /// value is the new button assignment
    /// </summary>
    Dictionary<string, RewiredElementAssignment> customButtonAssignments = new Dictionary<string, RewiredElementAssignment>();
    /// <summary>
    /// Keyed by GetDeadzoneKey(stick name) and holding the clamped dead zone; the values only reach
    /// PlayerPrefs when SaveCustomControls runs.
    /// </summary>
    Dictionary<string, float> deadzones = new Dictionary<string, float>();
    public List<string> DebugControllerAssignments = new List<string>();
    /// <summary>
    /// key is a int representing the number listed in ControllerUiScript
    /// value is the unique stick for the sticks listed in the ControllerUiScript
    /// </summary>
    Dictionary<int, Joystick> uniqueSticks = new Dictionary<int, Joystick>();
    Dictionary<int, float> naughtyButtons = new Dictionary<int, float>();

    /// <summary>
    /// True while either field holds something other than END; SetStart1 sets only the joystick
    /// action, and SetUp to SetRight set only the key action.
    /// </summary>
    bool isAssigning { get { return currentActionAssigning != Actions.END || currentKeyActionAssigning != KeyActions.END; } }
    /// <summary>
    /// Nothing in this class changes currentKeyboardIndex from 0, so only the first dictionary is
    /// read or written; Start makes sure that entry exists.
    /// </summary>
    List<Dictionary<KeyActions, KeyCode>> customKeyboardAssignments = new List<Dictionary<KeyActions, KeyCode>>();
    /// <summary>
    /// Value is the Rewired element identifier id of the mouse button captured by assignMouse.
    /// </summary>
    Dictionary<Actions, int> customMouseButtonAssignments = new Dictionary<Actions, int>();
    /// <summary>
    /// With no sticks, index 0 already counts as the keyboard page.
    /// </summary>
    bool isKeyboard { get { return CurrentControllerIndex >= uniqueSticks.Count; } }

    /// <summary>
    /// END is the "nothing being captured" value for both fields; cancelAssignment puts both back
    /// to END.
    /// </summary>
    Actions currentActionAssigning = Actions.END;
    KeyActions currentKeyActionAssigning = KeyActions.END;
    /// <summary>
    /// Starts at -1 so the first updateKeyboard call always rebuilds the keyboard UI; updateStick
    /// resets it to 0 so that coming back to the keyboard page at a nonzero index rebuilds it
    /// again.
    /// </summary>
    int currentKeyboardControllerIndex = -1;
    /// <summary>
    /// Set to null by PrevStick, NextStick and ResetButtonConfigToDefault so that the next
    /// updateStick sees a different stick and rebuilds its UI.
    /// </summary>
    Joystick currentStick;
    MouseMap currentMouseMap;
    int currentKeyboardIndex = 0;

    /// <summary>
    /// Set once an input has been captured; the next frame on which checkForNoButtonPress returns
    /// true finishes the assignment and saves.
    /// </summary>
    bool waitForButtonRelease = false;
    int menuItemA;
    int menuItemB;
    int menuItemC;
    int menuItemD;
    int menuItemStart;
    /// <summary>
    /// Slot number 1 or 2; it becomes the trailing number in the stored joystick key, as in
    /// "Pad-A_2".
    /// </summary>
    int currentButtonAssignmentNumber = 0;
    /// <summary>
    /// Refreshed on every frame that assignButton sees no valid press, so Escape can remove the
    /// binding of the slot currently being captured.
    /// </summary>
    string lastKnownKeyCheck = string.Empty;
    /// <summary>
    /// Set only by the slot-2 handlers and only on the keyboard page; Update reads it only while
    /// isKeyboard is true.
    /// </summary>
    bool isMouseAssignment = false;
    bool isAssigningAlt = false;
    /// <summary>
    /// When set, the end of Update calls controllerUiScript.Init once and clears the flag.
    /// </summary>
    bool initUi = false;

    /// <summary>
    /// The order matters: loops cast 0 up to END back to Actions, names double as Rewired action
    /// names and as parts of PlayerPrefs keys, and END marks that no action is selected; the mouse
    /// pass uses only the first four values, A to D.
    /// </summary>
    public enum Actions
    {
        A,
        B,
        C,
        D,
        start,
        back,
        END
    };

    /// <summary>
    /// Up to Right have no action names of their own in the default keyboard map;
    /// updateKeyboardUiButtons reads them from the axes "Y" and "X" with a pole.
    /// </summary>
    public enum KeyActions
    {
        A,
        B,
        C,
        D,
        Up,
        Down,
        Left,
        Right,
        END
    };

    /// <summary>
    /// The Set handlers, the dead zone buttons, the reset and the stick navigation all return early
    /// while this is true, so the capture target cannot change while a popup is showing.
    /// </summary>
    bool isAssignmentCanvasOpen
    {
        get
        {
            return buttonAssignmentCanvas.activeSelf || buttonAssignmentCanvas.activeSelf || altButtonAssignmentCanvas.activeSelf || mouseAssignmentCanvas.activeSelf || keyAssignmentCanvas.activeSelf;
        }
    }

    /// <summary>
    /// Before rebuilding labels, attaches to the Rewired player only the device being configured:
    /// the system keyboard on the keyboard page, or only currentStick on a joystick page.
    /// </summary>
    private void updateUiButtons(bool isKeyboard)
    {
        Joystick previousJoystick = null;
        if(isKeyboard)
        {
            RewiredPlayer.controllers.ClearControllersOfType<Keyboard>();
            RewiredPlayer.controllers.AddController<Keyboard>(ReInput.controllers.Keyboard.id, true);
            updateKeyboardUiButtons();
            
        }
        else  
        {
            // The first attached joystick is read before ClearAllControllers so it can still be
            // passed to controllerUiScript.SetController afterwards.
            if (RewiredPlayer.controllers.joystickCount > 0)
            {
                previousJoystick = RewiredPlayer.controllers.Joysticks[0];
            }

            RewiredPlayer.controllers.ClearAllControllers();
            RewiredPlayer.controllers.AddController<Joystick>(currentStick.id, true);

            // The working customButtonAssignments are passed along, and the returned map supplies
            // the labels read in updateJoystickUiButtons.
            ControllerData.Info info = ControllerData.GetControllerInfo(RewiredPlayer, customButtonAssignments);
            controllerMap = info.ControllerMap;

            // Receives the joystick that was attached before this call, not currentStick.
            if (previousJoystick != null)
            {
                controllerUiScript.SetController(previousJoystick);
            }


            // With no map the labels keep their old text and only an error is logged.
            if (controllerMap != null)
            {
                updateJoystickUiButtons();
            }
            else
            {
                Debug.LogError("current map is null");
            }
        }
        // Set on both branches so controllerUiScript.Init runs at the end of this frame's Update.
        initUi = true;
    }

    /// <summary>
    /// For each action, labels the bound elements in the order Rewired returns them as slots 1, 2,
    /// and so on, then blanks every slot up to 2 that got no element. Example: one element bound to
    /// B fills "B-1" and clears "B-2"; a third element would look for "B-3", which is never
    /// registered, and only log an error.
    /// </summary>
    private void updateJoystickUiButtons()
    {
        for (int i = 0; i < (int)Actions.END; i++)
        {
            int assignmentNum = 0;
            Actions action = (Actions)i;
            ActionElementMap[] maps = controllerMap.GetButtonMapsWithAction(action.ToString());
            if (maps != null)
            {
                string label = string.Empty;
                foreach (ActionElementMap m in maps)
                {
                    assignmentNum++;
                    string buttonKey = string.Format("{0}-{1}", ((Actions)i).ToString(), assignmentNum);
                    if (stickAssignmentUiButtons.ContainsKey(buttonKey))
                    {
                        // Names over 10 characters are cut to 10 and trimmed, and the dot below
                        // marks the cut. Example: a 14-character name "Right Shoul.." becomes its
                        // first 10 characters "Right Shou" plus "." giving "Right Shou.".
                        label = m.elementIdentifierName.Length > 10 ? m.elementIdentifierName.Substring(0, 10).Trim() : m.elementIdentifierName;
                        // label is the whole name when it has 10 characters or fewer, so the dot
                        // appears exactly when the name was longer than 10.
                        label += (m.elementIdentifierName.Length > label.Length) ? "." : string.Empty;
                        stickAssignmentUiButtons[buttonKey].SetText(label);
                    }
                    else
                    {
                        Debug.LogError("button not found: " + buttonKey);
                    }
                }
            }

            // Starts after the last filled slot; when two or more elements are bound the loop does
            // not run.
            for (int j = assignmentNum + 1; j <= 2; j++)
            {
                string buttonKey = string.Format("{0}-{1}", ((Actions)i).ToString(), j);
                if (stickAssignmentUiButtons.ContainsKey(buttonKey))
                {
                    stickAssignmentUiButtons[buttonKey].SetText(string.Empty);
                }
            }

        }
    }

    /// <summary>
    /// Fills the keyboard page in two passes: first the keyboard-key buttons for A to D plus the
    /// four directions, then the mouse buttons for slot 2 of A to D. Custom bindings win; otherwise
    /// the text comes from KeyboardHelper.CustomSets[currentKeyboardIndex].
    /// </summary>
    private void updateKeyboardUiButtons()
    {
        string buttonKey = string.Empty;
        KeyActions action;
        string actionName = string.Empty;
        string keyCode = string.Empty;
        int actionNum = 1;
        string label;
        int textCount = 10;
        for (int i = 0; i < (int)KeyActions.END; i++)
        {
            action = (KeyActions)i;
            label = string.Empty;
            keyCode = string.Empty;

            actionName = action.ToString();
            textCount = 10;
            // A to D use slot 1 ("A-1"); directions use "D-" plus the direction name with a
            // 5-character limit, matching the keys registered in Start.
            switch (action)
            {

                case KeyActions.A:
                case KeyActions.B:
                case KeyActions.C:
                case KeyActions.D:
                   buttonKey = string.Format("{0}-{1}", actionName, actionNum);
                   break;
               case KeyActions.Up:
               case KeyActions.Down:
               case KeyActions.Left: 
               case KeyActions.Right:  
                     buttonKey = string.Format("D-{0}", actionName);
                     textCount = 5;
                    break;
            }
            
            if (keyboardMouseAssignmentUiButtons.ContainsKey(buttonKey))
            {
                if (customKeyboardAssignments.Count > currentKeyboardIndex && customKeyboardAssignments[currentKeyboardIndex].ContainsKey(action))
                {
                    keyCode = customKeyboardAssignments[currentKeyboardIndex][action].ToString();                    
                }
                else
                {
                    // Directions map to axis halves in the default map: Up is "Y" positive, Down
                    // "Y" negative, Left "X" negative and Right "X" positive; A to D keep their
                    // own names and the positive pole.
                    Pole pole = Pole.Positive;
                    switch(action)
                    {
                        case KeyActions.Up:
                            actionName = "Y";
                            break;
                        case KeyActions.Down:
                            actionName = "Y";
                            pole = Pole.Negative;
                            break;
                        case KeyActions.Left:
                            actionName = "X";
                            pole = Pole.Negative;
                            break;
                        case KeyActions.Right:
                            actionName = "X";
                            break;
                    }

                    ActionElementMap[] defaultMaps = KeyboardHelper.CustomSets[currentKeyboardIndex].Map.GetButtonMapsWithAction(actionName);
                    // No break, so when several maps match the pole the last one wins; if none
                    // match, keyCode stays empty and the button shows nothing.
                    foreach(ActionElementMap m in defaultMaps)
                    {
                        if (m.axisContribution == pole)
                        {
                            keyCode = m.keyCode.ToString();
                        }
                    }                    
                }

                // Same truncation as the joystick labels but using textCount. Example for a
                // direction: "UpArrow" (7 characters) is cut to "UpArr" and shown as "UpArr.".
                label = keyCode.Length > textCount ? keyCode.Substring(0, textCount).Trim() : keyCode;
                label += (keyCode.Length > label.Length) ? "." : string.Empty;
                keyboardMouseAssignmentUiButtons[buttonKey].SetText(label);
            }
            else
            {
                Debug.LogError("button not found: " + buttonKey);
            }
        }

        // Mouse pass over A to D only (i < 4), writing to slot 2 buttons such as "A-2".
        textCount = 10;
        Actions maction;
        int mouseButtonIndex = 0;
        actionNum = 2;
        for (int i = 0; i < 4; i++)
        {
            maction = (Actions)i;
            label = string.Empty;

            actionName = maction.ToString();
            buttonKey = string.Format("{0}-{1}", actionName, actionNum);
            
            if (keyboardMouseAssignmentUiButtons.ContainsKey(buttonKey))
            {
                // The label starts as "mouse N" and is replaced only when the default mouse map
                // binds that same element id to this action and gives it a name.
                if (customMouseButtonAssignments.ContainsKey(maction))
                {
                    mouseButtonIndex = customMouseButtonAssignments[maction];
                    keyCode = "mouse " + mouseButtonIndex;

                    ActionElementMap[] mouseMaps = KeyboardHelper.CustomSets[currentKeyboardIndex].MouseMap.GetButtonMapsWithAction(actionName);
                    foreach (ActionElementMap m in mouseMaps)
                    {
                        if (mouseButtonIndex == m.elementIdentifierId)
                        {
                            if (m.elementIdentifierName != null)
                            {
                                // Lowercased with "mouse " removed, so a name such as "Mouse
                                // Button 3" would show as "button 3".
                                keyCode = m.elementIdentifierName.ToLower().Replace("mouse ", string.Empty);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // "default missing" stays only when the default mouse map has no element for
                    // the action; otherwise the first map with a name wins, and if every name is
                    // null the last map's "mouse N" remains.
                    keyCode = "default missing";
                    ActionElementMap[] mouseMaps = KeyboardHelper.CustomSets[currentKeyboardIndex].MouseMap.GetButtonMapsWithAction(actionName);
                    foreach (ActionElementMap m in mouseMaps)
                    {
                        mouseButtonIndex = m.elementIdentifierId;
                        keyCode = "mouse " + mouseButtonIndex;
                        if (m.elementIdentifierName != null)
                        {
                            keyCode = m.elementIdentifierName.ToLower().Replace("mouse ", string.Empty);
                            break;
                        }
                    }
                }

                label = keyCode.Length > textCount ? keyCode.Substring(0, textCount).Trim() : keyCode;
                label += (keyCode.Length > label.Length) ? "." : string.Empty;
                keyboardMouseAssignmentUiButtons[buttonKey].SetText(label);
            }
            else
            {
                Debug.LogError("button not found: " + buttonKey);
            }
        }
        
    }

    /// <summary>
    /// Runs every frame while a stick page is selected. The dead zone global is refreshed each
    /// time; the name, dead zone text and button labels are rebuilt only when the selected stick
    /// differs from currentStick.
    /// </summary>
    void updateStick()
    {
        // Only logs; execution goes on to index uniqueSticks with the same key.
        if (!uniqueSticks.ContainsKey(CurrentControllerIndex))
        {
            Debug.LogWarning("Stick WTF index:" + CurrentControllerIndex);
        }

        // Makes a later visit to the keyboard page at a nonzero index look new to updateKeyboard.
        currentKeyboardControllerIndex = 0;

        updateDeadzoneGlobal();
        if (currentStick != uniqueSticks[CurrentControllerIndex])
        {
            ControllerData.Init();
            currentStick = uniqueSticks[CurrentControllerIndex];
            controllerName.Show();
            string stickName = currentStick.name;
            // The name is cut to at most 30 characters and trimmed, and "..." is appended when
            // that made it shorter. Example: a 40-character name shows its first 30 characters
            // followed by "...".
            stickName = stickName.Substring(0, Mathf.Clamp(stickName.Length, 1, 30)).Trim();

            controllerName.SetText(stickName + (stickName.Length < currentStick.name.Length ? "..." : string.Empty));
            controllerName.Color = Color.cyan;

            deadzonePlusMinus.UpdateText();
            updateUiButtons(false);
        }
    }

    /// <summary>
    /// The index comparison makes the keyboard UI rebuild once on entering the page rather than on
    /// every frame.
    /// </summary>
    void updateKeyboard()
    {
        if (currentKeyboardControllerIndex != CurrentControllerIndex)
        {
            currentKeyboardControllerIndex = CurrentControllerIndex;
            controllerName.Hide();
            updateUiButtons(true);
        }
    }

    /// <summary>
    /// Publishes the X-axis dead zone times 10, truncated to an int. Example: 0.25 becomes 2.5 and
    /// then 2.
    /// </summary>
    void updateDeadzoneGlobal()
    {
        if(CurrentControllerIndex < uniqueSticks.Count)
        {
            GameGlobal.LastKnownControllerDeadzone = (int)(10f * uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone);
        }
    }

    /// <summary>
    /// Clamps the X-axis dead zone to 0 through 0.5, copies it to the Y axis, and records it under
    /// the stick's dead zone key for the next save. Keyboard pages return at once.
    /// </summary>
    void saveDeadzone()
    {
        if (CurrentControllerIndex >= uniqueSticks.Count) { return; }

        uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone = Mathf.Clamp(uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone, 0, .5f);
        uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[1].deadZone = uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone;
        updateDeadzoneGlobal();
        string controllerDeadzoneKey = GetDeadzoneKey(uniqueSticks[CurrentControllerIndex].name);
        // Adding a zero first and then setting through the indexer leaves exactly one entry per
        // stick name.
        if (!deadzones.ContainsKey(controllerDeadzoneKey))
        {
            deadzones.Add(controllerDeadzoneKey, 0);
        }

        deadzones[controllerDeadzoneKey] = uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone;
    }

    /// <summary>
    /// True when no recently pressed button on the current stick and no mouse button is down; the
    /// keyboard is not checked. Stick buttons whose timePressed is over 10 are skipped, so a button
    /// held that long does not block completion.
    /// </summary>
    bool checkForNoButtonPress()
    {
        // With no currentStick only the mouse is checked.
        bool joystickButtonsArePressed = currentStick == null ? false : currentStick.GetAnyButton();
        int buttonCount = 0;
        if (joystickButtonsArePressed && uniqueSticks.ContainsKey(CurrentControllerIndex))
        {
            foreach (Controller.Button b in uniqueSticks[CurrentControllerIndex].Buttons)
            {
                if (b.timePressed > 10f)
                {
                    continue;
                }

                if (b.timePressed > 0f)
                {
                    buttonCount++;
                }
            }
        }


        // Example: a stick button with timePressed 0.2 counts and makes the result false; one with
        // 12 is ignored.
        return !(buttonCount > 0 || ReInput.controllers.Mouse.GetAnyButton());
    }

    /// <summary>
    /// Closes every popup and clears all capture state, which makes isAssigning false on the next
    /// Update.
    /// </summary>
    void cancelAssignment()
    {
        keyAssignmentCanvas.SetActive(false);
        mouseAssignmentCanvas.SetActive(false);
        buttonAssignmentCanvas.SetActive(false);
        altButtonAssignmentCanvas.SetActive(false);
        currentActionAssigning = Actions.END;
        currentKeyActionAssigning = KeyActions.END;
        currentButtonAssignmentNumber = 0;
        waitForButtonRelease = false;
    }

    /// <summary>
    /// Holds the nine values needed to rebuild a Rewired ElementAssignment. SaveCustomControls
    /// writes them as comma-separated ints in constructor order (the last one as a bool string),
    /// and LoadCustomControls parses them back by position, so both must keep the same order.
    /// </summary>
    public class RewiredElementAssignment
    {

        public RewiredElementAssignment(
            ControllerType controllerType,
            ControllerElementType controllerElementType,
            int elementIdentifierId,
            AxisRange axisRange,
            KeyCode keyboardKey,
            ModifierKeyFlags modifierKeyFlags,
            int actionId,
            Pole axisContribution,
            bool invert)
        {
            this.controllerType = controllerType;
            this.controllerElementType = controllerElementType;
            this.elementIdentifierId = elementIdentifierId;
            this.axisRange = axisRange;
            this.keyboardKey = keyboardKey;
            this.modifierKeyFlags = modifierKeyFlags;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.invert = invert;
        }

        public ControllerType ControllerType { get { return controllerType; } }
        public ControllerElementType ControllerElementType { get { return controllerElementType; } }
        public int ElementIdentifierId { get { return elementIdentifierId; } }
        public AxisRange AxisRange { get { return axisRange; } }
        public KeyCode KeyboardKey { get { return keyboardKey; } }
        public ModifierKeyFlags ModifierKeyFlags { get { return modifierKeyFlags; } }
        public int ActionId { get { return actionId; } }
        public Pole AxisContribution { get { return axisContribution; } }
        public bool Invert { get { return invert; } }


        private ControllerType controllerType;
        private ControllerElementType controllerElementType;
        private int elementIdentifierId;
        private AxisRange axisRange;
        private KeyCode keyboardKey;
        private ModifierKeyFlags modifierKeyFlags;
        private int actionId;
        private Pole axisContribution;
        private bool invert;
    }

    /// <summary>
    /// Runs on every frame of a joystick capture. Each call opens the right popup, finishes and
    /// saves once the buttons are released after a capture, or polls for a new press. It returns
    /// false only when nothing valid was pressed and Escape was not hit; Update returns early on
    /// true.
    /// </summary>
    private bool assignButton(Actions action, int assignmentNum)
    {

        //cancel if not controller
        if (isKeyboard || currentStick == null)
        {
            cancelAssignment();
            return true;
        }

        keyAssignmentCanvas.SetActive(false);
        mouseAssignmentCanvas.SetActive(false);
        GameObject currentAssignmentCanvas = null;
        if (isAssigningAlt)
        {
            currentAssignmentCanvas = altButtonAssignmentCanvas;
        }
        else
        {
            currentAssignmentCanvas = buttonAssignmentCanvas;
        }

        // The popup is opened and controllerUiScript initialised on its first child only once per
        // capture, not on every frame.
        if (!currentAssignmentCanvas.activeSelf)
        {
            buttonAssignmentCanvas.SetActive(false);
            altButtonAssignmentCanvas.SetActive(false);
            currentAssignmentCanvas.SetActive(true);
            controllerUiScript.Init(currentAssignmentCanvas.transform.GetChild(0).gameObject);
        }

        // Second phase: after a capture, wait until the buttons are released, then close, persist,
        // reload and relabel.
        if (waitForButtonRelease && checkForNoButtonPress())
        {
            cancelAssignment();

            SaveCustomControls(customKeyboardAssignments, customMouseButtonAssignments,  customButtonAssignments, deadzones);
            LoadCustomControls();
            updateUiButtons(false);
            return true;
        }



        // Local that shadows the controllerName text field; it holds the stick name used in the
        // stored key.
        string controllerName = currentStick.name;
        int controllerId = currentStick.id;


        ControllerPollingInfo d = ReInput.controllers.polling.PollControllerForFirstElementDown(ControllerType.Joystick, controllerId);
        bool validPress = false;
        // For every connected joystick that shares the selected stick's name, polls every
        // controller for pressed buttons and takes the first joystick result. That element can
        // come from any joystick; the held-time check reads the selected stick.
        for (int i = 0; i < ReInput.controllers.Joysticks.Count; i++)
        {
            if (ReInput.controllers.Joysticks[i].name == uniqueSticks[CurrentControllerIndex].name)
            {
                controllerId = ReInput.controllers.Joysticks[i].id;
                ControllerPollingInfo[] allD = ReInput.controllers.polling.PollAllControllersForAllButtonsDown();
                foreach (ControllerPollingInfo cpi in allD)
                {

                    if (cpi.success && cpi.controllerType == ControllerType.Joystick)
                    {
                        // Skips buttons on the selected stick held for over 10, the same cutoff
                        // used in checkForNoButtonPress.
                        if (uniqueSticks[CurrentControllerIndex].GetButtonTimePressedById(cpi.elementIdentifierId) > 10f)
                        {
                            continue;
                        }
                        d = cpi;
                        validPress = true;
                        break;
                    }
                }
            }
        }

        // No usable press: remember the slot key, and on Escape remove that slot's binding and
        // close the popup. The removal only reaches PlayerPrefs on a later save.
        if (!validPress)
        {
            lastKnownKeyCheck = string.Format("{0}-{1}_{2}", controllerName, action.ToString(), assignmentNum);
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DeleteCurrentAssignment();
                CloseAssignmentPopup();
                return true;
            }
            else
            {
                return false;
            }

        }


        // The action id comes from the current map; if the action has no binding there, the
        // default map (category 0, layout 0) is loaded into the player and read instead.
        ActionElementMap map = controllerMap.GetFirstButtonMapWithAction(action.ToString());
        if (map == null)
        {
            RewiredPlayer.controllers.maps.LoadMap(currentStick.type, currentStick.id, 0, 0);
            ControllerMap conMap = RewiredPlayer.controllers.maps.GetMap(currentStick.type, currentStick.id, 0, 0);
            map = conMap.GetFirstButtonMapWithAction(action.ToString());

            LoadCustomControls();
        }


        // Only button elements are recorded, and only while controllerUiScript.ActiveButton is 0;
        // otherwise this returns true without waiting, so polling resumes on the next frame.
        if (map != null && d.elementType == ControllerElementType.Button && controllerUiScript.ActiveButton == 0)
        {




            RewiredElementAssignment rea = ToRewiredElementAssignment(d, map.actionId, map);


            // Example: a stick named "Pad" assigning B to slot 2 gives "Pad-B_2", the same format
            // as GetKey.
            string key = string.Format("{0}-{1}_{2}", controllerName, action.ToString(), assignmentNum);

            // Removing first lets the new capture replace an existing binding for the slot instead
            // of throwing on a duplicate key.
            if (customButtonAssignments.ContainsKey(key))
            {
                customButtonAssignments.Remove(key);
            }
            customButtonAssignments.Add(key, rea);

            waitForButtonRelease = true;



        }
        return true;
    }

    /// <summary>
    /// Keyboard counterpart of assignButton: opens the key popup, finishes after release, treats
    /// Escape as "remove this key's custom binding" so the default shows again, and otherwise
    /// records the first key down.
    /// </summary>
    private bool assignKey(KeyActions action)
    {
        if (!isKeyboard)
        {
            cancelAssignment();
            return true;
        }
        buttonAssignmentCanvas.SetActive(false);
        altButtonAssignmentCanvas.SetActive(false);
        mouseAssignmentCanvas.SetActive(false);
        keyAssignmentCanvas.SetActive(true);

        if (waitForButtonRelease && checkForNoButtonPress())
        {
            cancelAssignment();
            SaveCustomControls(customKeyboardAssignments, customMouseButtonAssignments, customButtonAssignments, deadzones);
            LoadCustomControls();
            updateUiButtons(true);
            return true;
        }

        // Escape is checked before polling, so it can never be stored as a binding.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (customKeyboardAssignments.Count > currentKeyboardIndex && customKeyboardAssignments[currentKeyboardIndex].ContainsKey(action))
            {
                customKeyboardAssignments[currentKeyboardIndex].Remove(action);
            }
            waitForButtonRelease = true;
            return true;
        }

        ControllerPollingInfo d = ReInput.controllers.Keyboard.PollForFirstKey();
        if (!d.success)
        {
            return false;
        }

        // Writes only when a dictionary exists at currentKeyboardIndex; Start guarantees the one
        // at index 0.
        if (customKeyboardAssignments.Count > currentKeyboardIndex)
        {
            if (customKeyboardAssignments[currentKeyboardIndex].ContainsKey(action))
            {
                customKeyboardAssignments[currentKeyboardIndex].Remove(action);
            }

            customKeyboardAssignments[currentKeyboardIndex].Add(action, d.keyboardKey);
        }

        waitForButtonRelease = true;
        return true;
    }

    /// <summary>
    /// Mouse counterpart of assignKey. Here Escape only closes the popup after release and leaves
    /// the binding as it was.
    /// </summary>
    private bool assignMouse(Actions action)
    {
        if (!isKeyboard)
        {
            cancelAssignment();
            return true;
        }
        buttonAssignmentCanvas.SetActive(false);
        altButtonAssignmentCanvas.SetActive(false);
        keyAssignmentCanvas.SetActive(false);
        mouseAssignmentCanvas.SetActive(true);

        if (waitForButtonRelease && checkForNoButtonPress())
        {
            cancelAssignment();
            SaveCustomControls(customKeyboardAssignments, customMouseButtonAssignments, customButtonAssignments, deadzones);
            LoadCustomControls();
            updateUiButtons(true);
            return true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            waitForButtonRelease = true;
            return true;
        }

        ControllerPollingInfo d = ReInput.controllers.Mouse.PollForFirstButton();
        if (!d.success)
        {
            return false;
        }
        
        // Remove-then-Add replaces the binding for the action.
        if (customMouseButtonAssignments.ContainsKey(action))
        {
            customMouseButtonAssignments.Remove(action);
        }

        customMouseButtonAssignments.Add(action, d.elementIdentifierId);

        waitForButtonRelease = true;
        return true;
    }

    /// <summary>
    /// Field-for-field conversion of a stored assignment into Rewired's own ElementAssignment.
    /// </summary>
    public static ElementAssignment ToElementAssignment(RewiredElementAssignment rewiredElementAssignment)
    {
        return new ElementAssignment(
            rewiredElementAssignment.ControllerType,
            rewiredElementAssignment.ControllerElementType,
            rewiredElementAssignment.ElementIdentifierId,
            rewiredElementAssignment.AxisRange,
            rewiredElementAssignment.KeyboardKey,
            rewiredElementAssignment.ModifierKeyFlags,
            rewiredElementAssignment.ActionId,
            rewiredElementAssignment.AxisContribution,
            rewiredElementAssignment.Invert);
    }

    /// <summary>
    /// Takes the element and keyboard key from the poll but the axis range and contribution from
    /// the action map, with no modifier keys and no inversion.
    /// </summary>
    public static RewiredElementAssignment ToRewiredElementAssignment(ControllerPollingInfo pollingInfo, int actionId, ActionElementMap actionElementMap)
    {
        return new RewiredElementAssignment(
            pollingInfo.controllerType,
            pollingInfo.elementType,
            pollingInfo.elementIdentifierId,
            actionElementMap.axisRange,
            pollingInfo.keyboardKey,
            ModifierKeyFlags.None,
            actionId,
            actionElementMap.axisContribution,
            false);
    }

    /// <summary>
    /// Builds an assignment from an existing map entry; the keyboard key is 0 and there are no
    /// modifiers or inversion.
    /// </summary>
    public static RewiredElementAssignment ToRewiredElementAssignment(ControllerMap controllerMap, ActionElementMap actionElementMap)
    {
        return new RewiredElementAssignment(
            controllerMap.controllerType,
            actionElementMap.elementType,
            actionElementMap.elementIdentifierId,
            actionElementMap.axisRange,
            0,
            ModifierKeyFlags.None,
            actionElementMap.actionId,
            actionElementMap.axisContribution,
            false);
    }

    /// <summary>
    /// Reads saved keyboard, mouse and joystick bindings from PlayerPrefs into GameGlobal, then
    /// applies saved dead zones to connected sticks. Nothing at all is loaded, dead zones included,
    /// until a save has written "ElementAssignmentStrings"; SaveCustomControls always writes it.
    /// </summary>
    public static void LoadCustomControls()
    {
        if (!PlayerPrefs.HasKey("ElementAssignmentStrings"))
        {
            return;
        }

        ControllerData.Init();

        int kbIndex = 0;

        string prefsKey;
        KeyActions kbAction;
        List<Dictionary<KeyActions, KeyCode>> kbAssignments = new List<Dictionary<KeyActions, KeyCode>>();
        kbAssignments.Add(new Dictionary<KeyActions, KeyCode>());

        for (int i = 0; i < (int)KeyActions.END; i++)
        {
            kbAction = (KeyActions)i;
            // Keys look like "KB0_A" or "KB0_Up" and store the KeyCode as an int; missing keys
            // leave that action on its default.
            prefsKey = string.Format("KB{0}_{1}", kbIndex, kbAction.ToString());
            if (PlayerPrefs.HasKey(prefsKey))
            {
                kbAssignments[kbIndex].Add(kbAction, (KeyCode)PlayerPrefs.GetInt(prefsKey));
            }
        }
        GameGlobal.CustomKeyboardAssignments = kbAssignments;

        Dictionary<Actions, int> mbAssignments = new Dictionary<Actions, int>();
        {
            Actions mbAction;
            string mousePrefsKey;
            for (int i = 0; i < (int)Actions.END; i++)
            {
                mbAction = (Actions)i;
                // Keys look like "Mouse_A" and store the mouse element identifier id.
                mousePrefsKey = string.Format("Mouse_{0}", mbAction.ToString());
                if (PlayerPrefs.HasKey(mousePrefsKey))
                {
                    mbAssignments.Add(mbAction, PlayerPrefs.GetInt(mousePrefsKey));
                }
            }
        }
        GameGlobal.CustomMouseButtonAssignments = mbAssignments;

        string debugK = string.Empty;
        try
        {
            string customAssignmentKeyString = PlayerPrefs.GetString("ElementAssignmentStrings");
            // The list of joystick binding keys is comma separated; each listed key holds one
            // serialized RewiredElementAssignment.
            string[] customAssignmentKeys = customAssignmentKeyString.Split(new char[] { ',' });

            Dictionary<String, RewiredElementAssignment> assignments = new Dictionary<string, RewiredElementAssignment>();
            RewiredElementAssignment rea;
            foreach (string customKey in customAssignmentKeys)
            {
                if (PlayerPrefs.HasKey(customKey))
                {
                    debugK = customKey;
                    // Fields are read by position in constructor order; too few fields or a bad
                    // number throws and lands in the catch.
                    string[] strings = PlayerPrefs.GetString(customKey).Split(new char[] { ',' });
                    rea = new RewiredElementAssignment((ControllerType)int.Parse(strings[0]),
                            (ControllerElementType)int.Parse(strings[1]),
                            int.Parse(strings[2]),
                            (AxisRange)int.Parse(strings[3]),
                            (KeyCode)int.Parse(strings[4]),
                            (ModifierKeyFlags)int.Parse(strings[5]),
                            int.Parse(strings[6]),
                            (Pole)int.Parse(strings[7]),
                            bool.Parse(strings[8]));
                    assignments.Add(customKey, rea);


                }
            }



            // Set only after every listed key parsed, so any failure keeps the previous
            // GameGlobal.CustomButtonAssignments and logs the raw list and the key that failed.
            GameGlobal.CustomButtonAssignments = assignments;
        }
        catch (Exception e)
        {
            Debug.LogError("problem parsing controller config data: " + e.Message);
            Debug.LogError("bad parse data: " + PlayerPrefs.GetString("ElementAssignmentStrings"));
            Debug.LogError("last key: " + debugK);
        }
        // Every connected stick with a saved value gets it on both axes, so sticks sharing a name
        // share a dead zone.
        foreach (Joystick stick in ReInput.controllers.Joysticks)
        {
            if (PlayerPrefs.HasKey(GetDeadzoneKey(stick.name)))
            {
                stick.calibrationMap.Axes[0].deadZone = stick.calibrationMap.Axes[1].deadZone = PlayerPrefs.GetFloat(GetDeadzoneKey(stick.name));
            }
        }


    }

    /// <summary>
    /// Publishes the working bindings to GameGlobal and writes them to PlayerPrefs. Keyboard and
    /// mouse keys are deleted and rewritten only when bound, so removed bindings disappear.
    /// Joystick keys are listed under "ElementAssignmentStrings", and dead zones are written as
    /// floats.
    /// </summary>
    public static void SaveCustomControls(List<Dictionary<KeyActions, KeyCode>> customKeyboardAssignments, Dictionary<Actions, int> customMouseAssignments, Dictionary<string, RewiredElementAssignment> controllerAssignments, Dictionary<string, float> deadzones)
    {
        // new List copies only the list, so GameGlobal holds the same dictionary instances as the
        // caller.
        GameGlobal.CustomKeyboardAssignments = new List<Dictionary<KeyActions, KeyCode>>(customKeyboardAssignments);
        int kbIndex = 0;

        string prefsKey;
        KeyActions kbAction;
        for (int i = 0; i < (int)KeyActions.END; i++)
        {
            kbAction = (KeyActions)i;
            prefsKey = string.Format("KB{0}_{1}", kbIndex, kbAction.ToString());
            PlayerPrefs.DeleteKey(prefsKey);

            if (GameGlobal.CustomKeyboardAssignments.Count > kbIndex && GameGlobal.CustomKeyboardAssignments[kbIndex].ContainsKey(kbAction))
            {

                PlayerPrefs.SetInt(prefsKey, (int)GameGlobal.CustomKeyboardAssignments[kbIndex][kbAction]);
            }
        }

        GameGlobal.CustomMouseButtonAssignments = new Dictionary<Actions, int>(customMouseAssignments);
        Actions mbAction;

        {
            string mousePrefsKey;
            for (int i = 0; i < (int)Actions.END; i++)
            {
                mbAction = (Actions)i;
                mousePrefsKey = string.Format("Mouse_{0}", mbAction.ToString());
                PlayerPrefs.DeleteKey(mousePrefsKey);

                if (GameGlobal.CustomMouseButtonAssignments.ContainsKey(mbAction))
                {
                    PlayerPrefs.SetInt(mousePrefsKey, GameGlobal.CustomMouseButtonAssignments[mbAction]);
                }
            }
        }

        // Called after the keyboard and mouse prefs and globals are updated.
        KeyboardHelper.Init();

        GameGlobal.CustomButtonAssignments = new Dictionary<string, RewiredElementAssignment>(controllerAssignments);
        StringBuilder sb = new StringBuilder();
        RewiredElementAssignment rea;
        foreach (string key in GameGlobal.CustomButtonAssignments.Keys)
        {
            // Each binding key is also appended to the list; a binding dropped from the dictionary
            // is left in PlayerPrefs but is no longer listed, so LoadCustomControls skips it.
            PlayerPrefs.DeleteKey(key);
            sb.AppendFormat("{0},", key);
            rea = GameGlobal.CustomButtonAssignments[key];
            // Nine fields in constructor order, followed by a newline.
            string value = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}\n",
                (int)rea.ControllerType,
                (int)rea.ControllerElementType,
                rea.ElementIdentifierId,
                (int)rea.AxisRange,
                (int)rea.KeyboardKey,
                (int)rea.ModifierKeyFlags,
                rea.ActionId,
                (int)rea.AxisContribution,
                rea.Invert.ToString());

            PlayerPrefs.SetString(key, value);


        }
        // Trimming removes the trailing comma. Example: keys "Pad-A_1" and "Pad-B_2" are stored as
        // "Pad-A_1,Pad-B_2".
        PlayerPrefs.SetString("ElementAssignmentStrings", sb.ToString().Trim(new char[] { ',' }));



        foreach (string key in deadzones.Keys)
        {
            PlayerPrefs.SetFloat(key, deadzones[key]);
        }



    }

    /// <summary>
    /// Example: action B with isMouse true gives "KM-B_2".
    /// </summary>
    public static string GetKeyboardAssignmentKey(KeyActions action, bool isMouse)
    {
        return string.Format("KM-{0}_{1}", action.ToString(), (isMouse ? 2 : 1).ToString());
    }

    /// <summary>
    /// Same "&lt;stick&gt;-&lt;action&gt;_&lt;slot&gt;" format that assignButton builds inline;
    /// ResetButtonConfigToDefault depends on the two matching to find bindings.
    /// </summary>
    public static string GetKey(string currentStickName, string actionName, int buttonIndex)
    {
        return string.Format("{0}-{1}_{2}", currentStickName, actionName, buttonIndex);
    }

    /// <summary>
    /// Example: a stick named "Pad" gives "Pad-deadzone", stored in the same PlayerPrefs space as
    /// the binding keys.
    /// </summary>
    public static string GetDeadzoneKey(string currentStickName)
    {
        return string.Format("{0}-deadzone",currentStickName);
    }

    /// <summary>
    /// Slot-1 handler: on a stick page it captures a joystick button in the main popup, and on the
    /// keyboard page it captures a key. Update does the capture on the following frames.
    /// </summary>
    public void SetA1()
    {
        if (isAssignmentCanvasOpen) { return;  }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.A;
        currentKeyActionAssigning = KeyActions.A;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    /// <summary>
    /// Slot-2 handler: on the keyboard page it switches capture to a mouse button, and on a stick
    /// page it uses the alternate popup. isMouseAssignment keeps its old value on stick pages but
    /// is not read there.
    /// </summary>
    public void SetA2()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 2;
        currentActionAssigning = Actions.A;
        currentKeyActionAssigning = KeyActions.A;
        if (isKeyboard) { isMouseAssignment = true; }
        isAssigningAlt = true;
    }

    public void SetB1()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.B;
        currentKeyActionAssigning = KeyActions.B;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetB2()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 2;
        currentActionAssigning = Actions.B;
        currentKeyActionAssigning = KeyActions.B;
        if (isKeyboard) { isMouseAssignment = true; }
        isAssigningAlt = true;
    }

    public void SetC1()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentActionAssigning = Actions.C;
        currentKeyActionAssigning = KeyActions.C;
        currentButtonAssignmentNumber = 1;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetC2()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 2;
        currentActionAssigning = Actions.C;
        currentKeyActionAssigning = KeyActions.C;
        if (isKeyboard) { isMouseAssignment = true; }
        isAssigningAlt = true;
    }

    public void SetD1()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.D;
        currentKeyActionAssigning = KeyActions.D;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetD2()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 2;
        currentActionAssigning = Actions.D;
        currentKeyActionAssigning = KeyActions.D;
        if (isKeyboard) { isMouseAssignment = true; }
        isAssigningAlt = true;
    }

    /// <summary>
    /// start and back have no keyboard action, so the key action stays END and only the joystick
    /// path has a target.
    /// </summary>
    public void SetStart1()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.start;
        currentKeyActionAssigning = KeyActions.END;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetBack1()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.back;
        currentKeyActionAssigning = KeyActions.END;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    /// <summary>
    /// Direction handlers set only the key action; with Actions.END there is nothing to capture on
    /// a stick page.
    /// </summary>
    public void SetUp()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.END;
        currentKeyActionAssigning = KeyActions.Up;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetDown()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.END;
        currentKeyActionAssigning = KeyActions.Down;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetLeft()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.END;
        currentKeyActionAssigning = KeyActions.Left;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    public void SetRight()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentButtonAssignmentNumber = 1;
        currentActionAssigning = Actions.END;
        currentKeyActionAssigning = KeyActions.Right;
        isMouseAssignment = false;
        isAssigningAlt = false;
    }

    /// <summary>
    /// Steps the X-axis dead zone by 0.1; saveDeadzone then clamps it. Example: 0.5 + 0.1 = 0.6,
    /// clamped back to 0.5.
    /// </summary>
    public void IncreaseDeadZone()
    {
        if (isAssignmentCanvasOpen) { return; }
        if (CurrentControllerIndex >= uniqueSticks.Count)
        {
            return;
        }
            uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone += .1f;
            saveDeadzone();
        
    }

    /// <summary>
    /// Example: 0.05 - 0.1 = -0.05, clamped up to 0 by saveDeadzone.
    /// </summary>
    public void DecreaseDeadZone()
    {
        if (isAssignmentCanvasOpen) { return; }
        if (CurrentControllerIndex >= uniqueSticks.Count)
        {
            return;
        }
            uniqueSticks[CurrentControllerIndex].calibrationMap.Axes[0].deadZone -= .1f;
            saveDeadzone();
        

        
    }

    /// <summary>
    /// Removes the binding of the slot recorded in lastKnownKeyCheck from the working set; it
    /// reaches PlayerPrefs only on a later save.
    /// </summary>
    public void DeleteCurrentAssignment()
    {

        if (customButtonAssignments.ContainsKey(lastKnownKeyCheck))
        {
            customButtonAssignments.Remove(lastKnownKeyCheck);
        }
        waitForButtonRelease = true;
    }

    /// <summary>
    /// Because cancelAssignment clears waitForButtonRelease, calling this right after
    /// DeleteCurrentAssignment closes at once without waiting for release.
    /// </summary>
    public void CloseAssignmentPopup()
    {
        cancelAssignment();
        initUi = true;
    }

    /// <summary>
    /// Drops the custom bindings of the current page from the working sets. On the keyboard page it
    /// also clears KeyboardHelper's copy and relabels. On a stick page it reloads the default map
    /// and removes slots 1 through MAX_CUSTOM_BUTTONS of every action for this stick's name.
    /// </summary>
    public void ResetButtonConfigToDefault()
    {
        if (isAssignmentCanvasOpen) { return; }

        if(isKeyboard)
        {
            // Relies on Start having created the dictionary at currentKeyboardIndex.
            customKeyboardAssignments[currentKeyboardIndex].Clear();
            customMouseButtonAssignments.Clear();
            
            KeyboardHelper.DeleteCustomAssignments(currentKeyboardIndex);
            updateKeyboardUiButtons();
        } else
        {
            RewiredPlayer.controllers.maps.LoadMap(currentStick.type, currentStick.id, 0, 0);
            controllerMap = RewiredPlayer.controllers.maps.GetMap(currentStick.type, currentStick.id, 0, 0);

            for (int i = 0; i < (int)Actions.END; i++)
            {
                for (int j = 1; j <= ControllerData.MAX_CUSTOM_BUTTONS; j++)
                {
                    customButtonAssignments.Remove(GetKey(currentStick.name, ((Actions)i).ToString(), j));
                }
            }
        }
        

        // Forces updateStick to rebuild labels on the next Update; nothing is saved until a later
        // SaveCustomControls.
        currentStick = null;
    }

    /// <summary>
    /// Moves one page back, never below 0; clearing currentStick makes the new page rebuild.
    /// </summary>
    public void PrevStick()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentStick = null;
        CurrentControllerIndex = Mathf.Clamp(CurrentControllerIndex - 1, 0, uniqueSticks.Count);

        
    }

    /// <summary>
    /// The second clamp caps the index at uniqueSticks.Count - 1. Example with 3 sticks: index 2
    /// goes to 3 and then back to 2.
    /// </summary>
    public void NextStick()
    {
        if (isAssignmentCanvasOpen) { return; }
        currentStick = null;
        CurrentControllerIndex = Mathf.Clamp(CurrentControllerIndex + 1, 0, uniqueSticks.Count);
        CurrentControllerIndex = Mathf.Clamp(CurrentControllerIndex, 0, uniqueSticks.Count - 1);

    }

    /// <summary>
    /// Persists everything before loading the title scene by its build index.
    /// </summary>
    public void SaveAndQuitConfig()
    {
        SaveCustomControls(customKeyboardAssignments, customMouseButtonAssignments, customButtonAssignments, deadzones);

        Application.LoadLevel((int)GameGlobal.SceneIds.Title);
    }
    /// <summary>
    /// Runs once before the first Update. It wires up the canvases and buttons, loads the saved
    /// bindings, and builds the stick list that Update pages through.
    /// </summary>
    private void Start()
    {
        KeyboardHelper.Init();
        // GameObject.Find only returns active objects, so each popup is found while still active
        // and then hidden.
        buttonAssignmentCanvas = GameObject.Find("2D/ButtonAssignmentCanvas");
        buttonAssignmentCanvas.SetActive(false);
        altButtonAssignmentCanvas = GameObject.Find("2D/AltButtonAssignmentCanvas");
        altButtonAssignmentCanvas.SetActive(false);
        keyAssignmentCanvas = GameObject.Find("2D/KeyAssignmentCanvas");
        keyAssignmentCanvas.SetActive(false);
        mouseAssignmentCanvas = GameObject.Find("2D/MouseAssignmentCanvas");
        mouseAssignmentCanvas.SetActive(false);
        controllerUiScript = ControllerUiScript.GetControllerUiScript();
        // Fills GameGlobal from PlayerPrefs; the working dictionaries below are copies, so edits
        // stay local until a save.
        LoadCustomControls();
        customButtonAssignments = new Dictionary<string, RewiredElementAssignment>(GameGlobal.CustomButtonAssignments);
        customKeyboardAssignments = new List<Dictionary<KeyActions, KeyCode>>(GameGlobal.CustomKeyboardAssignments);
        // Later code indexes customKeyboardAssignments[currentKeyboardIndex], so an empty list
        // gets one empty dictionary.
        if (customKeyboardAssignments.Count == 0)
        {
            customKeyboardAssignments.Add(new Dictionary<KeyActions, KeyCode>());
        }
        customMouseButtonAssignments = new Dictionary<Actions, int>(GameGlobal.CustomMouseButtonAssignments);

        RewiredPlayer = ReInput.players.GetPlayer(0);


        Cursor.visible = false;
        Camera.main.GetComponent<AudioSource>().volume = GlobalOptions.SoundVolumeLevel;

        scale = 4;
        twoDee = GameObject.Find("2D").transform;
        twoDee.localScale = new Vector3(scale, scale);



        
        // Keeps the first joystick of each name under indices 0, 1, and so on without gaps.
        // Example: two identical pads and one other model give two entries.
        string currentStickName;
        int index = 0;
        List<string> stickNames = new List<string>();
        for (int i = 0; i < ReInput.controllers.Joysticks.Count; i++)
        {
            currentStickName = ReInput.controllers.Joysticks[i].name;
            if (!stickNames.Contains(currentStickName))
            {
                uniqueSticks.Add(index, ReInput.controllers.Joysticks[i]);
                stickNames.Add(currentStickName);
                index++;
            }
        }




        controllerName = GameObject.Find("2D/CommonCanvas/Panel/StickText").gameObject.GetComponent<SpriteFontText>();
        prevButton = GameObject.Find("2D/CommonCanvas/Panel/Prev").gameObject.GetComponent<GameOptionsButtonScript>();
        nextButton = GameObject.Find("2D/CommonCanvas/Panel/Next").gameObject.GetComponent<GameOptionsButtonScript>();
        stickAssignmentUiButtons = new Dictionary<string, GameOptionsButtonScript>();
        keyboardMouseAssignmentUiButtons = new Dictionary<string, GameOptionsButtonScript>();


        deadzonePlusMinus = GameObject.Find("2D/ConfigCanvas/Panel/DeadZoneParent/DeadZone").gameObject.GetComponent<GameOptionsPlusMinus>();



        // Registers "A-1" through "back-2" for each button object found under ConfigCanvas;
        // missing objects are skipped without a log.
        string buttonKey, actionName;
        GameObject go;
        for (int i = 0; i < (int)Actions.END; i++)
        {
            for (int j = 1; j <= 2; j++)
            {
                actionName = ((Actions)i).ToString();
                buttonKey = string.Format("{0}-{1}", actionName, j);
                go = GameObject.Find(string.Format("2D/ConfigCanvas/Panel/{0}/Button{1}", actionName, j));
                if (go != null)
                {
                    stickAssignmentUiButtons.Add(buttonKey, go.GetComponent<GameOptionsButtonScript>());
                }
            }
        }

        string path;
        

      
        // Registers keyboard slots "A-1" to "D-1", mouse slots "A-2" to "D-2", and the four "D-"
        // direction buttons under KeyConfigCanvas, logging any path not found.
        for (int i = 0; i < (int)KeyActions.END; i++)
        {
            KeyActions action = (KeyActions)i;
            actionName = action.ToString();
            switch (action)
            {
                case KeyActions.A:
                case KeyActions.B:
                case KeyActions.C:
                case KeyActions.D:
                     for (int j = 1; j <= 2; j++)
                    {
                        buttonKey = string.Format("{0}-{1}", actionName, j);
                        path = string.Format("2D/KeyConfigCanvas/Panel/{0}/Button{1}", actionName, j);
                        go = GameObject.Find(path);
                        if (go != null)
                        {
                            keyboardMouseAssignmentUiButtons.Add(buttonKey, go.GetComponent<GameOptionsButtonScript>());
                        }
                        else
                        {
                            Debug.LogError("button not found" + path);
                        }
                    }
                    break;
                case KeyActions.Up:
                case KeyActions.Down:
                case KeyActions.Left:
                case KeyActions.Right:
                    buttonKey = string.Format("D-{0}", actionName);
                    path = string.Format("2D/KeyConfigCanvas/Panel/Directions/{0}", actionName);
                    go = GameObject.Find(path);
                    if (go != null)
                    {
                        keyboardMouseAssignmentUiButtons.Add(buttonKey, go.GetComponent<GameOptionsButtonScript>());
                    }
                    else
                    {
                        Debug.LogError("button not found" + path);
                    }
                    break;

            }
        }
        



        joystickCanvas = GameObject.Find(JOYSTICK_CANVAS_NAME).gameObject;
        keyboardCanvas = GameObject.Find(KEYBOARD_CANVAS_NAME).gameObject;

        // Either way the joystick canvas starts visible; Update switches to the keyboard canvas
        // when the index reaches the keyboard page.
        if (uniqueSticks.Count > 0)
        {
            joystickCanvas.SetActive(true);
            keyboardCanvas.SetActive(false);
        }
        else
        {
            joystickCanvas.SetActive(true);
            keyboardCanvas.SetActive(false);
        }

    }


    /// <summary>
    /// Each frame: advance any capture, or save and quit on Escape or the back action; then refresh
    /// the selected page, the prev and next buttons and, if requested, the controller UI.
    /// </summary>
    void Update()
    {
        // A capture has been chosen but its popup is not open yet while a button is still down,
        // for example the press that picked the slot; wait for release before polling so that
        // press is not captured. Escape here saves and quits.
        if (isAssigning && !isAssignmentCanvasOpen && !checkForNoButtonPress())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SaveAndQuitConfig();
            }
            return;
        }

        if (isAssigning)
        {

            if (isKeyboard)
            {
                if (isMouseAssignment)
                {
                    assignMouse(currentActionAssigning);
                }
                else
                {
                    assignKey(currentKeyActionAssigning);
                }
                
            }
            else
            {
                // assignButton returns true on every path except "no press yet", and the rest of
                // this frame is then skipped; the keyboard paths always go on to the page refresh.
                if (assignButton(currentActionAssigning, currentButtonAssignmentNumber))
                {
                    return;
                }
            }
        }
        else
        {

            // controllerUiScript is marked active only when no capture is in progress.
            controllerUiScript.IsActive = true;
            if (Input.GetKeyDown(KeyCode.Escape) || RewiredPlayer.GetButtonDown("back"))
            {
                SaveAndQuitConfig();
            }

        }

        // Runs on every frame; updateStick and updateKeyboard rebuild their UI only when the
        // selection changed.
        if (CurrentControllerIndex < uniqueSticks.Count)
        {
            joystickCanvas.SetActive(true);
            keyboardCanvas.SetActive(false);
            updateStick();
        }
        else
        {
            updateKeyboard();
            // The canvas swap and initUi happen once, on entering the keyboard page.
            if(!keyboardCanvas.activeSelf)
            {
                joystickCanvas.SetActive(false);
                keyboardCanvas.SetActive(true);
                initUi = true;
            }
        }



        if (CurrentControllerIndex <= 0)
        {
            prevButton.Hide();
        }
        else
        {

            prevButton.Show();
        }

        // At the last stick, or with no sticks, the next button is hidden; any visibility change
        // requests a controller UI rebuild.
        if (CurrentControllerIndex >= uniqueSticks.Count - 1)
        {
            if (nextButton.gameObject.activeSelf)
            {
                nextButton.Hide();
                initUi = true;
            }
        }
        else
        {
            if (!nextButton.gameObject.activeSelf)
            {
                nextButton.Show();
                initUi = true;
            }

        }



        // Init runs at most once per frame, no matter how many steps set initUi.
        if (initUi)
        {

            controllerUiScript.Init();
            initUi = false;
        }

    }
}
