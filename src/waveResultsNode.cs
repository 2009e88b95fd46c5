using System;
using UnityEngine;

// Description: The panel which shows will come up when you complete a wave
// Allowing you to see results from your time hitting flying into balconies etc
// like a specialised node in the hud tree, which we can come up.

public class waveResultsNode : MonoBehaviour {

	public GameObject m_timeElapsedLbl;
	public GameObject m_timeRemainingLbl;
	public GameObject m_maxHitsLbl;
	public GameObject m_maxMultiplierLbl;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Formats as minutes, seconds and milliseconds, each separated by a colon; 65.25 seconds gives
	/// 1:05:250. Hours are dropped.
	/// </summary>
	string getTimeAsString(float _fTime)
	{
		//convert seconds to something more readable.
        TimeSpan t = TimeSpan.FromSeconds( _fTime );
		// With no whole minutes the prefix is 00:, but nonzero minutes are not padded, so 1 minute
		// shows as 1: rather than 01:.
		return (t.Minutes > 0 ? t.Minutes.ToString() + ":" : "00:") +
			(t.Seconds < 10 ? "0" : string.Empty) + t.Seconds.ToString() + ":" +
			(t.Milliseconds < 100 ? (t.Milliseconds < 10 ? "0" : string.Empty) : string.Empty) + t.Milliseconds.ToString();
	}
	
	public void updateData(float _fElapsedTime, float _fRemainingTime, int _iMaxHits, int _iMaxMultiplier)
	{
		UILabel pLabel1 = m_timeElapsedLbl.GetComponent<UILabel>();
		pLabel1.text = getTimeAsString(_fElapsedTime); 
			
		UILabel pLabel2 = m_timeRemainingLbl.GetComponent<UILabel>();
		pLabel2.text = getTimeAsString(_fRemainingTime);
		
		UILabel pLabel3 = m_maxHitsLbl.GetComponent<UILabel>();
		// The localized NHits entry is used as a format string with the hit count as argument 0.
		pLabel3.text = string.Format(Localization.instance.Get("NHits"), _iMaxHits);
		
		UILabel pLabel4 = m_maxMultiplierLbl.GetComponent<UILabel>();
		pLabel4.text = "X" + _iMaxMultiplier.ToString();
	}
}
