namespace Controls
{
	/// <summary>
	/// The players' controllers during a match. SceneScript runs Update every frame of a match, paused or not:
	/// a human's start button pauses the match and gives that player the pause menu.
	/// The resets make the buttons that are down act as up until they have been released, so a press made
	/// before a dunk, a stun or the start of play doesn't act after it.
	/// </summary>
	public static class SportsballControllers
	{
		public static void Update(SceneScript sceneScript)
		{
			if (sceneScript.Paused)
			{
				return;
			}

			// Only the first human start press in a frame pauses the match; AI-held controllers
			// are skipped.
			foreach (GameGlobal.ControllerInfo info in GameGlobal.AssignedControllers.Values)
			{
				if (!info.IsAi && info.RewiredPlayer != null && info.RewiredPlayer.GetButtonDown("start"))
				{
					sceneScript.Pause(true, info.RewiredPlayer);
					return;
				}
			}
		}

		/// <summary>
		/// An unassigned id, or one without a Rewired player, is ignored.
		/// </summary>
		public static void ResetAllButtons(int controllerConfigurationId)
		{
			GameGlobal.ControllerInfo info;
			if (GameGlobal.AssignedControllers.TryGetValue(controllerConfigurationId, out info) && info.RewiredPlayer != null)
			{
				info.RewiredPlayer.ResetButtons();
			}
		}

		public static void ResetAllPlayersButtons()
		{
			// This covers every Rewired player, assigned or not.
			foreach (Rewired.Player player in Rewired.ReInput.players.Players)
			{
				player.ResetButtons();
			}
		}
	}
}
