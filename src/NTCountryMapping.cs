/// <summary>
/// Pairs an upper-case ISO country code with the country it stands for.
/// </summary>
public class NTCountryMapping
{
	public string code;
	public NTCountry country;

	public NTCountryMapping(string code, NTCountry country)
	{
		this.code = code;
		this.country = country;
	}
}
