/*
 * Implements the app-rating interface with empty members: asking for a review shows nothing and
 * Dispose releases nothing.
 */
using System;


namespace Assets.Scripts.AppRating
{
    class AppRatingIntegrationDefault : IDisposable, IAppRatingIntegration
    {
        public AppRatingIntegrationDefault()
        {
        }

        public void Dispose()
        {
        }

        public void AskForReview(string title, string message)
        {
        }
    }
}
