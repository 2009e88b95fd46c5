/*
 * Disposable friend invite channel that checks email and SMS availability and starts composing
 * either message.
 */
using System;

public interface IInviteFriendIntegration : IDisposable
{
	bool	IsEmailAvailable();
	bool	IsSMSAvailable();
	void	StartComposeEmail(string subject, string body, bool isHTML);
	void	StartComposeSMS(string message);
}
