// Not part of Rewired: the Rewired stand-in's virtual joysticks, for tests and the host (plain; not Rewired's code).
// Plugging one in raises ReInput.ControllerConnectedEvent; unplugging raises ControllerPreDisconnectEvent, takes it from
// every player, then raises ControllerDisconnectedEvent. Its buttons are set with Joystick.SetButton and read at the next frame.
namespace Rewired
{
	public static class VirtualInput
	{
		// gets the lowest joystick id not in use; elements: axes 0..axisCount-1, then buttons
		public static Joystick PlugJoystick(string name, int axisCount, int buttonCount) { return ReInput.Plug(name, axisCount, buttonCount); }

		public static void UnplugJoystick(Joystick joystick) { ReInput.Unplug(joystick); }
	}
}
