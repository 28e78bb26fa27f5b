// Does the engine's part: creates and wakes the scripts, then plays one round as the game calls ADHelper.
using System;
using System.Reflection;
using Assets.Scripts.LorleNex;

foreach (object script in new object[] { new InitSDK (), new ADHelper { ShowADInterval = 0 } })
		script.GetType ().GetMethod ("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (script, null);
ADHelper.Instance.StartGame ();
ADHelper.Instance.ShowPauseAD ();
UIManagerOz.SharedInstance.confirmDialog.PressPositive ();
ADHelper.Instance.ShowPassLevelAD ();
bool revive = ADHelper.Instance.CanShowReviveAD ();
Console.WriteLine ("Player dies; free revive offered: " + revive);
if (revive)
		ADHelper.Instance.ShowReviveAD ();
