// Stand-in for the game's own UI, which can't be had here: it prints what a player would see.
using System;

public class UIManagerOz
{
		public static UIManagerOz SharedInstance = new UIManagerOz ();
		public InGameVC inGameVC = new InGameVC ();
		public UIConfirmDialogOz confirmDialog = new UIConfirmDialogOz ();
}

public class InGameVC
{
		public ResurrectMenu resurrectMenu2 = new ResurrectMenu ();
}

public class ResurrectMenu
{
		public void OnResurrect ()
		{
				Console.WriteLine ("Player resurrected");
		}
}

public class UIConfirmDialogOz
{
		public static event Action onPositiveResponse;
		public static event Action onNegativeResponse;

		public void ShowConfirmDialog (string message, string negative, string positive)
		{
				Console.WriteLine ("Dialog " + message + ": [" + negative + "] [" + positive + "]");
		}

		// The dialog's two buttons: the player's answer.
		public void PressPositive ()
		{
				Console.WriteLine ("Player answers yes");
				onPositiveResponse?.Invoke ();
		}

		public void PressNegative ()
		{
				Console.WriteLine ("Player answers no");
				onNegativeResponse?.Invoke ();
		}
}
