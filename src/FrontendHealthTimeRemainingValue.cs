using HutongGames.PlayMaker;
using System;
using UnityEngine;

public class FrontendHealthTimeRemainingValue : MonoBehaviour
{
	private PlayerHealthRegen phr;

	private UILabel label;

	private void Start()
	{
		this.phr = SingletonBehaviour<PlayerHealthRegen>.Instance;
		this.label = base.GetComponent<UILabel>();
	}

	private void Update()
	{
		// Rewritten every frame; the label shows TimeSpan's default format, e.g. 00:04:30.
		TimeSpan timeToEnoughHealthToPlay = this.phr.GetTimeToEnoughHealthToPlay();
		this.label.text = timeToEnoughHealthToPlay.ToString();
		this.label.MarkAsChanged();
	}
}
