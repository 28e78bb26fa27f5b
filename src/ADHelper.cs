/*
 * Decides when to show interstitial ads, a paid ad-removal offer and reward-ad revives. Awake
 * keeps the first instance as the singleton and loads the purchase flag and last offer day from
 * PlayerPrefs. Pause and level-pass ads are skipped once removal is bought; pass ads also wait
 * ShowADInterval seconds after LastShowADTime, which StartGame resets along with the revive count.
 * After either ad, the removal offer appears at most once per calendar day, and a Yes starts
 * billing whose success is saved. CanShowReviveAD rolls for a free revive, and ShowReviveAD waits
 * for the free-gold event before resuming play.
 */
using UnityEngine;

namespace Assets.Scripts.LorleNex
{
		public class ADHelper: MonoBehaviour
		{
				/// <summary>
				/// Set by the first Awake; any later copy destroys itself there.
				/// </summary>
				public static ADHelper Instance;

				/// <summary>
				/// 每局游戏的开始必须调用
				/// </summary>
				public void StartGame ()
				{
						// Resetting to now means a round's first level-pass ad cannot come sooner
						// than ShowADInterval seconds after this call.
						LastShowADTime = Time.timeSinceLevelLoad;
						HadBeenShowReviveADTimes = 0;
						IsFreeRevive = false;
				}


				void Awake ()
				{
						if (Instance != null) {
								// Destroy(this) removes only this component, not its GameObject.
								Destroy (this);
								return;
						}
						Instance = this;
						IsBuyHideADBilling = PlayerPrefs.GetInt ("IsBuyHideADBilling", 0) == 1;
						// Kept as a string because PlayerPrefs has no double type; the default "0"
						// is below any real day count, so the first offer can show.
						LastShowHideADBillingDay = double.Parse (PlayerPrefs.GetString ("LastShowHideADBillingDay", "0"));
				}

				/// <summary>
				/// 游戏暂停的时候调用
				/// </summary>
				public void ShowPauseAD ()
				{
						if (IsBuyHideADBilling)
								return;
						Facade.Instance.ShowInterstitial (AD_POS.点击暂停);
						ShowHideADBilling ();
				}

				/// <summary>
				/// 游戏关卡成功的时候调用
				/// </summary>
				public void ShowPassLevelAD ()
				{
						// With ShowADInterval 30 and LastShowADTime 10, a pass at 35 is skipped
						// (25 < 30), while one at 40 shows and moves LastShowADTime to 40.
						if (IsBuyHideADBilling || Time.timeSinceLevelLoad - LastShowADTime < ShowADInterval)
								return;
						LastShowADTime = Time.timeSinceLevelLoad;
						Facade.Instance.ShowInterstitial (AD_POS.过关);
						ShowHideADBilling ();
				}


				/// <summary>
				/// 两次过关广告之间的最小间隔（秒）
				/// </summary>
				public float ShowADInterval = 30;

				/// <summary>
				/// 每局游戏最大展示复活广告的次数
				/// </summary>
				public int ShowReviveADTimes = 2;

				/// <summary>
				/// 展示免费复活广告的概率
				/// </summary>
				[Range(0, 1)]
				public float ShowReviveADRate = 0.5f;

				/// <summary>
				/// 是否买了关闭广告的计费点
				/// </summary>
				[HideInInspector]
				public bool IsBuyHideADBilling;

				/// <summary>
				/// 上次展示关闭广告的日期
				/// </summary>
				[HideInInspector]
				public double LastShowHideADBillingDay;
				/// <summary>
				/// 上次展示广告的时间
				/// </summary>
				[HideInInspector]
				public float LastShowADTime;

				/// <summary>
				/// 是否会免费复活
				/// </summary>
				[HideInInspector]
				public bool IsFreeRevive;
				/// <summary>
				/// Revives used this round; StartGame clears it and only Revive raises it.
				/// </summary>
				int HadBeenShowReviveADTimes;

				[HideInInspector]
				public bool ReviveWithBilling;

				/// <summary>
				/// 能否展示复活广告
				/// </summary>
				/// <returns><c>true</c> if this instance can show revive ad; otherwise, <c>false</c>.</returns>
				public bool CanShowReviveAD ()
				{
						ReviveWithBilling = false;
						// Needs both a count below ShowReviveADTimes and a roll under
						// ShowReviveADRate, so with the defaults at most two calls per round
						// succeed, each with about a one-in-two chance.
						IsFreeRevive = HadBeenShowReviveADTimes < ShowReviveADTimes
			&& Random.Range (0, 1.0f) < ShowReviveADRate;
						return IsFreeRevive;
				}

				/// <summary>
				/// 展示复活广告
				/// </summary>
				public void ShowReviveAD ()
				{
						// Removing before adding leaves Revive subscribed once even if this is
						// called repeatedly.
						FacadeListener.GetFreeGoldSuccessEvent -= Revive;
						FacadeListener.GetFreeGoldSuccessEvent += Revive;
						ReviveWithBilling = true;
						Facade.Instance.ShowFreeCoin ();
				}

				void Revive (int coin)
				{
						// Counted only when the free-gold event fires, so an ad that never
						// completes uses up no revive.
						HadBeenShowReviveADTimes ++;
						FacadeListener.GetFreeGoldSuccessEvent -= Revive;
						UIManagerOz.SharedInstance.inGameVC.resurrectMenu2.OnResurrect ();
						IsFreeRevive = false;
						ReviveWithBilling = false;
				}

				void ShowHideADBilling ()
				{
						if (IsBuyHideADBilling)
								return;

						// Today's midnight as a whole day count; the offer shows only when the
						// stored day is older, so at most once per calendar day.
						System.TimeSpan ts = new System.TimeSpan (System.DateTime.Today.Ticks);
						if (LastShowHideADBillingDay < ts.TotalDays) {
								LastShowHideADBillingDay = ts.TotalDays;
								// Saved before the dialog opens, so a No still counts as today's
								// offer.
								PlayerPrefs.SetString ("LastShowHideADBillingDay", LastShowHideADBillingDay.ToString ());
								PlayerPrefs.Save ();

								UIConfirmDialogOz.onNegativeResponse -= CancelHideADBilling;
								UIConfirmDialogOz.onPositiveResponse -= DoHideADBilling;
								UIConfirmDialogOz.onNegativeResponse += CancelHideADBilling;
								UIConfirmDialogOz.onPositiveResponse += DoHideADBilling;
								UIManagerOz.SharedInstance.confirmDialog.ShowConfirmDialog ("Lbl_RemoveAds", 
				       "Btn_No", "Btn_Yes");
						}
				}

				//设置支付
				void DoHideADBilling ()
				{
						// Dropping both dialog handlers first keeps a later use of the shared
						// dialog from starting billing again.
						UIConfirmDialogOz.onNegativeResponse -= CancelHideADBilling;
						UIConfirmDialogOz.onPositiveResponse -= DoHideADBilling;
						FacadeListener.OnPaymentSuccessEvent -= OnPaymentSuccess;
						FacadeListener.OnPaymentSuccessEvent += OnPaymentSuccess;
						FacadeListener.OnPaymentCancelEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentCancelEvent += OnPaymentFailed;
						FacadeListener.OnPaymentFailureEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentFailureEvent += OnPaymentFailed;
						Facade.Instance.DoBilling (9);
				}

				void OnPaymentFailed (int arg1, string arg2)
				{
						// Every payment handler is removed on any outcome, so one attempt reacts
						// to one result only.
						FacadeListener.OnPaymentCancelEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentFailureEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentSuccessEvent -= OnPaymentSuccess;
				}

				void OnPaymentSuccess (int arg1, string arg2)
				{
						FacadeListener.OnPaymentCancelEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentFailureEvent -= OnPaymentFailed;
						FacadeListener.OnPaymentSuccessEvent -= OnPaymentSuccess;
						// Awake reads this saved flag back, so ads stay off on later launches too.
						IsBuyHideADBilling = true;
						PlayerPrefs.SetInt ("IsBuyHideADBilling", 1);
						PlayerPrefs.Save ();
				}

				void CancelHideADBilling ()
				{
						// Only unsubscribes; the day was already saved, so the offer returns on a
						// later day.
						UIConfirmDialogOz.onNegativeResponse -= CancelHideADBilling;
						UIConfirmDialogOz.onPositiveResponse -= DoHideADBilling;
				}
		}

}
