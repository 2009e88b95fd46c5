/*
 * Keeps the player's health, persists it to PlayerPrefs under the object's type name and raises
 * HealthChanged when it changes. Load uses the versioned pipe format when the stored string starts
 * with Ver|1, and otherwise reads the older separate float keys; Save writes the versioned format.
 * Save does nothing while MaxHealth is not positive, as it is before Reset or Load runs.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class PlayerSaveData
{
	public float StartingHealth = 100.0f;

	public System.Action HealthChanged;

	// The player's max health
	[NonSerialized]
	public float MaxHealth = -1.0f;

	// The player's current health
	private float m_currentHealth = -1.0f;
	public float CurrentHealth
	{
		get { return m_currentHealth; }
		set
		{
			float old_health = m_currentHealth;
			m_currentHealth = value;
			// Fires only on an actual change, so setting the same value twice notifies once.
			if( old_health != m_currentHealth && HealthChanged != null )
			{
				HealthChanged();
			}
		}
	}

	public float HealthFactor
	{
		get{ return CurrentHealth / MaxHealth; }
	}

	public void 	AddHealth(float amount)
	{
		// Clamps to 0..MaxHealth and persists immediately; for example 90 + 20 with a max of 100
		// stores 100.
		CurrentHealth = Mathf.Clamp(CurrentHealth + amount, 0.0f, MaxHealth);
		Save();
	}
	
	public void Reset()
	{
		CurrentHealth = StartingHealth;
		MaxHealth = StartingHealth;

		if( MaxHealth <= 0.0f )
		{
		}

		Save();
	}

	public void Load()
	{
		string data = PlayerPrefs.GetString(GetType().ToString());
		if(!string.IsNullOrEmpty(data))
		{
			string[] strings = data.Split(splitter);
			if(strings[0] == "Ver" && strings.Length > 1 && int.Parse(strings[1]) == 1)
			{
				LoadVer1(strings);
				return;
			}
		}
		LoadVer0();
	}

	static char splitter = '|';
	public void Save()
	{
		if( MaxHealth <= 0.0f )
		{
			return;
		}

		int version = 1;
		string data = "Ver" + splitter + version;
		data += splitter + "MaxHealth" + splitter + MaxHealth.ToString(CultureInfo.InvariantCulture);
		data += splitter + "CurrentHealth" + splitter + CurrentHealth.ToString(CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(GetType().ToString(), data);
	}

	void LoadVer1(string[] data)
	{
		// Walks key/value pairs from index 0: for "Ver|1|MaxHealth|100|CurrentHealth|80" it skips
		// Ver, reads 100 and 80, and stops at the first unknown key.
		for(int i = 0; data.Length > 1 && i < data.Length; i += 2)
		{
			switch(data[i])
			{
			case "MaxHealth":
				MaxHealth = float.Parse(data[i+1], CultureInfo.InvariantCulture);
				if( MaxHealth <= 0.0f )
				{
				}
				break;
			case "CurrentHealth":
				m_currentHealth = float.Parse(data[i+1], CultureInfo.InvariantCulture);
				break;
			case "Ver":
				break;
			default:
				i = data.Length;
				break;
			}
		}
		
		// notify
		if( HealthChanged != null )
		{
			HealthChanged();
		}
	}

	void LoadVer0()
	{
		MaxHealth = PlayerPrefs.GetFloat("player.health.max", StartingHealth );
		if( MaxHealth <= 0.0f )
		{
		}
		
		CurrentHealth = PlayerPrefs.GetFloat("player.health.current", StartingHealth );	
	}
};
