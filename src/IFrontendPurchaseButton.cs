/// <summary>
/// A shop's buy button, told by FrontendUtils which currency it charges when it shows the prices.
/// </summary>
public interface IFrontendPurchaseButton
{
	void SetPaymentMethod(Frontend.PaymentMethod inPaymentMethod);
}
