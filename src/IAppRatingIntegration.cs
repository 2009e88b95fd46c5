using System;


namespace Assets.Scripts.AppRating
{
    /// <summary>
    /// A platform's prompt asking the player to rate the game.
    /// </summary>
    public interface IAppRatingIntegration : IDisposable
    {
        void AskForReview(string title, string message);
    }
}
