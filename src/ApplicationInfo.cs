/*
 * Sets AppVersion to the first non-empty line of the ApplicationInfo text resource, or to 1.0 when
 * the resource is missing or blank.
 */
using UnityEngine;

public class ApplicationInfo : Singleton<ApplicationInfo> {

	public string   AppVersion;
	public ApplicationInfo(){
		TextAsset infoFile = Resources.Load ("ApplicationInfo", typeof(TextAsset)) as TextAsset;
		if (infoFile == null) {
			AppVersion = "1.0";
			return;
		}
		AppVersion = "1.0";
		// Splitting on CR and LF while removing empty entries skips CRLF pairs and leading blank
		// lines.
		string[] lines = infoFile.text.Split( new char[]{'\r','\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		if (lines.Length <= 0) {
		}else{
			AppVersion = lines[0];
		}
		Resources.UnloadAsset(infoFile);
	}
}
