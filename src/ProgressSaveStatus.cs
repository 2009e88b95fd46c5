public enum ProgressSaveStatus
{
	SaveInProgress,
	SaveSucceeded,
	SaveFailed,
	SaveNotAuthenticated,
	/// <summary>
	/// Nothing was sent, e.g. because sign-in failed.
	/// </summary>
	SaveInvalid
}
