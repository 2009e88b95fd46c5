using UnityEngine;

/// <summary>
/// Fills with the current score against the great-score cutoff of the floor that ObjectiveManager
/// gives it, capped at full.
/// </summary>
public class HUDObjectiveScoreBar : MonoBehaviour
{
	public UISprite progressBar;
	public UILabel progressLabel;

	private float scoreThreshold;

	void Start()
	{
		SingletonBehaviour<ScoreManager>.Instance.ScoreAdded += OnScoreAdded;
		SingletonBehaviour<ObjectiveManager>.Instance.RegisterScoreBar(this);
	}

	/// <summary>
	/// Takes the zero-based level indices of ObjectiveManager; the floor data lookup is one-based.
	/// </summary>
	public void SetFloorInfo(int district, int tower, int floor)
	{
		scoreThreshold = 0.0f;
		CustomisationMapData customisationData = CustomisationMapData.GetPersistentInstance();
		if (customisationData != null)
		{
			CustomisationMapData.MapFloor data = customisationData.GetFloorData(district + 1, tower + 1, floor + 1);
			if (data != null)
			{
				scoreThreshold = data.floorData.greatScoreCutoff;
			}
		}

		progressLabel.text = string.Format("{0:n0}", scoreThreshold);
		progressLabel.MarkAsChanged();
		SetFill(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
	}

	private void OnScoreAdded(float newScore)
	{
		SetFill(newScore);
	}

	private void SetFill(float score)
	{
		float fillPercent = 0.0f;
		if (scoreThreshold > 0.0f)
		{
			fillPercent = Mathf.Clamp01(score / scoreThreshold);
		}
		progressBar.fillAmount = fillPercent;
		progressBar.MarkAsChanged();
	}

	void OnDestroy()
	{
		if (SingletonBehaviour<ScoreManager>.Instance != null)
		{
			SingletonBehaviour<ScoreManager>.Instance.ScoreAdded -= OnScoreAdded;
		}
	}
}
