/*
 * Base for shareable game objects: subclasses call Publish, which posts an action on an object
 * through FacebookProxy and reports the outcome through an optional callback.
 */
using System;
using System.Collections.Generic;

public abstract class OpenGraphObject
{

  protected const string BasePublishUrl = "https://play.sharing.example/api/og?";

  protected OpenGraphObject()
  {
  }

  protected void Publish(string action, string objectType, string objectValue, bool explicitlyShared = false, Action<bool, string> onPublishCompleted = null)
  {
    Dictionary<string, string> customActionProperties = new Dictionary<string, string>();
    if (explicitlyShared)
    {
      customActionProperties["fb:explicitly_shared"] = "true";
    }

    FacebookProxy.Instance.StartPostAction(action, objectType, objectValue, explicitlyShared, customActionProperties, delegate(ISocialMediaJob job, bool success, string error)
    {
      // On failure the callback gets false with a message built from the job. On success it is
      // called only when job.IsPublishing is true, so otherwise the caller hears nothing.
      if (success == false)
      {
        if (onPublishCompleted != null)
        {
          onPublishCompleted(false, string.Format("Job {0} failed", job.ToString()));
        }
        return;
      }
      if (job.IsPublishing && onPublishCompleted != null)
      {
        onPublishCompleted(success, string.Empty);
      }
    }
    );
  }
}
