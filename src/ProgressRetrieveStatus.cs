/// <summary>
/// Result of a progress retrieval: in progress, succeeded, failed, or not authenticated.
/// </summary>
public enum ProgressRetrieveStatus
{
	RetrieveInProgress,
	RetrieveSucceeded,
	RetrieveFailed,
	RetrieveNotAuthenticated
}
