/*
 * Reads the device locale once through the Java Locale class, caches the culture, region, ISO
 * country code and mapped country, and formats currency with that culture. Each current-locale
 * accessor calls DetermineLocale first, which returns at once after the first run, so the first
 * access does the work. A locale with no matching culture, or a country missing from CountryTable,
 * falls back to a culture with an en-US number format and USD as symbol, and the chosen culture is
 * also applied to the calling thread.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Globalization;
using System.Threading;

public static class LocaleManager
{
	/// <summary>
	/// Country used for currency when the device country maps to Unknown.
	/// </summary>
	public const NTCountry FallbackCountry = NTCountry.USA;

	/// <summary>
	/// Built lazily on first read and reused afterwards.
	/// </summary>
	static CultureInfo fallbackCulture;
	public static CultureInfo FallbackCulture
	{
		get{
			if(fallbackCulture == null)
			{
				fallbackCulture = new CultureInfo(string.Empty);
				NumberFormatInfo nfi = new CultureInfo("en-US").NumberFormat;
				// Patterns 3 and 8 put the symbol after the number, so 1.5 formats as "1.50 USD"
				// and -1.5 as "-1.50 USD".
				nfi.CurrencySymbol = "USD";
				nfi.CurrencyPositivePattern = 3;
				nfi.CurrencyNegativePattern = 8;
				fallbackCulture.NumberFormat = nfi;
			}
			return fallbackCulture;
		}
	}
	
	/// <summary>
	/// Final region fallback when the device country code is not a recognised region.
	/// </summary>
	private static RegionInfo fallbackRegion = new RegionInfo("US");
	public static RegionInfo FallbackRegion
	{
		get{
			return fallbackRegion;
		}
	}

	/// <summary>
	/// Like the other cached fields below, filled only by DetermineLocale; the getters call it
	/// first so they never read an unset value.
	/// </summary>
	static RegionInfo currentRegion;
	public static RegionInfo CurrentRegion
	{
		get{
			DetermineLocale(); 
			return currentRegion;
		}
	}

	static CultureInfo currentCulture;
	public static CultureInfo CurrentCulture
	{
		get{
			DetermineLocale(); 
			return currentCulture;
		}
	}

	static string currentCountryISO;
	public static string CurrentCountryISO
	{
		get{
			DetermineLocale();
			return currentCountryISO;
		}
	}
	
	static NTCountry currentCountry;
	
	public static NTCountry CurrentCountry
	{
		get{
			DetermineLocale(); 
			return currentCountry;
		}
	}

	// if we don't have a currency format for the locale on the deivce, use FallBackCountry for currency formatting
	public static NTCountry CountryToUseForCurrency
	{
		get{
			DetermineLocale(); 
			return 	currentCountry==NTCountry.Unknown ? FallbackCountry : currentCountry;
		}
	}


	public static string MakeCurrencyString( decimal amount )
	{
		DetermineLocale();
		// Uses the cached culture; under the fallback culture 12.5 gives "12.50 USD".
		return amount.ToString("C", currentCulture);
	}

	public static string MakeCurrencyString( CultureInfo  culture, decimal amount )
	{
		// Formats with the supplied culture and does not trigger locale detection.
		return amount.ToString("C", culture);
	}
	
	
	public static void DetermineLocale()
	{
		
		// The cached culture marks completion, so the locale is read from the device only once.
		if(currentCulture != null)
			return;
		
		string languageCode;
		// Country is upper-cased and language lower-cased, so English in the United States becomes
		// "en-US".
		using(var jcLocale = new AndroidJavaClass("java.util.Locale"))
		{
			var jobLocale = jcLocale.CallStatic<AndroidJavaObject>("getDefault");		
			currentCountryISO 		= jobLocale.Call<string>("getCountry").ToUpper();
			languageCode  		= jobLocale.Call<string>("getLanguage").ToLower();
		}
		string localeName = languageCode+"-"+currentCountryISO;
	
		if(currentCountryISO == "CY")
		{
			//   C# does not know cyprus so we are forcing cyprus to greek
			currentCulture = new CultureInfo("el-GR");
			currentCountry =  NTCountry.Cyprus;
		}
		else
		{
			try{
				currentCulture = new CultureInfo(localeName);
			}catch(ArgumentException)
			{
				// If the language-country pair is not a known culture, takes the first specific
				// culture whose name ends with the country code, or null if there is none.
				currentCulture = CultureInfo.GetCultures(CultureTypes.SpecificCultures).FirstOrDefault(c => c.Name.EndsWith(currentCountryISO));
			}
			
			if(currentCulture != null)
			{
				int foundOne = -1;
				for(int i=0; i<CountryTable.Length; i++)
				{
					if(CountryTable[i].code == currentCountryISO)
					{
						foundOne = i;
						break;
					}
				}
				
				// A culture was found but the country is not in CountryTable, so the fallback
				// culture replaces it and the country becomes Unknown.
				if(foundOne != -1)
				{
					currentCountry = CountryTable[foundOne].country;
				}
				else
				{
					currentCulture = FallbackCulture;
					currentCountry =  NTCountry.Unknown;
				}
			}
			else
			{
				currentCulture = FallbackCulture;
				currentCountry =  NTCountry.Unknown;
			}
		
		}
		
		// Failures in setting the thread cultures are ignored so detection still completes.
		try
		{
			Thread.CurrentThread.CurrentCulture = currentCulture;
			Thread.CurrentThread.CurrentUICulture = currentCulture;
		}catch(Exception){
		}
	
		// The region is built from the country code alone, independent of which culture was
		// chosen.
		try{
			currentRegion = new RegionInfo(currentCountryISO);
		}catch(ArgumentException)
		{
			currentRegion = FallbackRegion;
		}
		
		
	}	
	
	
	/// <summary>
	/// Maps upper-case ISO country codes to NTCountry; only countries listed here keep their device
	/// culture.
	/// </summary>
	static NTCountryMapping[] CountryTable = new NTCountryMapping[]{
		new NTCountryMapping("GB",NTCountry.UK),
		new NTCountryMapping("US",NTCountry.USA),
		new NTCountryMapping("AU",NTCountry.Australia),
		new NTCountryMapping("CA",NTCountry.Canada),
		new NTCountryMapping("AT",NTCountry.Austria),
		new NTCountryMapping("BE",NTCountry.Belgium),
		new NTCountryMapping("CY",NTCountry.Cyprus),
		new NTCountryMapping("EE",NTCountry.Estonia),
		new NTCountryMapping("FI",NTCountry.Finland),
		new NTCountryMapping("FR",NTCountry.France),
		new NTCountryMapping("DE",NTCountry.Germany),
		new NTCountryMapping("GR",NTCountry.Greece),
		new NTCountryMapping("IE",NTCountry.Ireland),
		new NTCountryMapping("IT",NTCountry.Italy),
		new NTCountryMapping("LU",NTCountry.Luxembourg),
		new NTCountryMapping("MT",NTCountry.Malta),
		new NTCountryMapping("NL",NTCountry.Netherlands),
		new NTCountryMapping("PT",NTCountry.Portugal),
		new NTCountryMapping("SK",NTCountry.Slovakia),
		new NTCountryMapping("SI",NTCountry.Slovenia),
		new NTCountryMapping("ES",NTCountry.Spain),
		new NTCountryMapping("CH",NTCountry.Switzerland),
		new NTCountryMapping("SE",NTCountry.Sweden),
		new NTCountryMapping("NO",NTCountry.Norway),
		new NTCountryMapping("DK",NTCountry.Denmark),
		new NTCountryMapping("TR",NTCountry.Turkey),
		new NTCountryMapping("RU",NTCountry.Russia),
		new NTCountryMapping("BR",NTCountry.Brazil),
		new NTCountryMapping("IN",NTCountry.India),
		new NTCountryMapping("CN",NTCountry.China),
		new NTCountryMapping("TW",NTCountry.Taiwan),
		new NTCountryMapping("SG",NTCountry.Singapore),
		new NTCountryMapping("HK",NTCountry.HongKong),
		new NTCountryMapping("KR",NTCountry.Korea),
		new NTCountryMapping("JP",NTCountry.Japan),
		new NTCountryMapping("MX",NTCountry.Mexico),
		new NTCountryMapping("NZ",NTCountry.NewZealand),
		new NTCountryMapping("ID",NTCountry.Indonesia),
		new NTCountryMapping("IL",NTCountry.Israel),
		new NTCountryMapping("ZA",NTCountry.SouthAfrica),
		new NTCountryMapping("SA",NTCountry.SaudiArabia),
		new NTCountryMapping("AE",NTCountry.UAE),
	};

	static NTCountry[] EurozoneCountries = new NTCountry[]{
		NTCountry.Austria,
		NTCountry.Belgium,
		NTCountry.Cyprus,
		NTCountry.Estonia,
		NTCountry.Finland,
		NTCountry.France,
		NTCountry.Germany,
		NTCountry.Greece, 
		NTCountry.Ireland,
		NTCountry.Italy,
		NTCountry.Luxembourg,
		NTCountry.Malta,
		NTCountry.Netherlands,
		NTCountry.Portugal,
		NTCountry.Slovakia,
		NTCountry.Slovenia,
		NTCountry.Spain,		
	};	
	/// <summary>
	/// Linear search; Unknown and any country outside the list return false.
	/// </summary>
	public static bool IsEurozoneCountry( NTCountry country )
	{
		return Array.IndexOf( EurozoneCountries, country ) != -1;
	}
}
