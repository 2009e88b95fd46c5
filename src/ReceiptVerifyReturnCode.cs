/// <summary>
/// The receipt server's answer; the server replies with the member's name as plain text.
/// </summary>
public enum ReceiptVerifyReturnCode
{
	None,
	ReceiptVerified,
	InvalidReceipt,
	FailedToContactPlatformReceiptServer,
	InvalidRequest,
	UnrecognisedResponse
}
