/*
 * Downloads asset bundles one at a time through a chain of coroutines and keeps each loaded bundle
 * keyed by URL and version. DownloadBundle does one of three things: it answers at once from
 * bundlesData, adds its callback to a request already waiting, or queues a new request and starts
 * the chain if none is running. ProcessNextDownloadRequest takes one request, stores the bundle,
 * runs every waiting callback, and starts itself again while the queue has work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : SingletonBehaviour<AssetBundleManager>
{
    /// <summary>
    /// Bundles that have finished downloading, by key. A key present here is served without
    /// downloading again.
    /// </summary>
    [NonSerialized]
    private Dictionary<string, AssetBundleData> bundlesData =
        new Dictionary<string, AssetBundleData>();
    /// <summary>
    /// Callbacks waiting on each queued or running download. A key present here means a request is
    /// already queued, so it is not queued twice.
    /// </summary>
    [NonSerialized]
    private Dictionary<string, List<Action<AssetBundle>>> downloadRequestDelegate =
        new Dictionary<string, List<Action<AssetBundle>>>();
    [NonSerialized]
    private Queue<AssetBundleData> downloadRequestQueue = new Queue<AssetBundleData>();

    /// <summary>
    /// Non-null while a download coroutine is running. DownloadBundle starts a new one only when
    /// this is null.
    /// </summary>
    private Coroutine downloadCoroutineHandler = null;

    /// <summary>
    /// The key is the URL followed by the version digits, e.g. "bundles/ui" and 3 give
    /// "bundles/ui3".
    /// </summary>
    private string GetKey(string url, int version)
    {
        return url + version.ToString();
    }

    public void DownloadBundle(string url, int version, Action<AssetBundle> del = null)
    {
        string key = GetKey(url, version);

        // bundle is already downloaded
        if (bundlesData.ContainsKey(key))
        {
            // The callback runs synchronously, before DownloadBundle returns.
            if (del != null)
            {
                del(bundlesData[key].Bundle);
            }

            return;
        }

        // request is already in the queue
        if (downloadRequestDelegate.ContainsKey(key))
        {
            if (del != null)
            {
                downloadRequestDelegate[key].Add(del);
            }
        }

        // new request
        else
        {
            // add new dictionary and appened delegate in case delegate is not null
            downloadRequestDelegate.Add(key, new List<Action<AssetBundle>>());
            if (del != null)
            {
                downloadRequestDelegate[key].Add(del);
            }

            // add to the queue
            AssetBundleData data = new AssetBundleData(url, version, null);
            downloadRequestQueue.Enqueue(data);

            // start download
            if (downloadCoroutineHandler == null)
            {
                downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
            }
        }
    }

    private IEnumerator ProcessNextDownloadRequest()
    {
        // get data from queue
        AssetBundleData data = downloadRequestQueue.Dequeue();

        // download the asset bundle
        WWW www = WWW.LoadFromCacheOrDownload(data.URL, data.Version);
        yield return www;

        // try to get the error
        if (!string.IsNullOrEmpty(www.error))
        {
            // On failure the waiting callbacks are dropped without being called and nothing is
            // stored. A later DownloadBundle with the same key therefore queues a fresh attempt.
            downloadRequestDelegate.Remove(GetKey(data.URL, data.Version));
            // Cleared before restarting so that the handle kept is the next coroutine's, not this
            // finished one's.
            downloadCoroutineHandler = null;
            if (downloadRequestQueue.Count > 0)
            {
                downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
            }
            www.Dispose();
            yield break;
        }

        // add bundle to the data and dictionary
        data.Bundle = www.assetBundle;
        string key = GetKey(data.URL, data.Version);
        // Stored before the callbacks run. A callback that asks for the same bundle is then
        // answered from bundlesData instead of adding to the list being iterated.
        bundlesData.Add(key, data);

        // perform all delegates
        foreach (Action<AssetBundle> currentDel in downloadRequestDelegate[key])
        {
            if (currentDel != null)
            {
                currentDel(www.assetBundle);
            }
        }

        // clean request delegate
        downloadRequestDelegate.Remove(key);

        // set handler to null
        downloadCoroutineHandler = null;

        // continue with next request
        if (downloadRequestQueue.Count > 0)
        {
            downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
        }

        // dispose the www
        www.Dispose();
    }

    public AssetBundle GetBundle(string url, int version)
    {
        string key = GetKey(url, version);
        if (bundlesData.ContainsKey(key))
        {
            return bundlesData[key].Bundle;
        }

        return null;
    }

    public void UnloadBundle(string url, int version, bool unloadAllObjects)
    {
        string key = GetKey(url, version);
        AssetBundleData data;
        if (bundlesData.TryGetValue(key, out data))
        {
            if (data.Bundle != null)
            {
                // Passing true to Unity's Unload also destroys objects already loaded from the
                // bundle; false leaves them alive.
                data.Bundle.Unload(unloadAllObjects);
            }

            data.ClearData();
            bundlesData.Remove(key);
        }
    }

    /// <summary>
    /// Calls to this method are compiled only when SHOW_LOG is defined; its body is empty either
    /// way.
    /// </summary>
    [System.Diagnostics.Conditional("SHOW_LOG")]
    private void Log(string message)
    {
    }
}
