/// <summary>
/// Where the player stands after the last floor ended, and what the menus are prompting.
/// </summary>
public enum EProgressionStatus
{
	CompletedFloor,
	CompletedTower,
	LastLevel,
	JustFailed,
	PromptingEndless,
	PromptingEndlessPerks,
}
