/*
 * Runs the smart bomb tutorial overlay. On Awake it marks the enemy nearest the player in x with
 * an effect and a text prefab, plays the tutorial audio, flags the weapon-mode tutorial active and
 * counts swipes and taps from TutorialManager. Init must then be called to hook
 * WeaponSelectionMode's static events. Tagging the marked enemy as a potential kill removes its
 * markers, expiry destroys the markers and this object, and the expire report is sent as
 * analytics. OnDestroy undoes every subscription.
 */
using UnityEngine;
using System;
using System.Linq;
using WeaponData = WeaponSelectionMode.WeaponModeExpireState;


public class SmartBombTutorial : MonoBehaviour 
{
	private WeaponSelectionMode weaponMode;
	private GameObject player;
	private GameObject[] allEnemies;
	/// <summary>
	/// Parallel to allEnemies, so index i holds the markers for enemy i; only the closest enemy's
	/// slots get filled.
	/// </summary>
	private GameObject[] fxObjects;
	private GameObject[] fxTexts;
	public GameObject effectsPrefab;
	public GameObject textPrefab;
	public AudioClip TutorialAudio;

	private int NumSwipes;
	private int NumTaps;
	private GameObject closestEnemy;

	void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		fxObjects = new GameObject[allEnemies.Length];
		fxTexts = new GameObject[allEnemies.Length];
		// Found before the loop, which then skips every enemy but this one.
		closestEnemy = FindClosestEnemy();
		
		for(int i = 0; i < allEnemies.Length; i++)
		{
			GameObject enemy = allEnemies[i];
			if(enemy != closestEnemy)
			{
				continue;
			}
			if(enemy.IsProjectile())
			{
				continue;
			}
			EnemyController ec = enemy.GetComponent<EnemyController>();
			if(ec != null && ec.GetHealth() < 0)
			{
				continue;
			}
			// Markers sit at the enemy's x, at fixed heights 1 and 0.5, and 0.3 lower in z.
			fxObjects[i] = (GameObject)Instantiate(effectsPrefab, new Vector3(enemy.transform.position.x, 1, enemy.transform.position.z - 0.3f), effectsPrefab.transform.rotation);
			fxTexts[i] = (GameObject)Instantiate(textPrefab, new Vector3(enemy.transform.position.x, .5f, enemy.transform.position.z - 0.3f), textPrefab.transform.rotation);
			ParticleSystem ps = fxObjects[i].GetComponent<ParticleSystem>();
			if(ps != null)
			{
				ps.playbackSpeed *= 10;
			}
		}
		NGUITools.PlaySound(TutorialAudio);
		SingletonBehaviour<TutorialManager>.Instance.weaponModeTutorialActive = true;
		SingletonBehaviour<TutorialManager>.Instance.OnWeaponTutorialSwipe += TutorialSwipe;
		SingletonBehaviour<TutorialManager>.Instance.OnWeaponTutorialTap += TutorialTap;
		NumSwipes = 0;
		NumTaps = 0;
	}

	public void Init()
	{
		this.weaponMode = player.GetComponent<WeaponSelectionMode>();
		if(weaponMode == null)
		{
			Destroy(this);
		}

		WeaponSelectionMode.Expired += Cleanup;
		WeaponSelectionMode.EnemyTagged += MarkEnemy;
		WeaponSelectionMode.OnWeaponModeExpire += SendAnalyticsEvent;
	}

	void MarkEnemy(WeaponSelectionMode.TaggedEnemy markedEnemy)
	{
		EnemyController enemy = markedEnemy.Enemy;
		for(int i = 0; i < allEnemies.Length; i++)
		{
			GameObject go = allEnemies[i];
			if(go != closestEnemy)
			{
				continue;
			}
			if(go.IsProjectile())
			{
				continue;
			}
			
			EnemyController ec = go.GetComponent<EnemyController>();
			if(ec != null && ec.GetHealth() < 0)
			{
				continue;
			}
			// Markers are removed only when the tagged enemy is the marked one and the tag is a
			// potential kill; any other tag leaves them in place.
			if(ec != null && ec == enemy && markedEnemy.PotentialKill)
			{
				Destroy(fxObjects[i]);
				Destroy(fxTexts[i]);
				break;
			}
				
		}
	}

	/// <summary>
	/// Picks the non-projectile enemy with the smallest local x gap to the player; null when there
	/// is none, which leaves every marker slot empty.
	/// </summary>
	GameObject FindClosestEnemy()
	{
		float minDelta = float.MaxValue;
		GameObject closestEnemy = null;
		foreach(GameObject enemy in allEnemies)
		{
			if(enemy.IsProjectile())
			{
				continue;
			}
			
			float delta = Mathf.Abs(enemy.transform.localPosition.x - player.transform.localPosition.x);
			if(delta < minDelta)
			{
				closestEnemy = enemy;
				minDelta = delta;
			}
		}

		return closestEnemy;
	}

	/// <summary>
	/// Bound to WeaponSelectionMode.Expired; destroying the game object triggers OnDestroy, which
	/// removes the subscriptions.
	/// </summary>
	void Cleanup()
	{
		foreach(GameObject fxObj in fxObjects)
		{
			if(fxObj != null)
			Destroy(fxObj);
		}
		foreach(GameObject fxText in fxTexts)
		{
			if(fxText != null)
			Destroy(fxText);
		}
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		WeaponSelectionMode.Expired -= Cleanup;
		WeaponSelectionMode.EnemyTagged -= MarkEnemy;
		WeaponSelectionMode.OnWeaponModeExpire -= SendAnalyticsEvent;
		SingletonBehaviour<TutorialManager>.Instance.weaponModeTutorialActive = false;
		SingletonBehaviour<TutorialManager>.Instance.OnWeaponTutorialSwipe -= TutorialSwipe;
		SingletonBehaviour<TutorialManager>.Instance.OnWeaponTutorialTap -= TutorialTap;
	}

	public void TutorialSwipe(int direction)
	{
		NumSwipes++;
	}

	public void TutorialTap(int direction)
	{
		NumTaps++;
	}

	/// <summary>
	/// Incorrect taps add the taps the tutorial counted to invalidTags from the weapon mode, and
	/// the district, tower and floor indices are raised by one before sending. The tutorial
	/// completion check runs only while StartTutorialActive is set.
	/// </summary>
	public void SendAnalyticsEvent(int targetCount, int shotCount, int killCount, int invalidTags, float timeTaken, WeaponData expireState)
	{
		AnalyticsSubmitter.Instance.Submit(new TutorialSmartBombActionAnalyticsEvent(
			new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
			new AnalyticsAttributes.TimeTaken(TimeSpan.FromSeconds(timeTaken)),
			new AnalyticsAttributes.FloorId(SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.DistrictIndex + 1,
				SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.TowerIndex + 1,
				SingletonBehaviour<LevelManager>.Instance.justPlayedLevel.FloorIndex + 1,
				SingletonBehaviour<LevelManager>.Instance.LastCompletedLevel.IsEndless),
			new AnalyticsAttributes.NumIncorrectTaps(NumTaps + invalidTags, TutorialStage.TutorialTapFacing.Any),
			new AnalyticsAttributes.NumIncorrectSwipes(NumSwipes, TutorialStage.TutorialSwipeType.AnyLeft),
			new AnalyticsAttributes.NumTargetedEnemies(targetCount),
			new AnalyticsAttributes.NumTagsUsed(shotCount),
			new AnalyticsAttributes.NumEnemiesKilled(killCount),
			new AnalyticsAttributes.SmartBombExpireState(expireState)));
		if(AnalyticsSubmitter.StartTutorialActive)
		{
			AnalyticsSubmitter.Instance.CheckTutorialComplete();
		}
	}
}
