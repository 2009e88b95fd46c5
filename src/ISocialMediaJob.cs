/*
 * Disposable social media job, advanced by Update, that exposes critical, publishing, done and
 * success flags.
 */
using System;

public interface ISocialMediaJob : IDisposable
{
	bool IsCritical { get; }
	bool IsPublishing { get; }
	bool IsDone { get; }
	bool WasSuccessful { get; }

	void Update();
}
