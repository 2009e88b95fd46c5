/// <summary>
/// Gate for a custom UI action: a validity check, plus a fallback to run on failure.
/// </summary>
public interface IIGMCustomUIActionConditioner
{
	bool IsActionValid();
	void OnFailureFallback();
}
