/*
 * Chooses a graphics quality level at startup. A device-model match comes first; if none matches,
 * the memory thresholds decide. It then applies that level, sets the global shader LOD from the
 * first qualifying ShaderQualities entry, and sets the frame rate target to 60 or 30.
 */
using UnityEngine;

[System.Serializable]
public class DeviceQuality_Android
{
	public string DeviceAlias;
	public string DeviceModel;
	
	[ShowAsQualityLevel]
	public int Quality;
	
}

[System.Serializable]
public class QualityThreshold_Android
{
	public int DeviceMemoryMinimum;
	
	[ShowAsQualityLevel] 
	public int Quality;
}

[System.Serializable]
public class ShaderLodQuality
{
	public int MaximumLOD;
	
	[ShowAsQualityLevel]
	public int Quality;

}

public class QualityChooser : MonoBehaviour 
{
	public ShaderLodQuality[] ShaderQualities;
	public DeviceQuality_Android[] Android_Quality;
	public QualityThreshold_Android[] AndroidQuality_Thresholds;
	
	void Start ()
	{
		int qualityLevel = -1;
		
		// Android Specific
		string deviceModel = SystemInfo.deviceModel;
		if (deviceModel  != null) 
		{
			foreach (DeviceQuality_Android element in Android_Quality)
			{
				// The loop never breaks, so the last matching entry wins.
				if (element != null && deviceModel == element.DeviceModel)
					qualityLevel = element.Quality;
			}
		}
		
		int systemMemory = SystemInfo.systemMemorySize;
		if (qualityLevel == -1 && systemMemory != -1) 
		{
			foreach (QualityThreshold_Android element in AndroidQuality_Thresholds)
			{
				// The -1 check keeps the first threshold met, so list order matters: with 2048
				// then 1024, a 3000 MB device gets the 2048 entry.
				if (element != null && qualityLevel == -1 && systemMemory >= element.DeviceMemoryMinimum)
					qualityLevel = element.Quality;
			}
		}
			
		// A level still at -1 means nothing matched, so the current quality level is left as it
		// is.
		if (qualityLevel >= 0)
		{
			QualitySettings.SetQualityLevel(qualityLevel, true);
		}
		
		if (ShaderQualities != null)
		{
			foreach (ShaderLodQuality shaderQuality in ShaderQualities)
			{
				if (shaderQuality.Quality.LowerQualityLevel())
				{
					Shader.globalMaximumLOD = shaderQuality.MaximumLOD;
					break;
				}
			}
		}
		
		// This reads the level after any change above, so level 0 gives 30 fps.
		if (QualitySettings.GetQualityLevel() > 0)
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 30;
		}
	}
	
}
