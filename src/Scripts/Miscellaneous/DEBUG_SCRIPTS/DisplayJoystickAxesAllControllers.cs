/*
 * Builds an on-screen joystick readout for each Rewired player. Awake adds a GUIText at the
 * lower-left origin and logs every connected joystick. It then clears the controllers of each
 * player held in GameGlobal.AssignedControllers. After that it adds each joystick whose id matches
 * an entry's JoystickId to the player found by that entry's LastRewiredPlayerId. Update rebuilds
 * the text every frame: a tick stamp, then each player's first joystick with its X and Y axes, or
 * a line for a player without one.
 */
using UnityEngine;
using System;
using Rewired;

public class DisplayJoystickAxesAllControllers : MonoBehaviour {

	private GUIText log;

	void Awake() {
		log = gameObject.AddComponent<GUIText>();
		log.alignment = TextAlignment.Left;
		log.anchor = TextAnchor.LowerLeft;
		transform.position = Vector3.zero;
        foreach (Joystick c in ReInput.controllers.Joysticks)
        {
            Debug.Log(c.name + " " + c.id);
        }

        // Every clear runs before any add, so clearing a later entry's player cannot remove a
        // joystick that an earlier entry just attached.
        foreach (int controllerId in GameGlobal.AssignedControllers.Keys) {
            Rewired.Player aPlayer = GameGlobal.AssignedControllers[controllerId].RewiredPlayer;
            aPlayer.controllers.ClearAllControllers();
        }


        // A joystick whose id matches several entries is added once for each of them.
        foreach (int controllerId in GameGlobal.AssignedControllers.Keys) {
            foreach (Joystick c in ReInput.controllers.Joysticks)
            {
                if (GameGlobal.AssignedControllers[controllerId].JoystickId == c.id) {
                    Rewired.Player aPlayer = ReInput.players.GetPlayer(GameGlobal.AssignedControllers[controllerId].LastRewiredPlayerId);
                    aPlayer.controllers.AddController(c, true);
                    Debug.Log("joystick supposederly added for " + aPlayer.name);
                    Debug.Log("joysticks " + (aPlayer.controllers == null ? "null" : "" + aPlayer.controllers.joystickCount));
                }
            }
        }
	}

	void Update() {
		log.text = string.Empty;
		// The tick count changes every frame, which shows that the readout is live.
		log.text += DateTime.Now.Ticks + "\n";
		foreach(Rewired.Player player in ReInput.players.AllPlayers) {
			if(player.controllers != null && player.controllers.joystickCount > 0) {
				// Only the first joystick is shown, even if the player holds more than one.
				Joystick joystick = player.controllers.Joysticks[0];
				log.text += "Joystick name = " + joystick.name + "\n";
				log.text += "id = " + joystick.id + "\n";
				log.text += "Axis x = " + player.GetAxis("X") + "\n";
				log.text += "Axis y = " + player.GetAxis("Y") + "\n";
				log.text += "\n";
			} else {
				log.text += player.name + " controllers " + player.controllers + "\n";
				if(player.controllers != null) log.text += player.name + " controllers " + player.controllers.joystickCount + "\n";
			}	
		}
	}
}
