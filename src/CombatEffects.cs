using UnityEngine;

/// <summary>
/// Plays effect prefabs at a character's sockets or named children, and its audio cues through
/// audio sources on the character, so stopping the character's sources silences them.
/// </summary>
public class CombatEffects : MonoBehaviour
{
	private AudioSource m_OneShotSource;

	/// <summary>
	/// Places the effect at the socket, unparented. Without the socket it is placed at the
	/// character.
	/// </summary>
	public GameObject PlayEffect(GameObject prefab, SocketType socket, bool inheritSocketRotation)
	{
		GameObject effect = Instantiate(prefab) as GameObject;
		CharacterSockets sockets = GetComponent<CharacterSockets>();
		Transform socketTransform = sockets != null ? sockets.GetSocketTransform(socket) : null;
		if (socketTransform == null)
		{
			effect.transform.position = transform.position;
			return effect;
		}

		if (inheritSocketRotation)
		{
			effect.transform.rotation = socketTransform.rotation;
		}
		sockets.MoveToSocket(socket, effect);
		return effect;
	}

	public GameObject PlayEffect(GameObject prefab, string childName)
	{
		Transform child = FindChild(childName);
		return Instantiate(prefab, child.position, child.rotation) as GameObject;
	}

	public GameObject PlayAndAttachEffect(GameObject prefab, SocketType socket)
	{
		GameObject effect = Instantiate(prefab) as GameObject;
		CharacterSockets sockets = GetComponent<CharacterSockets>();
		if (sockets != null && sockets.GetSocketTransform(socket) != null)
		{
			sockets.AttachToSocket(socket, effect);
		}
		else
		{
			AttachTo(effect, transform);
		}
		return effect;
	}

	public GameObject PlayAndAttachEffect(GameObject prefab, string childName)
	{
		GameObject effect = Instantiate(prefab) as GameObject;
		AttachTo(effect, FindChild(childName));
		return effect;
	}

	/// <summary>
	/// Attaches the prefab the device's quality level picks; nothing when none qualifies.
	/// </summary>
	public GameObject PlayAndAttachEffect(CombatEffectData effectData)
	{
		GameObject prefab = effectData.GetEffectPrefab();
		if (prefab == null)
		{
			return null;
		}
		return PlayAndAttachEffect(prefab, effectData.Socket);
	}

	public void PlayAudioCue(AudioCue cue)
	{
		AudioClip clip = ChooseClip(cue);
		if (clip == null)
		{
			return;
		}
		if (m_OneShotSource == null)
		{
			m_OneShotSource = CreateSource(gameObject);
		}
		m_OneShotSource.volume = cue.Volume;
		m_OneShotSource.PlayOneShot(clip);
	}

	public void PlayLoopingAudioCue(AudioCue cue)
	{
		AudioClip clip = ChooseClip(cue);
		if (clip == null)
		{
			return;
		}
		AudioSource source = PlayLoopingAudioClip(clip);
		source.volume = cue.Volume;
	}

	/// <summary>
	/// Plays the cue from a separate object at the character's position, so it goes on if the
	/// character is destroyed or its sources are stopped.
	/// </summary>
	public void PlayUnparentedAudioCue(AudioCue cue)
	{
		AudioClip clip = ChooseClip(cue);
		if (clip == null)
		{
			return;
		}
		GameObject holder = new GameObject(name + "_Audio");
		holder.transform.position = transform.position;
		AudioSource source = CreateSource(holder);
		source.volume = cue.Volume;
		source.PlayOneShot(clip);
		Destroy(holder, clip.length);
	}

	public AudioSource PlayLoopingAudioClip(AudioClip clip)
	{
		AudioSource source = CreateSource(gameObject);
		source.clip = clip;
		source.loop = true;
		if (IsSoundOn())
		{
			source.Play();
		}
		return source;
	}

	public void StopLoopingAudioClip(AudioSource source)
	{
		if (source == null)
		{
			return;
		}
		source.Stop();
		Destroy(source);
	}

	private AudioClip ChooseClip(AudioCue cue)
	{
		if (cue == null || !IsSoundOn())
		{
			return null;
		}
		return cue.ChooseRandomClip();
	}

	private bool IsSoundOn()
	{
		return SingletonBehaviour<AudioManager>.Instance == null || SingletonBehaviour<AudioManager>.Instance.SFX;
	}

	private static AudioSource CreateSource(GameObject holder)
	{
		AudioSource source = holder.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}

	private Transform FindChild(string childName)
	{
		Transform child = string.IsNullOrEmpty(childName) ? null : transform.FindRecursively(childName);
		return child != null ? child : transform;
	}

	private static void AttachTo(GameObject effect, Transform parent)
	{
		effect.transform.parent = parent;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;
	}
}
