/*
 * Reports a confirmed in-app purchase both as a general event and as a currency transaction whose
 * kind depends on the receipt. The constructor passes most attributes to the base. It also keeps
 * its own copies of the ones Submit reads, including the payment provider, receipt and signature,
 * which the base never receives. Submit picks one of three currency calls, then always sends
 * SubmitEvent.
 */
using System;





public class PurchaseConfirmedAnalyticsEvent : AnalyticsEvent 
{
	private const	string EventName 							= "purchase.IAP_Confirmation";
	/// <summary>
	/// Label templates for currency that is reported as earned instead of bought. {0} takes the
	/// currency type, so a type of Gold becomes "Pirate Gold" or "Uncertain Gold".
	/// </summary>
	private const 	string FakeCurrencyEarnedText 				= "Pirate {0}";
	private const 	string UncertainCurrencyEearnedText 		= "Uncertain {0}";

	private AnalyticsAttributes.RealWorldCurrencyUsed  CurrencyUsed;
	private AnalyticsAttributes.RealWorldCurrencySpent CurrencySpent;

	private AnalyticsAttributes.VerificationStatus VerifiedState {get; set;}
	private AnalyticsAttributes.CurrencyTypeReceived GameCurrencyTypeReceived {get; set;}
	private AnalyticsAttributes.CurrencyReceived GameCurrencyReceived {get; set;}
	private AnalyticsAttributes.PaymentProvider PaymentProvider {get; set;}
	private AnalyticsAttributes.StoreProductId StoreProductId {get; set;}

	/// <summary>
	/// Kept only on this instance and not passed to the base, so these reach the provider only
	/// through SubmitCurrencyBuy.
	/// </summary>
	private AnalyticsAttributes.StoreReceipt StoreReceipt {get; set;}
	private AnalyticsAttributes.StoreSignature StoreSignature {get; set;}

	public PurchaseConfirmedAnalyticsEvent(	AnalyticsAttributes.SessionID sessionID,
											AnalyticsAttributes.RealWorldCurrencyUsed currencyUsed,
											AnalyticsAttributes.RealWorldCurrencySpent currencySpent,
											AnalyticsAttributes.PlayerLevel playerLevel,
											AnalyticsAttributes.CampaignProgress campaignProgress,
											AnalyticsAttributes.TimeOfDay timeOfDay,
											AnalyticsAttributes.CumulativeGameTime cumulativeGameTime,
											AnalyticsAttributes.CumulativeMissionTime cumulativeMissionTime,
											AnalyticsAttributes.CumulativeEndlessModeTime cumulativeEndlessModeTime,
											AnalyticsAttributes.VerificationStatus verifiedState,
											AnalyticsAttributes.CurrencyTypeReceived gameCurrencyTypeReceived,
											AnalyticsAttributes.CurrencyReceived 	 gameCurrencyReceived,
											AnalyticsAttributes.PaymentProvider 	 paymentProvider,
											AnalyticsAttributes.StoreProductId 	     storeProductId,
											AnalyticsAttributes.StoreReceipt 		 storeReceipt,
											AnalyticsAttributes.StoreSignature       storeSignature) : base(EventName,
	                                                                                 	sessionID,
	                                                                                 	currencyUsed,
																						currencySpent,
		                                                                                playerLevel,
	                                                                                 	campaignProgress,
	                                                                                 	timeOfDay,
																						cumulativeGameTime,
	                                                                            		cumulativeMissionTime,
	                                                                            		cumulativeEndlessModeTime,
																						verifiedState,
																						gameCurrencyTypeReceived,
																						gameCurrencyReceived,
																						storeProductId)
	{
		CurrencyUsed = currencyUsed;
		CurrencySpent = currencySpent;
		VerifiedState = verifiedState;
		GameCurrencyTypeReceived = gameCurrencyTypeReceived;
		GameCurrencyReceived = gameCurrencyReceived;
		PaymentProvider = paymentProvider;
		StoreProductId = storeProductId;
		StoreReceipt = storeReceipt;
		StoreSignature = storeSignature;
	}

	
	public override void Submit(IAnalyticsSolutionProvider provider) 
	{
		// A verified receipt or any non-empty receipt string takes the buy path. This test runs
		// before the InvalidReceipt check, so an InvalidReceipt state with a receipt present still
		// becomes a currency buy.
		if(VerifiedState.Value == ReceiptVerifyReturnCode.ReceiptVerified
		   || !String.IsNullOrEmpty(StoreReceipt.Value))
		{
			provider.SubmitCurrencyBuy(PaymentProvider.Value, StoreProductId.Value, GameCurrencyTypeReceived.Value.ToString(), GameCurrencyReceived.Value, CurrencyUsed.Value, CurrencySpent.Value, StoreReceipt.Value, StoreSignature.Value);
		}
		else if(VerifiedState.Value == ReceiptVerifyReturnCode.InvalidReceipt)
		{
			// Reached only when the state is InvalidReceipt and the receipt is null or empty. The
			// amount is reported as earned under the "Pirate" label.
			provider.SubmitCurrencyEarned(String.Format(FakeCurrencyEarnedText, GameCurrencyTypeReceived.Value), GameCurrencyReceived.Value);
		}
		else
		{
			// Any other state with a null or empty receipt is reported as earned under the
			// "Uncertain" label.
			provider.SubmitCurrencyEarned(String.Format(UncertainCurrencyEearnedText, GameCurrencyTypeReceived.Value), GameCurrencyReceived.Value);
		}

		// Runs after whichever branch was taken, so every submission also sends the general event.
		provider.SubmitEvent(this);
	}
}
