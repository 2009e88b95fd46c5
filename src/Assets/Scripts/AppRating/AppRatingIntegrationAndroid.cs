/*
 * Shows the Android review prompt unless the saved player state says the player has already
 * reviewed, and records the player's answer from the prompt's events. The constructor subscribes
 * to three static events and Dispose removes the same handlers. Each instance should be disposed,
 * or the static events keep it alive and its handlers keep firing.
 */
using System;
using UnityEngine;


namespace Assets.Scripts.AppRating
{
    class AppRatingIntegrationAndroid : IDisposable, IAppRatingIntegration
    {
        public AppRatingIntegrationAndroid()
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent += OnWillOpenMarketEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent += OnRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewDontAskAgainEvent += OnDontAskAgainEvent;
        }

        public void Dispose()
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= OnWillOpenMarketEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= OnRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewDontAskAgainEvent -= OnDontAskAgainEvent;
        }

        public void AskForReview(string title, string message)
        {
            var instance = CustomisationPlayer.GetPersistentInstance();
            // With no persistent player the status stays NeverAsked, so the prompt is still shown.
            var status = CustomisationPlayer.RateMyAppStatus.NeverAsked;

            if (instance != null)
            {
                status = instance.GetPlayerAppRateState();
            }

            // RemindLater still lets the prompt show; only HasReviewed stops it.
            if (status != CustomisationPlayer.RateMyAppStatus.HasReviewed)
            {
                EtceteraAndroid.askForReviewNow(title, message, false);
            }
        }

        private void OnWillOpenMarketEvent()
        {
            var instance = CustomisationPlayer.GetPersistentInstance();
            
            if (instance == null)
            {
                return;
            }

            instance.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.HasReviewed);
        }

        private void OnRemindMeLaterEvent()
        {
            var instance = CustomisationPlayer.GetPersistentInstance();

            if (instance == null)
            {
                return;
            }

            instance.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.RemindLater);
        }

        /// <summary>
        /// Choosing not to be asked again is stored as HasReviewed, the same as opening the market,
        /// so AskForReview skips the prompt afterward.
        /// </summary>
        private void OnDontAskAgainEvent()
        {
            var instance = CustomisationPlayer.GetPersistentInstance();

            if (instance == null)
            {
                return;
            }

            instance.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.HasReviewed);
        }
    }
}
