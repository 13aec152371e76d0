/*
 * Lists every connected joystick each frame in a GUIText added at Awake. Each entry shows its
 * names, hardware type GUID, id and the raw value of every axis by index.
 */
using UnityEngine;
using Rewired;

public class DisplayJoystickAxesAllControllers2 : MonoBehaviour {

	private GUIText log;

	void Awake() {
		log = gameObject.AddComponent<GUIText>();
		log.alignment = TextAlignment.Left;
		log.anchor = TextAnchor.LowerLeft;
		transform.position = Vector3.zero;
	}
	
	void Update() {
		log.text = string.Empty;
		foreach(Joystick joystick in ReInput.controllers.Joysticks) {
			log.text += "Joystick name = " + joystick.name + "\n";
			log.text += "hardware name = " + joystick.hardwareName + "\n";
			log.text += "hardware guid = " + joystick.hardwareTypeGuid + "\n";
			log.text += "id = " + joystick.id + "\n";
			// The two-axis check guards the whole loop, so a one-axis joystick shows only the
			// error line.
			if(joystick.axisCount >= 2) {
				for(int i = 0; i < joystick.axisCount; i++) {
					log.text += "Axis " + i + " = " + joystick.GetAxis(i) + "\n"; 
				}
			} else {
				log.text += "Error! Joystick has only " + joystick.axisCount + " axes!\n"; 
			}
			log.text += "\n";
		}
	}
}
