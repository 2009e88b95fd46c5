/*
 * Loads a friend's progress by ensuring sign-in, creating one retriever per load from the
 * configured factory, and polling every retriever each frame. SetFactory must be called before
 * LoadProgress, because the factory is used without a null check. Update advances each worker and
 * removes the finished ones. On a not-authenticated result it clears the credentials so the next
 * load signs in again. Each finished worker's item is passed to the callback registered for that
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressLoaderAmazon : MonoBehaviour, ProgressLoaderInterface
{
	private PlayerProgressionRetrieverFactory retrieverFactory;

	private List<IPlayerProgressionRetriever> workers = new List<IPlayerProgressionRetriever>();
	/// <summary>
	/// Starts as a no-op, so the fallback in Update can be called before any load has registered a
	/// callback.
	/// </summary>
	private Action<FriendProgressItem, bool> workerComplete = delegate(FriendProgressItem a, bool b) {};

	private Dictionary<IPlayerProgressionRetriever, Action<FriendProgressItem, bool>> workerCallbacks = new Dictionary<IPlayerProgressionRetriever, Action<FriendProgressItem, bool>>();

 	private ProgressAuthenticatorInterface CurrentAuthenticator;

	public void SetFactory(PlayerProgressionRetrieverFactory inFactory)
	{
		retrieverFactory = inFactory;
	}

	public void LoadProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback)
	{
		// A null authenticator skips sign-in entirely.
		if (authenticator != null && !authenticator.HasValidCredentials)
		{
			CurrentAuthenticator = authenticator;
			authenticator.Authenticate(localPlayer, delegate(SocialUserIdentifier outLocalPlayer)
			{
				LoadAuthenticatedProgress(authenticator, friend, completeCallback);
			});
		}
		else
		{
			LoadAuthenticatedProgress(authenticator, friend, completeCallback);
		}
	}

	private void LoadAuthenticatedProgress(ProgressAuthenticatorInterface authenticator, FriendProgressItem friend, Action<FriendProgressItem, bool> completeCallback)
	{
		// Checked again because the sign-in callback also runs when sign-in failed. In that case
		// the load is dropped and completeCallback reports failure.
		if (authenticator != null && !authenticator.HasValidCredentials)
		{
			completeCallback(friend, false);
			return;
		}

		IProgressResponseDecoder decoder = new AmazonProgressResponseDecoder(friend);
		IPlayerProgressionRetriever thing = retrieverFactory.CreateRetriever(authenticator, friend, decoder);

		// When the factory returns null, no worker is added and completeCallback is not called.
		if (thing != null)
		{
			workers.Add(thing);
			// Each retriever keeps its own callback; the shared one holds the latest load's callback.
			workerCallbacks[thing] = completeCallback;
			workerComplete = completeCallback;
		}
	}

	public void Update()
	{
		List<IPlayerProgressionRetriever> removeWorkers = new List<IPlayerProgressionRetriever>();

		foreach (IPlayerProgressionRetriever worker in workers)
		{
			ProgressRetrieveStatus status = worker.Update(Time.deltaTime);

			if (status != ProgressRetrieveStatus.RetrieveInProgress)
			{
				removeWorkers.Add(worker);

				if (status == ProgressRetrieveStatus.RetrieveNotAuthenticated && CurrentAuthenticator != null)
				{
					CurrentAuthenticator.ClearCredentials();
				}
			}
		}

		// Removal is done in a second loop because changing workers while the first loop
		// enumerates it would throw.
		foreach (IPlayerProgressionRetriever worker in removeWorkers)
		{
			workers.Remove(worker);
			Action<FriendProgressItem, bool> callback;
			if (!workerCallbacks.TryGetValue(worker, out callback))
			{
				callback = workerComplete;
			}
			workerCallbacks.Remove(worker);
			// Callbacks run after the worker is removed, so a callback that starts a new load adds
			// to workers without disturbing this loop.
			callback(worker.GetResult(), true);
		}

		removeWorkers.Clear();
	}
}
