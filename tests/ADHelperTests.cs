/*
 * Drives ADHelper through the stubs and checks what it prints to the captured console and what it
 * saves in PlayerPrefs. Each test gets a new, woken and started ADHelper, with saved state reset
 * to not bought and offer day "0". Dispose presses the dialog's no button and puts back a plain
 * Facade, so a test's open dialog or paying facade does not carry into the next. Parallel runs are
 * off because the console, PlayerPrefs, ADHelper.Instance and Facade.Instance are shared statics.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.LorleNex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ADHelperTests: IDisposable
{
		readonly StringWriter output = new StringWriter ();
		readonly ADHelper helper;
		const string Offer = "Dialog Lbl_RemoveAds: [Btn_No] [Btn_Yes]\n";
		readonly UIConfirmDialogOz dialog = UIManagerOz.SharedInstance.confirmDialog;

		public ADHelperTests ()
		{
				Console.SetOut (output);
				PlayerPrefs.SetInt ("IsBuyHideADBilling", 0);
				PlayerPrefs.SetString ("LastShowHideADBillingDay", "0");
				// Cleared first so the helper woken next becomes the instance and loads the prefs
				// set just above.
				ADHelper.Instance = null;
				helper = Wake (new ADHelper ());
				helper.StartGame ();
		}

		public void Dispose ()
		{
				dialog.PressNegative ();
				Facade.Instance = new Facade ();
		}

		// As the engine does.
		static T Wake<T> (T script)
		{
				// Awake is private, so it is found by reflection, as the engine calls it.
				typeof (T).GetMethod ("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (script, null);
				return script;
		}

		/// <summary>
		/// Reports a successful payment where the stub reports a failure, so the purchase path can
		/// run.
		/// </summary>
		class PaidFacade: Facade
		{
				public override void DoBilling (int id)
				{
						FacadeListener.OnPaymentSuccess (id, "paid");
				}
		}

		[Fact]
		public void InitSDKStartsTheSDK ()
		{
				Wake (new InitSDK ());
				Assert.Equal ("SDK started\n", output.ToString ());
		}

		[Fact]
		public void FirstADHelperStaysAndRestoresSavedState ()
		{
				PlayerPrefs.SetInt ("IsBuyHideADBilling", 1);
				PlayerPrefs.SetString ("LastShowHideADBillingDay", "5");
				ADHelper.Instance = null;
				ADHelper first = Wake (new ADHelper ());
				// Woken while the first is the instance: the test expects it to load no saved
				// state.
				ADHelper second = Wake (new ADHelper ());
				Assert.Same (first, ADHelper.Instance);
				Assert.True (first.IsBuyHideADBilling);
				Assert.Equal (5, first.LastShowHideADBillingDay);
				Assert.False (second.IsBuyHideADBilling);
		}

		[Fact]
		public void StartGameResetsTheRound ()
		{
				helper.ShowReviveADTimes = 1;
				helper.ShowReviveADRate = 1;
				helper.ShowReviveAD ();
				helper.IsFreeRevive = true;
				helper.LastShowADTime = -100;
				// The revive was used up with ShowReviveADTimes 1; StartGame must make it
				// available again.
				helper.StartGame ();
				Assert.False (helper.IsFreeRevive);
				Assert.True (helper.LastShowADTime >= 0);
				Assert.True (helper.CanShowReviveAD ());
		}

		[Fact]
		public void PauseShowsTheADThenTheOfferOnceADay ()
		{
				helper.ShowPauseAD ();
				// The offer is shown only after the first pause, which saves today's day, so the
				// second pause shows only the ad.
				helper.ShowPauseAD ();
				Assert.Equal ("Interstitial ad at 点击暂停\n" + Offer + "Interstitial ad at 点击暂停\n", output.ToString ());
				Assert.NotEqual ("0", PlayerPrefs.GetString ("LastShowHideADBillingDay", "0"));
		}

		[Fact]
		public void PassLevelShowsTheADOnlyAfterTheInterval ()
		{
				// Right after StartGame the interval has not passed, so nothing shows; the -100
				// setback lets the second call show the ad and the day's offer, and the third is
				// within the interval again.
				helper.ShowPassLevelAD ();
				helper.LastShowADTime = -100;
				helper.ShowPassLevelAD ();
				helper.ShowPassLevelAD ();
				Assert.Equal ("Interstitial ad at 过关\n" + Offer, output.ToString ());
		}

		[Fact]
		public void ReviveADIsOfferedByChance ()
		{
				helper.ShowReviveADRate = 0;
				Assert.False (helper.CanShowReviveAD ());
				helper.ShowReviveADRate = 1;
				Assert.True (helper.CanShowReviveAD ());
		}

		[Fact]
		public void RewardedADRevivesOnce ()
		{
				helper.ShowReviveADTimes = 1;
				helper.ShowReviveADRate = 1;
				helper.ShowReviveAD ();
				// A second reward must not resurrect again: "Player resurrected" is expected once.
				FacadeListener.GetFreeGoldSuccess (100);
				Assert.Equal ("Rewarded ad watched\nPlayer resurrected\n", output.ToString ());
				Assert.False (helper.CanShowReviveAD ());
		}

		[Fact]
		public void NoBuysNothing ()
		{
				helper.ShowPauseAD ();
				dialog.PressNegative ();
				dialog.PressPositive ();
				Assert.DoesNotContain ("Billing", output.ToString ());
		}

		[Fact]
		public void YesUnpaidChangesNothing ()
		{
				helper.ShowPauseAD ();
				dialog.PressPositive ();
				// The first yes bills item 9, which fails; the second yes starts no billing, and a
				// late success for 9 does not count as bought.
				dialog.PressPositive ();
				FacadeListener.OnPaymentSuccess (9, "paid");
				Assert.EndsWith ("Billing 9: unpaid\nPlayer answers yes\n", output.ToString ());
				Assert.False (helper.IsBuyHideADBilling);
		}

		[Fact]
		public void PaymentRemovesADsAndSavesIt ()
		{
				Facade.Instance = new PaidFacade ();
				helper.ShowPauseAD ();
				dialog.PressPositive ();
				helper.ShowADInterval = 0;
				helper.LastShowHideADBillingDay = 0;
				// With the interval at 0 and the offer day reset, nothing may print once bought.
				helper.ShowPauseAD ();
				helper.ShowPassLevelAD ();
				Assert.Equal ("Interstitial ad at 点击暂停\n" + Offer + "Player answers yes\n", output.ToString ());
				Assert.True (helper.IsBuyHideADBilling);
				Assert.Equal (1, PlayerPrefs.GetInt ("IsBuyHideADBilling", 0));
		}
}
