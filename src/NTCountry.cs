/// <summary>
/// Country codes with Unknown set to zero, so a default value is Unknown; the others, including a
/// separate Eurozone entry, count upward in the order declared.
/// </summary>
public enum NTCountry
{
	Unknown = 0,
	UK,
	USA,
	
	Australia,
	Canada,
	
	Eurozone,
	Austria,
	Belgium,
	Cyprus,
	Estonia,
	Finland,
	France,
	Germany,
	Greece,
	Ireland,
	Italy,
	Luxembourg,
	Malta,
	Netherlands,
	Portugal,
	Slovakia,
	Slovenia,
	Spain,
	Switzerland,
	
	Sweden,
	Norway,
	Denmark,
	
	Turkey,
	Russia,
	
	Brazil,
	
	India,
	China,
	Taiwan,
	Singapore,
	
	HongKong,
	Korea,
	Japan,
	
	Mexico,
	
	NewZealand,
	Indonesia,
	Israel,
	SouthAfrica,
	SaudiArabia,
	UAE,
}
