/// <summary>
/// Size of a floor, which sets how many sections it has (see FloorParameters).
/// </summary>
public enum FloorSize
{
	Small,
	Medium,
	Large,
}
