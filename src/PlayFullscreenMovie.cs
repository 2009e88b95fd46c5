/*
 * Plays a full-screen movie from the Movies folder, after videoDelay, when the object is clicked
 * or when a named level loads. PlayMovie skips the movie if it already played in this run or, with
 * playOncePerGame, if the save data says it played before. Otherwise it mutes music and schedules
 * MovieFinished. MovieFinished forwards OnClick to callback objects, submits intro analytics for
 * views under a minute, restores music and records the play.
 */
using System;
using System.IO;
using UnityEngine;

public class PlayFullscreenMovie : MonoBehaviour
{
    public string movieFileName = "None";
    public bool skippableWithTouch;
    public bool playOncePerPlay = true;
    public bool playOncePerGame = true;
    public float finishVideoDelay = 0.1f;
    public float videoDelay;
    public bool playOnClick;
    public bool playWhenLevelLoaded;
    public string loadedLevelName = string.Empty;

    private bool movieTriggered;
    public GameObject[] MovieFinishedCallbackObject;

    private DateTime videoStartTime;
    
    private void PlayMovie()
    {
        if (this.playOncePerPlay && this.movieTriggered)
        {
            return;
        }

        if (this.playOncePerGame && SingletonBehaviour<SaveData>.Instance.IntroMoviePlayed)
        {
            return;
        }
        
        if (this.movieFileName.Length == 0 || this.movieFileName == "None")
        {
            return;
        }

        // For a movieFileName of "intro.mp4" with a '/' separator, this gives "Movies/intro.mp4".
        string moviePath = "Movies" + Path.DirectorySeparatorChar + this.movieFileName;
        this.videoStartTime = DateTime.UtcNow;
        SingletonBehaviour<AudioManager>.Instance.setMusicEnabled(false);
        // MovieFinished is scheduled before playback starts, so it still runs when
        // PlayFullScreenMovie returns false.
        this.Invoke("MovieFinished", this.finishVideoDelay);
        
        bool moviePlayed = false;
        
        if (this.skippableWithTouch)
        {
            moviePlayed = Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        }
        else
        {
            moviePlayed = Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        }

        if (!moviePlayed)
        {
            return;
        }
   }

   private void MovieFinished()
   {
       if (this.MovieFinishedCallbackObject != null)
       {
           foreach (var callbackObject in this.MovieFinishedCallbackObject)
           {
               // Each callback object must be non-null, and each receives the same OnClick message
               // that starts other components.
               callbackObject.SendMessage("OnClick");
           }
       }

       TimeSpan diff = DateTime.UtcNow - this.videoStartTime;
       // Analytics are sent only when the measured viewing time is under 60 seconds and the start
       // tutorial is active.
       if(diff.TotalSeconds < 60.0 && AnalyticsSubmitter.StartTutorialActive)
       {
          AnalyticsSubmitter.Instance.Submit(new IntroMovieAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.TimeViewed(diff)));
          AnalyticsSubmitter.Instance.CheckTutorialComplete();
       }

      SingletonBehaviour<AudioManager>.Instance.setMusicEnabled(true);

       this.movieTriggered = true;
       
       if (this.playOncePerGame)
       {
           SingletonBehaviour<SaveData>.Instance.SaveIntroMoviePlayed();
       }
   }

   private void Start()
   {
       if (this.movieFileName.Length == 0 || this.movieFileName == "None")
       {
           return;
       }

       this.movieTriggered = false;
   }

   private void OnClick()
   {
       if (playOnClick)
       {
           this.Invoke("PlayMovie", this.videoDelay);
       }
   }

   private void OnLevelWasLoaded(int index)
   {
       if (this.playWhenLevelLoaded && !string.IsNullOrEmpty(this.loadedLevelName) && string.Equals(Application.loadedLevelName, loadedLevelName))
       {
           this.Invoke("PlayMovie", this.videoDelay);
       }
   }
}
