/*
 * Holds the completion state the jobs share: subclasses call OnSuccess or OnFailure when their
 * work ends, and both set IsDone, which only this class can write.
 */
using UnityEngine;

public abstract class SocialMediaBaseJob
{
    protected SocialMediaBaseJob() { }

    public virtual bool IsCritical { get { return false; } }

    public virtual bool IsPublishing { get { return false; } }

    public bool IsDone { get; private set; }

    public bool WasSuccessful { get; private set; }

    protected void OnSuccess()
    {
        IsDone = true;
        WasSuccessful = true;
    }

    protected void OnFailure()
    {
        IsDone = true;
        WasSuccessful = false;
    }
}
