/*
 * Drives menu navigation. It binds the first joystick that shows input to Rewired player 0 and
 * moves a selection through an ordered list of GameOptionsButtonScript buttons. Each Update ticks
 * menuTimeout, runs updatePlayer to claim or release a controller, then turns stick, button, arrow
 * and space input into PreviousMenuItem, NextMenuItem and SelectMenuItem. An Init overload must
 * fill the list first; it sorts by ControllerSelectionOrder and sets each button's Id to its list
 * position, which is the index ActiveButton uses. Callers poll NewSelection and BackButtonHit, and
 * the back flag clears when read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Rewired;

public class ControllerUiScript : MonoBehaviour {
    
    /// <summary>
    /// Idle clock advanced by deltaTime in Update and reset on stick movement; updatePlayer
    /// releases the controller once Ticks passes 5.
    /// </summary>
    private Clock menuTimeout = new Clock();

    public Rewired.Player RewiredPlayer;
    public List<GameOptionsButtonScript> buttons = new List<GameOptionsButtonScript>();
    /// <summary>
    /// For example, selection orders 3, 1 and 2 sort to 1, 2, 3, and those buttons get Ids 0, 1 and
    /// 2.
    /// </summary>
    private void sortButtonsAndAssignIds() {
        buttons = (from b in buttons
                   orderby b.ControllerSelectionOrder
                   select b).ToList<GameOptionsButtonScript>();
        for ( int i = 0; i < buttons.Count; i++ ) {
            buttons[i].Id = i;
        }
    }
    public int ActiveButton;
    public bool IsActive = true;
    private bool newSelection = false;
    public bool NewSelection { get { return newSelection; } }
    private bool backButtonHit = false;
    /// <summary>
    /// Reading this clears the flag, so a second read returns false until back or B is pressed
    /// again.
    /// </summary>
    public bool BackButtonHit {
        get {
            bool ret = backButtonHit;
            backButtonHit = false;
            return ret;
        }
    }

    private void updatePlayer() {
        // After the idle limit the claimed player is stopped, and every player's controllers are
        // cleared so any joystick can claim again.
        if( RewiredPlayer != null && menuTimeout.Ticks > 5 ) {
            RewiredPlayer.isPlaying = false;
            RewiredPlayer.controllers.ClearAllControllers();
            foreach( Rewired.Player player in ReInput.players.Players ) {
                    player.controllers.ClearAllControllers();
            }
            RewiredPlayer = null;
        }
        if( RewiredPlayer == null ) {
            foreach( Joystick stick in ReInput.controllers.Joysticks ) {
                bool update = false;
                // A joystick is a candidate when either axis is beyond 0.4, or when its last
                // button press falls in the current whole second after the first second.
                if( Math.Abs(stick.GetAxis(0)) > .4f || Math.Abs(stick.GetAxis(1)) > .4f ||
                    (Time.unscaledTime > 1 && (int)stick.GetLastTimeAnyButtonPressed() == (int)Time.unscaledTime ) ) {
                    // Axis movement alone is enough; otherwise a button must have a timePressed
                    // strictly between 0 and 3.
                    if( Math.Abs(stick.GetAxis(0)) > .4f || Math.Abs(stick.GetAxis(1)) > .4f ) {
                        update = true;
                    } else {
                        foreach (Controller.Button b in stick.Buttons) {
                            if(b.timePressed > 0 && b.timePressed < 3) {
                                update = true;
                                break;
                            }
                        }
                    }
                    // The loop keeps going after a claim, so several active joysticks in the same
                    // frame are all added to player 0.
                    if(update) {
                        RewiredPlayer = ReInput.players.GetPlayer(0);
                        RewiredPlayer.controllers.AddController(stick, true);
                        RewiredPlayer.isPlaying = true;
                        ControllerData.GetControllerInfo(RewiredPlayer, GameGlobal.CustomButtonAssignments);
                        menuTimeout.Reset();
                    }
                }
            }
        } else {
            // Only X or Y movement resets the timeout; button presses alone let the player be
            // released.
            if(Math.Abs(RewiredPlayer.GetAxis("X")) > .4f || Math.Abs(RewiredPlayer.GetAxis("Y")) > .4f) {
                menuTimeout.Reset();
            }
            if(RewiredPlayer.GetButtonDown("back") || RewiredPlayer.GetButtonDown("B")) {
                backButtonHit = true;
            }
        }
    }

    /// <summary>
    /// Does nothing until a joystick has claimed the player; otherwise the player's controllers are
    /// replaced with this one.
    /// </summary>
    public void SetController(Joystick stick) {
        if(RewiredPlayer == null) {
            return;
        }
        RewiredPlayer.controllers.ClearAllControllers();
        RewiredPlayer.controllers.AddController<Joystick>(stick.id, true);
    }

    /// <summary>
    /// Starts the selection at the first button and clears any pending selection change.
    /// </summary>
    public void Init(List<GameOptionsButtonScript> newButtons) {
        ActiveButton = 0;
        newSelection = false;
        buttons = newButtons;
        sortButtonsAndAssignIds();
    }

    /// <summary>
    /// Collects every active GameObject in the scene with a GameOptionsButtonScript; activeSelf
    /// ignores whether the parents are active.
    /// </summary>
    public void Init() {
        var gameObjects = FindObjectsOfType(typeof(GameObject));
        List<GameOptionsButtonScript> newButtons = new List<GameOptionsButtonScript>();
        foreach (GameObject go in gameObjects) {
            GameOptionsButtonScript gobs = go.GetComponent<GameOptionsButtonScript>();
            if (gobs != null && go.activeSelf) {
                newButtons.Add(gobs);
            }
        }
        Init(newButtons);
    }

    /// <summary>
    /// Every active button first gets Id -1, so buttons outside parentOfButtons fall out of the
    /// numbering; its children are then renumbered from 0.
    /// </summary>
    public void Init(GameObject parentOfButtons) {
        var gameObjects = FindObjectsOfType(typeof(GameObject));
        foreach( GameObject go in gameObjects ) {
            GameOptionsButtonScript script = go.GetComponent<GameOptionsButtonScript>();
            if( script != null && script.gameObject.activeSelf ) {
                script.Id = -1;
            }
        }
        List<GameOptionsButtonScript> newButtons = new List<GameOptionsButtonScript>(parentOfButtons.GetComponentsInChildren<GameOptionsButtonScript>());
        Init(newButtons);
    }

    public void ClearNewSelection() {
        newSelection = false;
    }

    /// <summary>
    /// Wraps from the first item to the last; with 4 buttons, 0 goes to 3. With an empty list it
    /// ends at -1.
    /// </summary>
    public void PreviousMenuItem() {
        ActiveButton--;
        if(ActiveButton < 0) {
            ActiveButton = buttons.Count - 1;
        }
        newSelection = true;
    }

    public void NextMenuItem() {
        ActiveButton++;
        if(ActiveButton >= buttons.Count) {
            ActiveButton = 0;
        }
        newSelection = true;
    }

    /// <summary>
    /// ActiveButton must index an existing button, so the list must not be empty.
    /// </summary>
    public void SelectMenuItem() {
        buttons[ActiveButton].Selected = true;
    }
    
    /// <summary>
    /// Returns null when no object named "ControllerUi" exists.
    /// </summary>
    public static ControllerUiScript GetControllerUiScript() {
        if(GameObject.Find("ControllerUi") == null) {
            return null;
        }
        return GameObject.Find("ControllerUi").GetComponent<ControllerUiScript>();
    }
	
    void Start() {

    }

    void Update() {
        if(!IsActive) {
            return;
        }

        bool prevKeyHit = false;
        bool nextKeyHit = false;
        bool selectKeyHit = false;

        menuTimeout.Update(Time.deltaTime);

        updatePlayer();
        if(RewiredPlayer != null) {
            // Y up or X left counts as previous, and Y down or X right counts as next; the else-if
            // makes previous win if both happen.
            if( RewiredPlayer.GetButtonDown("Y") || RewiredPlayer.GetNegativeButtonDown("X")) {
                prevKeyHit = true;
            } else if(RewiredPlayer.GetNegativeButtonDown("Y") || RewiredPlayer.GetButtonDown("X")) {
                nextKeyHit = true;
            }
            if( RewiredPlayer.GetButtonDown("A") ) {
                selectKeyHit = true;
            }
        }
        // The arrow keys work whether or not a controller has been claimed.
        if(prevKeyHit || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.LeftArrow)) {
            PreviousMenuItem();
        } else if(nextKeyHit || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow)) {
            NextMenuItem();
        }
        // Selection is checked separately from movement, so in a frame with both the cursor moves
        // first and the new item is selected.
        if(selectKeyHit || Input.GetKeyDown(KeyCode.Space)) {
            SelectMenuItem();
        }
    }
}
