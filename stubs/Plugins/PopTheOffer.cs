// Stand-in for the PopTheOffer SDK (offers bar and age/terms service, shipped in Prime31's
// P31.ThirdPartyServices namespace), written from the game's calls. The terms service answers as an
// accepting user: initialising the session asks for the terms dialog (PENDINGDIALOGDISPLAY), and
// showing it meets the criteria (CRITERIAMET). Notifications go to the registered object by name with
// GameObject.SendMessage, as the native SDK does. The offers bar shows nothing.
using System.Collections.Generic;
using UnityEngine;

namespace P31.ThirdPartyServices
{
	public static class PopTheOfferSDK
	{
		public enum OffersInterfaceOrientationMask
		{
			OffersInterfaceOrientationMaskLandscapeAll
		}

		public enum OffersUIUpdateMethod
		{
			Timer
		}

		public enum OffersCornerToDisplayFrom
		{
			BottomLeft
		}

		// The store comes from the game's BuildPublisherSettings.GetPopTheOfferAndroidStore(), taken to be a store name.
		public static void initialiseOffersSession(string appId, OffersInterfaceOrientationMask orientations, string androidStore)
		{
			Debug.Log("[poptheoffer] initialiseOffersSession " + appId + " " + orientations + " " + androidStore);
		}

		public static void setOffersUpdateMethod(OffersUIUpdateMethod method)
		{
			Debug.Log("[poptheoffer] setOffersUpdateMethod " + method);
		}

		public static void activateOffersUI(OffersCornerToDisplayFrom corner)
		{
			Debug.Log("[poptheoffer] activateOffersUI " + corner);
		}

		public static void deactivateOffersUI()
		{
			Debug.Log("[poptheoffer] deactivateOffersUI");
		}

		public static void closeOffersSession()
		{
			Debug.Log("[poptheoffer] closeOffersSession");
		}
	}

	public static class PopTheOfferTerms
	{
		public enum AgeVerificationCallbackIdentifier
		{
			PENDINGDIALOGDISPLAY,
			CRITERIAMET,
			CRITERIANOTMET
		}

		public enum ComplianceLevel
		{
			FULLY_COMPLIANT
		}

		private static readonly Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>> receivers = new Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>>();

		public static void registerForTermsNotification(AgeVerificationCallbackIdentifier identifier, string objectName, string methodName)
		{
			Debug.Log("[poptheoffer] registerForTermsNotification " + identifier + " -> " + objectName + "." + methodName);
			receivers[identifier] = new KeyValuePair<string, string>(objectName, methodName);
		}

		// The game passes false for both flags; the stand-in does not use them.
		public static void initialiseTermsSession(bool forceShow, bool resetState, ComplianceLevel compliance)
		{
			Debug.Log("[poptheoffer] initialiseTermsSession " + forceShow + " " + resetState + " " + compliance);
			Notify(AgeVerificationCallbackIdentifier.PENDINGDIALOGDISPLAY);
		}

		public static void showTermsUI()
		{
			Debug.Log("[poptheoffer] showTermsUI: the user accepts");
			Notify(AgeVerificationCallbackIdentifier.CRITERIAMET);
		}

		public static void closeTermsSession()
		{
			Debug.Log("[poptheoffer] closeTermsSession");
		}

		private static void Notify(AgeVerificationCallbackIdentifier identifier)
		{
			KeyValuePair<string, string> receiver;
			if (!receivers.TryGetValue(identifier, out receiver))
			{
				Debug.Log("[poptheoffer] " + identifier + ": no receiver registered");
				return;
			}
			GameObject target = GameObject.Find(receiver.Key);
			if (target == null)
			{
				Debug.Log("[poptheoffer] " + identifier + ": no object named " + receiver.Key);
				return;
			}
			Debug.Log("[poptheoffer] " + identifier + " -> " + receiver.Key + "." + receiver.Value);
			target.SendMessage(receiver.Value, identifier.ToString());
		}
	}
}
