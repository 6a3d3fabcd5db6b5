/*
 * Plays all game audio: music on two dedicated sources, one-shot effects on a shared source, and
 * one looping effect on its own source. Saved settings are checked before playback:
 * PDSaveManager.mute == 1 silences music and PDSaveManager.sound == 1 silences effects.
 */
using System;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;
	private void Awake(){
		Instance = this;
	}

	//---Audiosource---
	public AudioSource music_gameplay;
	public AudioSource music_menu;
	public AudioSource effects;
	public AudioSource looped_effects;
	//---Audio Clips ----
	public AudioClip snd_hit;
	public AudioClip snd_death;
	public AudioClip snd_dodge_spawn;
	public AudioClip snd_coin;
	public AudioClip[] moveClips;
	public AudioClip snd_pickup_cold;
	public AudioClip snd_pickupct_badmushroom;
	public AudioClip snd_pickup_heart;
	public AudioClip snd_map_deadeye;
	public AudioClip snd_ui_click;
	public AudioClip snd_ui_popup;
	public AudioClip snd_ui_gift_reward;
	public AudioClip snd_gameplay_won_star;
	public AudioClip snd_pickup_gold_mushroom;
	public AudioClip snd_pickup_shield;
	public AudioClip snd_pickup_portal;
	public AudioClip snd_pickup_boost;
	public AudioClip snd_gameplay_spikes;
	public AudioClip snd_gameplay_electric;
	public AudioClip snd_ui_gift_loop;
	public AudioClip snd_stadium;
	public AudioClip snd_stadium_whistle;
	public AudioClip snd_powerup_upgrade;
	public AudioClip snd_tentaculo_hit;
	public AudioClip snd_temple_wall_1;
	public AudioClip snd_stadium_kick;
	public AudioClip snd_stadium_fireworks;
	public AudioClip snd_stadium_goal;
	public AudioClip snd_ivy_grow;
	public AudioClip snd_blip;

	public void PlayGameplayMusic () {
		// When muted, the volume drops to zero and the track is not started, so it only starts
		// from a call made while unmuted.
		if (PDSaveManager.mute == 1) {
			music_gameplay.volume = 0f;
		} else {
			music_gameplay.volume = 1f;
			music_gameplay.Play();
		}
	}

	public void GameplayMusicGameOver () {
		if (PDSaveManager.mute == 1) {
            return;
        }
        // Game over only lowers the running track to 40 percent; a muted track keeps volume zero.
        music_gameplay.volume = 0.40f;
	}

	public void StopGameplayMusic () {
		music_gameplay.Stop();
	}

	public void PlayMenuMusic () {
		if (PDSaveManager.mute == 1) {
			music_menu.volume = 0f;
		} else {
			music_menu.volume = 1f;
			music_menu.Play();
		}
	}

	public void StopMenuMusic () {
		music_menu.Stop();
	}

	public void PlayEffect(AudioClip clip, float volumeScale = 1.0f, float pitch = 1.0f) {
		if (PDSaveManager.sound != 1) {
			// Pitch is set on the shared source and never reset, so PlayMoveEffect and later calls
			// keep the last pitch set. Effects play at 70 percent of volumeScale, so 1.0 gives
			// 0.7.
			effects.pitch = pitch;
			effects.PlayOneShot(clip, volumeScale * 0.7f);
		}
	}

	public void PlayMoveEffect () {
		if (PDSaveManager.sound != 1) {
			// Picks one move clip at random. The int Range excludes its upper bound, so every
			// index can be chosen, and an empty array throws.
			effects.PlayOneShot(moveClips[UnityEngine.Random.Range(0, moveClips.Length)], 0.35f);
		}
	}

	public void PlayLoopedEffect(AudioClip clip, float volumeScale = 1.0f) {
		if (PDSaveManager.sound != 1) {
			looped_effects.clip = clip;
			looped_effects.volume = volumeScale * 0.7f;
			looped_effects.Play();
		}
	}

	public void StopLoopedEffect() {
		// Stops when effects are enabled or the loop is still playing, so a loop started before
		// sound was turned off still stops.
		if (PDSaveManager.sound != 1 || looped_effects.isPlaying) {
			looped_effects.volume = 0;
			looped_effects.Stop();
		}
	}
}
