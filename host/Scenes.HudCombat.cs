// The fight's figures on the floor HUD (see Scenes.Levels.cs, which builds the HUD): the player's
// information panel (shield, invincibility), the hit counter and score multiplier, the enemy
// counters, the wave's progress, the weapon button with its ammo and cooldown, what weapon mode
// shows on screen, the enemy intro panel, the barricades' damage numbers and the debug display.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void AddFloorHudCombat(GameObject hud, GameObject panel, PlayMakerFSM fsm)
		{
			Camera hudCamera = hud.transform.Find("Camera_HUD").camera;

			// The player's information: the vest's shield bar, which reads the player when it
			// wakes, and the invincibility button. The graph shows the panel when the HUD comes
			// back after a cinematic (the player is in the floor by then; bosses' health bars join
			// it too), and shows the button while an invincibility can be triggered or runs.
			GameObject information = LevelChild(panel, "Panel_HUD_PlayerInformation");
			information.AddComponent<FightShownOnScreen>();
			information.SetActive(false);
			GameObject shield = LevelChild(information, "FilledSprite_Shield");
			shield.AddComponent<UISprite>();
			HUDShieldNotifier shieldNotifier = shield.AddComponent<HUDShieldNotifier>();
			shieldNotifier.damageTakenClips = new AudioClip[] { HudCombatClip("ShieldBroken"), HudCombatClip("ShieldHit"), HudCombatClip("ShieldHit") };
			shieldNotifier.pfxAnchors = new GameObject[] { LevelChild(shield, "Anchor_0"), LevelChild(shield, "Anchor_1"), LevelChild(shield, "Anchor_2") };
			shieldNotifier.pfxPrefab = Resources.Load<GameObject>("Prefabs/HUD/Combat/ShieldHit");
			GameObject invincibilityButton = LevelChild(information, "Button_Invincibility");
			HUDInvincibilityButtonContainer invincibility = invincibilityButton.AddComponent<HUDInvincibilityButtonContainer>();
			invincibility.invincibilityEffectPrefab = Resources.Load<GameObject>("Prefabs/HUD/Combat/InvincibilityEffect");
			invincibility.attachToSocket = Resources.Load<SocketType>("Combat/Sockets/Chest");
			invincibilityButton.AddComponent<UIButton>();
			fsm.On("OnCinematicModeActivate", () => information.SetActive(false));
			fsm.On("OnCinematicModeDeactivate", () =>
			{
				information.SetActive(true);
				invincibilityButton.SetActive(invincibility.CanTriggerInvincibility || invincibility.IsPlayerInvincible);
			});

			// The hit counter and the score multiplier, each shown only while it counts.
			GameObject hits = LevelChild(panel, "HitCounter");
			HudCombatLabel(hits, "Label_Hits").AddComponent<HUDHitCounterLabel>();
			hits.AddComponent<HUDHitCounterVisibility>();
			GameObject multiplier = LevelChild(panel, "ScoreMultiplier");
			HudCombatLabel(multiplier, "Label_Multiplier").AddComponent<HUDScoreMultiplierLabel>();
			multiplier.AddComponent<HUDScoreMultiplierVisibility>();

			// The enemies: those left, those killed and the floor's total; and the wave's progress.
			// An endless run has neither an enemy total nor a last wave: its HUD hides them.
			GameObject enemies = LevelChild(panel, "EnemyCounters");
			HudCombatLabel(enemies, "Label_EnemiesRemaining").AddComponent<HUDEnemiesRemainingLabel>();
			GameObject killed = LevelChild(enemies, "EnemiesKilled");
			HudCombatLabel(killed, "Label_EnemiesKilled");
			killed.AddComponent<HUDEnemyKilledCounter>();
			GameObject total = LevelChild(enemies, "EnemiesTotal");
			HudCombatLabel(total, "Label_EnemiesTotal");
			total.AddComponent<HUDTotalEnemyCounter>();
			GameObject wave = LevelChild(panel, "WaveProgress");
			wave.AddComponent<FightShownOnScreen>();
			LevelChild(wave, "FilledSprite_Wave").AddComponent<UISprite>();
			HUDNumberFilledSprite waveBar = wave.AddComponent<HUDNumberFilledSprite>();
			waveBar.Number = Resources.Load<HUDNumber>("Data/HUD/WaveIndex");
			waveBar.MaxNumber = Resources.Load<HUDNumber>("Data/HUD/WaveMax");
			GameObject waveIndex = LevelChild(wave, "WaveIndex");
			LevelChild(waveIndex, "Label_WaveIndex").AddComponent<UILabel>();
			waveIndex.AddComponent<HUDNumberLabel>().Number = waveBar.Number;
			if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
			{
				enemies.SetActive(false);
				wave.SetActive(false);
			}

			// The weapon button: shown while a weapon is equipped, it starts weapon mode, and shows
			// the weapon's ammo and the seconds left of its cooldown.
			GameObject weapon = LevelChild(panel, "Button_Weapon");
			weapon.AddComponent<FightShownOnScreen>();
			weapon.AddComponent<UIButton>();
			weapon.AddComponent<UIButtonScale>();
			weapon.AddComponent<UIButtonSound>();
			weapon.AddComponent<StartSmartBomb>().notReadyAudioClip = HudCombatClip("WeaponNotReady");
			weapon.AddComponent<HUDWeaponVisibility>();
			GameObject ammo = LevelChild(weapon, "FilledSprite_Ammo");
			ammo.AddComponent<UISprite>();
			ammo.AddComponent<HUDWeaponAmmoBar>();
			GameObject cooldownLabel = LevelChild(weapon, "Label_Cooldown");
			cooldownLabel.AddComponent<UILabel>();
			HUDWeaponCooldownLeft cooldown = cooldownLabel.AddComponent<HUDWeaponCooldownLeft>();
			cooldown.weaponCountdownSounds = new AudioClip[] { HudCombatClip("Countdown3"), HudCombatClip("Countdown2"), HudCombatClip("Countdown1") };
			cooldown.weaponCooldownEndedSound = HudCombatClip("WeaponReady");

			// Weapon mode: the overlay on the HUD camera, the screen texture, and the panel with
			// the tags left, which the graph shows while the mode runs.
			HUDWeaponModeOverlay overlay = LevelChild(hud, "WeaponModeOverlay").AddComponent<HUDWeaponModeOverlay>();
			overlay.UICamera = hudCamera;
			overlay.overlayShader = Shader.Find("Hidden/BlendModesOverlay");
			GameObject screen = LevelChild(hud, "WeaponModeScreenTexture");
			HUDWeaponModeScreenTexture screenTexture = screen.AddComponent<HUDWeaponModeScreenTexture>();
			screenTexture.meshRender = screen.AddComponent<MeshRenderer>();
			screenTexture.meshRender.enabled = false;
			screenTexture.fsm = fsm;
			GameObject weaponMode = LevelChild(panel, "Panel_WeaponMode");
			weaponMode.AddComponent<HUDWeaponTagAvailable>().TagLabel = HudCombatLabel(weaponMode, "Label_TagsLeft").GetComponent<UILabel>();
			weaponMode.SetActive(false);
			fsm.On("OnWeaponModeStarted", () => weaponMode.SetActive(true));
			fsm.On("OnWeaponModeExpired", () => weaponMode.SetActive(false));

			// The enemy intro: a new enemy type fills the panel, which pauses the game as it
			// opens; its continue button resumes and closes it.
			GameObject enemyIntroRoot = LevelChild(hud, "EnemyIntro");
			HUDEnemyIntro enemyIntro = enemyIntroRoot.AddComponent<HUDEnemyIntro>();
			GameObject introPanel = LevelChild(enemyIntroRoot, "Panel_EnemyIntro");
			introPanel.AddComponent<LevelShownOnScreen>();
			enemyIntro.EnemyIntroPanel = introPanel;
			enemyIntro.TextLabel = HudCombatLabel(introPanel, "Label_EnemyName").GetComponent<UILabel>();
			enemyIntro.DescriptionLabel = HudCombatLabel(introPanel, "Label_EnemyDescription").GetComponent<UILabel>();
			enemyIntro.portraitSprite = LevelChild(introPanel, "Texture_Portrait").AddComponent<UITexture>();
			enemyIntro.outlineSprite = LevelChild(introPanel, "Texture_Outline").AddComponent<UITexture>();
			enemyIntro.EnemyIntroStartButton = LevelChild(introPanel, "Button_EnemyIntroStart");
			enemyIntro.EnemyIntroStartButton.AddComponent<HUDEnemyIntroPause>().pause = true;
			GameObject introContinue = LevelChild(introPanel, "Button_EnemyIntroContinue");
			introContinue.AddComponent<UIButton>();
			introContinue.AddComponent<HUDEnemyIntroPause>().pause = false;
			HudEnabler(introContinue, introPanel, FrontendArbitaryEnabler.Action.Disable, 0f);
			introPanel.SetActive(false);

			// The numbers that pop up over a barricade as it is struck.
			GameObject barricadeNumbers = LevelChild(hud, "BarricadeDamageNumbers");
			barricadeNumbers.AddComponent<HUDDamageNumbersController>().UICamera = hudCamera;
			HUDBarricadeDamageNumbers barricade = barricadeNumbers.AddComponent<HUDBarricadeDamageNumbers>();
			barricade.WorldSpaceOffset = new Vector3(0f, 2f, 0f);
			barricade.HUDElementPrefab = Resources.Load<GameObject>("Prefabs/HUD/Combat/BarricadeDamageNumber");

			// The developers' frame-rate display.
			LevelChild(hud, "DebugDisplay").AddComponent<HUDDebugDisplay>();
		}

		// A HUD label that the log shows as the player reads it.
		static GameObject HudCombatLabel(GameObject parent, string name)
		{
			GameObject label = LevelChild(parent, name);
			label.AddComponent<UILabel>();
			label.AddComponent<LevelShownOnScreen>();
			return label;
		}

		// A short interface sound.
		static AudioClip HudCombatClip(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = 0.5f;
			return clip;
		}
	}
}
