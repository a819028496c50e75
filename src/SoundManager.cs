/*
 * Plays all game audio from AudioSource arrays filled in the Inspector, each method using fixed
 * slots, so the arrays' order must match the indexes below. Awake copies the sound, music and
 * vibration flags from GameSetting; every effect method plays nothing while soundOn is false.
 * Start picks background music from the loaded scene index. ChangeSetting flips one flag in
 * GameSetting, copies it back, reports it to analytics, re-toggles the scene's music when music
 * changed, then raises onChangeSetting. Gameplay tracks rotate through an index kept in
 * GameSetting.
 */
using UnityEngine;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Source of the three flags; the bools below are cached copies refreshed in Awake and
	/// ChangeSetting.
	/// </summary>
	public GameSetting gameSetting;

	[HideInInspector]
	public bool soundOn, musicOn, vibrateOn;

	[Header("Nhạc nền")]
	public UnityEngine.AudioSource[] asGameplaySounds;
	public UnityEngine.AudioSource asHomeSound;
	public UnityEngine.AudioSource asSelectMapSound;

	[Header("Âm thanh hiệu ứng")]
	public UnityEngine.AudioSource[] asPlayerSounds;
	public UnityEngine.AudioSource[] asEnemySounds;
	public UnityEngine.AudioSource[] asGameplayEffect;
	public UnityEngine.AudioSource[] asMenuEffect;

	[Header("Music")]
	public UnityEvent turnOffMusic = new UnityEvent();
	public UnityEvent turnOnMusic = new UnityEvent();

	[Header("Sound Effect")]
	public AudioClip buttonSound;
	public UnityEngine.Events.UnityEvent onChangeSetting;

	void Awake () {
		soundOn = gameSetting.SoundOn;
		musicOn = gameSetting.MusicOn;
		vibrateOn = gameSetting.vibrateOn;
	}

	// Use this for initialization
	void Start () {
		// Scene 0 plays home music, 2 gameplay music, 1 and 3 to 8 select-map music; any other
		// index plays nothing.
		switch (Application.loadedLevel) {
		case 0:
			ToggleHomeMusic();
			break;
		case 1:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:	
			ToggleSelectMapMusic();
			break;
		case 2:
			ToggleGameplayMusic();
			break;
		}
	}

	/// <summary>
	/// Plays sound when the user presses a button
	/// </summary>
	public void MakePressButtonSound() {
		MakeMenuEffectSound(MenuSoundEffect.CLICK);
	}

	public void MakeMenuEffectSound(MenuSoundEffect sound) {
		if (!soundOn) {
			return;
		}
		// The enum value is the slot: CLICK plays asMenuEffect[0], BUYPOWERUP asMenuEffect[1].
		asMenuEffect[(int)sound].Play();
	}

	public void MakePlayerSound(PlayerState state) {
		if (!soundOn) {
			return;
		}
		// IDLE, KNOCKOFF, EMPTY and SKILL4 are silent; ATK3 and JUMPATK share slot 2.
		switch (state) {
		case PlayerState.IDLE:
			break;
		case PlayerState.ATK1:
			asPlayerSounds[0].Play();
			break;
		case PlayerState.ATK2:
			asPlayerSounds[1].Play();
			break;
		case PlayerState.ATK3:
			asPlayerSounds[2].Play();
			break;
		case PlayerState.ATK4:
			asPlayerSounds[3].Play();
			break;
		case PlayerState.MOVE:
			asPlayerSounds[7].Play();
			break;
		case PlayerState.HIT:
			asPlayerSounds[5].Play();
			break;
		case PlayerState.JUMP:
			asPlayerSounds[8].Play();
			break;
		case PlayerState.JUMPATK:
			asPlayerSounds[2].Play();
			break;
		case PlayerState.KNOCKOFF:
			break;
		case PlayerState.EMPTY:
			break;
		case PlayerState.SKILL1:
			asPlayerSounds[12].Play();
			break;
		case PlayerState.SKILL2:
			asPlayerSounds[9].Play();
			break;
		case PlayerState.SKILL3:
			asPlayerSounds[10].Play();
			break;
		case PlayerState.SKILL4:
			break;
		case PlayerState.DIE:
			asPlayerSounds[6].Play();
			break;
		}
	}

	public void MakeSkill1ASound() {
		if (!soundOn) {
			return;
		}
		asPlayerSounds[11].Play();
	}

	public void MakeCreepDieSound(bool theLastOne) {
		if (!soundOn) {
			return;
		}
		// The last creep gets its own sound in slot 1, the others slot 0.
		if (theLastOne) {
			asEnemySounds[1].Play();
		}
		else {
			asEnemySounds[0].Play();
		}
	}

	public void MakeCreepDieSound(int creepID) {
		if (!soundOn) {
			return;
		}
		// Creep IDs 1 to 5 use slots 0, 4, 5, 6 and 7; any other ID plays nothing.
		switch (creepID) {
		case 1:
			asEnemySounds[0].Play();
			break;
		case 2:
			asEnemySounds[4].Play();
			break;
		case 3:
			asEnemySounds[5].Play();
			break;
		case 4:
			asEnemySounds[6].Play();
			break;
		case 5:
			asEnemySounds[7].Play();
			break;
		}
	}

	public void MakeBossDieSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[2].Play();
	}

	public void MakeCreepAttackSound(int creepID) {
		if (!soundOn) {
			return;
		}
		// Only creep ID 0 has an attack sound, in slot 3.
		switch (creepID) {
		case 0:
			asEnemySounds[3].Play();
			break;
		}
	}

	/// <summary>
	/// Random.Range with ints excludes 5, so it picks slots 0 to 4.
	/// </summary>
	public void MakePlayerAttackSound () {
		if (!soundOn) {
			return;
		}
		asPlayerSounds[Random.Range (0, 5)].Play ();
	}

	private void MakeSound(AudioClip audioClip) {
		if (!soundOn) {
			return;
		}
	}

	/// <summary>
	/// Changes the value of game setting. User can use this function from game options button
	/// </summary>
	/// <param name="s">Sound, Music or Vibration.</param>
	public void ChangeSetting(string s) {
		// Any code other than S, M or V changes nothing but still raises onChangeSetting.
		switch (s) {
		case "S":
			gameSetting.SoundOn = !gameSetting.SoundOn;
			soundOn = gameSetting.SoundOn;
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Setting", "On Click", soundOn ? "Sound On" : "Sound Off");
			break;
		case "M":
			gameSetting.MusicOn = !gameSetting.MusicOn;
			musicOn = gameSetting.MusicOn;
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Setting", "On Click", musicOn ? "Music On" : "Music Off");
			// Each scene toggles the music that its Start plays: gameplay in scene 2, select-map in
			// scenes 1 and 3 to 8, home elsewhere.
			if (Application.loadedLevel == 2) {
				ToggleGameplayMusic();
			}
			else if (Application.loadedLevel >= 1 && Application.loadedLevel <= 8) {
				ToggleSelectMapMusic();
			}
			else {
				ToggleHomeMusic();
			}
			break;
		case "V":
			gameSetting.VibrateOn = !gameSetting.VibrateOn;
			vibrateOn = gameSetting.VibrateOn;
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Setting", "On Click", vibrateOn ? "Vibrate On" : "Vibrate Off");
			break;
		}
        onChangeSetting.Invoke();
	}

	/// <summary>
	/// Turning music off stops every gameplay track, not just the current one; either way the index
	/// then advances.
	/// </summary>
	public void ToggleGameplayMusic() {
		if (musicOn) {
			try {
				// Plays the track at the stored index; the advance below makes the next call play
				// the following one.
				asGameplaySounds[gameSetting.CurrentGameplayMusicIndex].Play();	
			} catch (System.Exception) {
                // An index out of range is reset and track 0 plays instead.
                gameSetting.CurrentGameplayMusicIndex = 0;
                asGameplaySounds[0].Play();	
			}
			
		}
		else {
			for (int i = 0; i < asGameplaySounds.Length; i++) {
				asGameplaySounds[i].Stop();
			}
		}
		// Advances with wraparound: with 3 tracks, index 2 becomes 0.
		gameSetting.CurrentGameplayMusicIndex++;
        if (gameSetting.CurrentGameplayMusicIndex == asGameplaySounds.Length) {
            gameSetting.CurrentGameplayMusicIndex = 0;
        }
	}

	/// <summary>
	/// Stops the track playing, the one before the current index, which ToggleGameplayMusic has
	/// already advanced.
	/// </summary>
	public void StopGameplayMusic() {
		// Adding Length before subtracting 1 keeps the slot non-negative: index 0 with 3 tracks
		// stops slot 2. The index then advances as in ToggleGameplayMusic.
		asGameplaySounds[(gameSetting.CurrentGameplayMusicIndex + asGameplaySounds.Length - 1) % asGameplaySounds.Length].Stop();
		gameSetting.CurrentGameplayMusicIndex++;
		if (gameSetting.CurrentGameplayMusicIndex == asGameplaySounds.Length) {
			gameSetting.CurrentGameplayMusicIndex = 0;
		}
	}

	public void ToggleHomeMusic() {
		// Home and select-map music are single sources, so toggling just plays or stops them.
		if (musicOn) {
			asHomeSound.Play();
		}
		else {
			asHomeSound.Stop();
		}
	}

	public void ToggleSelectMapMusic() {
		if (musicOn) {
			asSelectMapSound.Play();
		}
		else {
			asSelectMapSound.Stop();
		}
	}

	public void MakeGameplayEffectSound(GameplaySoundEffect state) {
		// Analytics records the result on every call, even with sound off; only state 0 counts as
		// a win.
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Finish a game", "Gameover", (int)state == 0 ? "Win" : "Lose");
		if (soundOn) {
			asGameplayEffect[(int)state].Play();
		}
	}

	/// <summary>
	/// nhặt được vỏ, tim bình máu,...
	/// </summary>
	public void MakeGotItemSound() {
		if (!soundOn) {
			return;
		}
		// Slot 2 of asGameplayEffect, after the WIN and LOSE slots the enum uses.
		asGameplayEffect[2].Play();
	}

	public void MakeGotPackCoinSound() {
		if (!soundOn) {
			return;
		}
		asGameplayEffect[5].Play();
	}

	public void MakeBoss1AtkSound(int atk) {
		if (!soundOn) {
			return;
		}
		// Only attacks 2 and 3 have sounds, slots 8 and 9; others play nothing.
		switch (atk) {
		case 2:
			asEnemySounds[8].Play();
			break;
		case 3:
			asEnemySounds[9].Play();
			break;
		}
	}

	public void MakeCreep3HealSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[10].Play();
	}

	public void MakeBoss2NormalAttackSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[11].Play();
	}

	public void MakeBoss2FunToxicSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[12].Play();
	}

	public void MakeIceWallCreatedSound() {
		if (!soundOn) {
			return;
		}
		asGameplayEffect[3].Play();
	}

	public void MakeIceWallBrokeSound() {
		if (!soundOn) {
			return;
		}
		asGameplayEffect[4].Play();
	}

	public void MakeBoss3BulletSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[13].Play();
	}

	public void MakeSkyStoneFall() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[14].Play();
	}

	public void MakeSkyStoneBroke() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[15].Play();
	}

	public void MakeBlink1Sound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[16].Play();
	}

	public void MakeBlink2Sound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[17].Play();
	}

	public void MakeBoss5LightningSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[18].Play();
	}

	public void MakeBossDieSound(int bossNumber) {
		if (!soundOn) {
			return;
		}
		// Slot is offset by 18: boss 1 plays slot 19; bossNumber 0 would reach slot 18, the one
		// MakeBoss5LightningSound plays.
		asEnemySounds[18 + bossNumber].Play();
	}

	public void MakeCreep4AttackSound() {
		if (!soundOn) {
			return;
		}
		// A bossNumber of 5 ends the death range at slot 23, just below this slot.
		asEnemySounds[24].Play();
	}

	public void MakeBoss3NormalAttackSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[25].Play();
	}

	public void MakeBugBoss3Bang() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[26].Play();
	}

	public void MakeBossAppearSound(int boss) {
		if (!soundOn) {
			return;
		}
		// Offset by 26: boss 1 plays slot 27, so bosses 1 to 5 cover 27 to 31, below the warning
		// at slot 32; boss 0 reaches slot 26, the one MakeBugBoss3Bang plays.
		asEnemySounds[26 + boss].Play();
	}

	public void MakeBossWarningSound() {
		if (!soundOn) {
			return;
		}
		asEnemySounds[32].Play();
	}

	public void MakeHeroTransformSound() {
		if (!soundOn) {
			return;
		}
		// This hero sound lives in the enemy array, at slot 33.
		asEnemySounds[33].Play();
	}
}

/// <summary>
/// Indexes asGameplayEffect: 0 is the win sound.
/// </summary>
public enum GameplaySoundEffect
{
	WIN = 0,
	LOSE = 1
}

/// <summary>
/// Indexes asMenuEffect.
/// </summary>
public enum MenuSoundEffect
{
	CLICK,
	BUYPOWERUP
}
