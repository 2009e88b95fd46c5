/// <summary>
/// Fires intro and outro panels, reports their state, and passes a report card to the outro.
/// </summary>
public interface IPanelContainer
{
	bool IsIntroPanelActive();
	bool IsOutroPanelActive();
	bool HasFiredOutroPanel();

	void FireIntroPanel();
	void FireOutroPanel(FrontendReportCard reportCard);
}
