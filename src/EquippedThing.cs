/// <summary>
/// Records which item, identified by its unique tag, is equipped on which body part.
/// </summary>
public class EquippedThing
{
	public string uniqueTag;
	public string bodyPart;

	public EquippedThing(string inUniqueTag, string inBodyPart)
	{
		uniqueTag = inUniqueTag;
		bodyPart = inBodyPart;
	}
}
