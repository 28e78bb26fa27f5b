// Stand-in for the game's ad and billing SDK, which can't be had here: it prints what a player would see.
// Billing always answers unpaid.
using System;

public enum AD_POS
{
		点击暂停,
		过关
}

public class Facade
{
		public static Facade Instance = new Facade ();

		public void Init ()
		{
				Console.WriteLine ("SDK started");
		}

		public void ShowInterstitial (AD_POS pos)
		{
				Console.WriteLine ("Interstitial ad at " + pos);
		}

		public void ShowFreeCoin ()
		{
				Console.WriteLine ("Rewarded ad watched");
				FacadeListener.GetFreeGoldSuccess (100);
		}

		public virtual void DoBilling (int id)
		{
				Console.WriteLine ("Billing " + id + ": unpaid");
				FacadeListener.OnPaymentFailure (id, "unpaid");
		}
}

public static class FacadeListener
{
		public static event Action<int> GetFreeGoldSuccessEvent;
		public static event Action<int, string> OnPaymentSuccessEvent;
		public static event Action<int, string> OnPaymentCancelEvent;
		public static event Action<int, string> OnPaymentFailureEvent;

		public static void GetFreeGoldSuccess (int coin)
		{
				GetFreeGoldSuccessEvent?.Invoke (coin);
		}

		public static void OnPaymentSuccess (int id, string message)
		{
				OnPaymentSuccessEvent?.Invoke (id, message);
		}

		public static void OnPaymentCancel (int id, string message)
		{
				OnPaymentCancelEvent?.Invoke (id, message);
		}

		public static void OnPaymentFailure (int id, string message)
		{
				OnPaymentFailureEvent?.Invoke (id, message);
		}
}
