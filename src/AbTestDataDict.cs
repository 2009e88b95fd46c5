/*
 * Maps resource ids to AbTestData and parses attribute values only when they are asked for. Every
 * typed getter goes through GetAsString and returns null when the resource or the attribute is
 * missing, or when the text does not parse.
 */
using System.Collections.Generic;
using System.Globalization;

public class AbTestDataDict : Dictionary<string, AbTestData>
{
    public AbTestDataDict() { }

    public AbTestDataDict(Dictionary<string, Dictionary<string, string>> values)
    {
        foreach (var item in values)
        {
            // Guards Add, which would throw on a repeated key; the first entry seen is kept.
            if (ContainsKey(item.Key)) continue;
            var abTestData = new AbTestData(item);
            this.Add(abTestData.Uid, abTestData);
        }
    }

    public double? GetAsDouble(string resourceUid, string attributeName)
    {
        double result;

        // A null string from GetAsString makes TryParse fail, so a missing value and bad text both
        // end as null. The invariant culture reads "0.5" the same way on every locale.
        if (!double.TryParse(GetAsString(resourceUid, attributeName), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return null;

        return result;
    }

	public float? GetAsFloat(string resourceUid, string attributeName)
	{
		float result;
		
		if (!float.TryParse(GetAsString(resourceUid, attributeName), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			return null;
		
		return result;
	}

    public int? GetAsInt(string resourceUid, string attributeName)
    {
        int result;

        // Parsed with the current culture's rules, so "12" parses while "1.5" and "" return null.
        if (!int.TryParse(GetAsString(resourceUid, attributeName), out result))
            return null;

        return result;
    }

    public bool? GetAsBool(string resourceUid, string attributeName)
    {
        bool result;

        // bool.TryParse accepts "true" or "false" in any letter case; "1" or "yes" return null.
        if (!bool.TryParse(GetAsString(resourceUid, attributeName), out result))
            return null;

        return result;
    }

    public string GetAsString(string resourceUid, string attributeName)
    {
        AbTestData resource;
        if (!TryGetValue(resourceUid, out resource)) return null;

        string value;
        if (!resource.Data.TryGetValue(attributeName, out value)) return null;

        return value;
    }
}
