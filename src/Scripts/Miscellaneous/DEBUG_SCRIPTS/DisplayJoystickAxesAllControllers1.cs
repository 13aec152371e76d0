/*
 * Lists every connected joystick each frame in a GUIText added at Awake. Each entry shows the
 * name, the id and the raw values of axes 0 and 1.
 */
using UnityEngine;
using Rewired;

public class DisplayJoystickAxesAllControllers1 : MonoBehaviour {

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
			log.text += "id = " + joystick.id + "\n";
			// GetAxis(1) needs at least two axes; a joystick with fewer gets an error line instead
			// of values.
			if(joystick.axisCount >= 2) {
				log.text += "Axis 0 = " + joystick.GetAxis(0) + "\n"; 
				log.text += "Axis 1 = " + joystick.GetAxis(1) + "\n"; 
			} else {
				log.text += "Error! Joystick has only " + joystick.axisCount + " axes!\n"; 
			}
			log.text += "\n";
		}
	}
}
