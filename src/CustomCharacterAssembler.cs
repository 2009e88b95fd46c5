/*
 * Asks the scene's CustomCharacterManager to build the character named in characterName onto this
 * GameObject when enabled, or on demand.
 */
using UnityEngine;

public class CustomCharacterAssembler : MonoBehaviour
{
    public string characterName;

	private CustomCharacterManager characterManager;

	private void Awake()
	{
		characterManager = FindObjectOfType(typeof(CustomCharacterManager)) as CustomCharacterManager;
	}

	private void OnEnable()
	{
		if (characterManager == null)
		{
			return;
		}

		// Before the manager is ready nothing happens; ExternalAssembleCharacter can be called
		// later.
		if (!characterManager.IsReady())
		{
			return;
		}

		AssembleCharacter();
	}

	private void AssembleCharacter()
	{
		if (characterManager != null)
		{
			characterManager.ApplyChangesTo(gameObject, characterName);
		}
	}

	public void ExternalAssembleCharacter()
	{
		AssembleCharacter();
	}
}
