/*
 * Plays, stops and fades the game's sounds from one controller that survives scene loads.
 * GetAudioSource maps each AudioName to an AudioSource assigned in the inspector. It also reports,
 * through ref flags, whether the sound counts as music, fades, or may restart while already
 * playing; PlaySound, ClearMusic and the other entry points all go through it. Looping sources
 * started by PlaySound are kept in a music list and an effect list, so they can be stopped and
 * replayed together, for example on focus changes. Update drives fading each frame, moving volumes
 * in FadeInMusic and FadeOutMusic and dropping finished entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController :MonoBehaviour{


	#region sound
	/// <summary>
	/// Each source is assigned in the inspector. PlaySound, StopSound and ClearMusic skip an
	/// unassigned one, while PlaySoundStart and PlaySoundDelay require the source for their
	/// AudioName to be assigned.
	/// </summary>
	public AudioSource music_main;
	public AudioSource animal_deer_die;
	public AudioSource animal_wolf_atk;
	public AudioSource animal_wolf_die;
	public AudioSource animal_bear_atk;
	public AudioSource animal_bear_die;
	public AudioSource animal_jaguar_atk;
	public AudioSource animal_jaguar_die;
	public AudioSource game_draw_bgm;
	public AudioSource game_draw;
	public AudioSource game_ride;
	public AudioSource game_dart_shoot;
	public AudioSource game_dart_hit;
	public AudioSource game_jack_fapai;
	public AudioSource game_jack_flip;
	public AudioSource game_jack_bet;
	public AudioSource get_diamonds;
	public AudioSource get_golds;
	public AudioSource horse_call;
	public AudioSource horse_up;
	public AudioSource horse_down;
	public AudioSource horse_go;
	public AudioSource horse_run;
	public AudioSource horse_rush;
	public AudioSource horse_pat;
	public AudioSource horse_stop;
	public AudioSource lose;
	public AudioSource monster_atk;
	public AudioSource monster_bg;
	public AudioSource monster_hit;
	public AudioSource monster_die;
	public AudioSource monster_boss_die;
	public AudioSource npc_man_talk;
	public AudioSource npc_man_hit;
	public AudioSource npc_man_die;
	public AudioSource npc_woman_talk;
	public AudioSource npc_woman_hit;
	public AudioSource npc_woman_die;
	public AudioSource npc_sheriff;
	public AudioSource npc_smith;
	public AudioSource npc_groom;
	public AudioSource npc_shoot_pistol;
	public AudioSource npc_shoot_shotgun;
	public AudioSource npc_shoot_rifle;
	public AudioSource player_go_left;
	public AudioSource player_go_right;
	public AudioSource player_hit;
	public AudioSource player_dead;
	public AudioSource player_draw_pistol;
	public AudioSource player_hold_pistol;
	public AudioSource player_draw_shotgun;
	public AudioSource player_hold_shotgun;
	public AudioSource player_knife_stab;
	public AudioSource player_knife_swing;
	public AudioSource reload_pistol;
	public AudioSource reload_shotgun;
	public AudioSource reload_rifle;
	public AudioSource shoot_pistol;
	public AudioSource shoot_shotgun;
	public AudioSource shoot_rifle;
	public AudioSource ui_button1;
	public AudioSource ui_button2;
	public AudioSource ui_button3;
	public AudioSource ui_chestopen;
	public AudioSource ui_upgrade;
	public AudioSource ui_use_blood1;
	public AudioSource ui_use_blood2;
	public AudioSource win;
	public AudioSource zombie_bg;
	public AudioSource zombie_hit;
	public AudioSource zombie_die;
	#endregion

	/// <summary>
	/// Set by the first Awake; GetInstance returns null until then.
	/// </summary>
	static AudioController instance;
	/// <summary>
	/// Looping sources that PlaySound has started, split by the isMusic flag. The TurnOn and
	/// TurnOff methods replay or stop exactly these, and ClearMusic removes from them;
	/// addToLooplist keeps each source in a list at most once.
	/// </summary>
	public List<AudioSource> currentLoopAudioList_Music = new List<AudioSource>();
	public List<AudioSource> currentLoopAudioList_Effect = new List<AudioSource>();

	//淡出淡入音乐
	public List<AudioSource> FadeInMusic = new List<AudioSource>();
	/// <summary>
	/// Target volumes, index-aligned with FadeInMusic, so every add and remove must change both
	/// lists together.
	/// </summary>
	public List<float> FadeInMusicVolume = new List<float>();
	/// <summary>
	/// Sources whose volume Update lowers each frame until it falls under 0.1, then stops.
	/// </summary>
	public List<AudioSource> FadeOutMusic = new List<AudioSource>();
	/// <summary>
	/// Reused scratch list of finished fades, so entries are removed after each pass rather than
	/// while the pass iterates.
	/// </summary>
	public List<AudioSource> shouldDeleteMusic = new List<AudioSource>();
	/// <summary>
	/// Volume change per unit of RealTime.deltaTime, used by the fade-in and fade-out passes in
	/// Update.
	/// </summary>
	private float fadeInSpeed = 1;
	private float fadeOutSpeed = 1;

	public static AudioController GetInstance()
	{
		return instance;
	}
	/// <summary>
	/// Keeps the first controller across scene loads and destroys the whole GameObject of any later
	/// copy, so a duplicate placed in another scene never replaces the one GetInstance returns.
	/// </summary>
	void Awake()
	{
        if (instance == null)
        {
            DontDestroyOnLoad(this);
            instance = this;
        }
        else {
            GameObject.Destroy(this.gameObject);
        }
		

	}
	void Update()
	{
		// Fade-in pass: raise each volume, and once it is within 0.1 of its target, snap it to the
		// target and mark it done; for example, with a target of 0.8 the snap happens as soon as
		// the volume reaches 0.7 or more.
		shouldDeleteMusic.Clear();
		for (int i = 0; i < FadeInMusic.Count; ++i)
		{
			FadeInMusic[i].volume += fadeInSpeed * RealTime.deltaTime;
			if (FadeInMusic[i].volume >= (FadeInMusicVolume[i] - 0.1f))
			{
				FadeInMusic[i].volume = FadeInMusicVolume[i];
				shouldDeleteMusic.Add(FadeInMusic[i]);
			}
		}
		// Removal runs after the loop because DeleteFadeInAudio shrinks FadeInMusic, which would
		// skip entries if done while iterating by index.
		for (int i = 0; i < shouldDeleteMusic.Count; ++i)
		{
			DeleteFadeInAudio(shouldDeleteMusic[i]);
		}
		shouldDeleteMusic.Clear();
		// Fade-out pass: lower each volume and, once it is under 0.1, mark the source to be
		// stopped.
		for (int i = 0; i < FadeOutMusic.Count; ++i)
		{
			FadeOutMusic[i].volume -= fadeOutSpeed * RealTime.deltaTime;
			if (FadeOutMusic[i].volume < 0.1f)
			{
				shouldDeleteMusic.Add(FadeOutMusic[i]);
			}
		}
		for (int i = 0; i < shouldDeleteMusic.Count; ++i)
		{
			// Stopping here ends the fade-out; the volume stays at its last low value until
			// PlaySound sets it again.
			shouldDeleteMusic[i].Stop();
			DeleteFadeOutAudio(shouldDeleteMusic[i]);
		}
	}

	/// <summary>
	/// Lookup for callers that need only the source; the flags it collects are discarded.
	/// </summary>
	public AudioSource GetAudioSource(AudioName soundType)
	{
		bool isFading = false;
		bool isMusic = false;
		bool playEnforce = false;
		return GetAudioSource(soundType, ref playEnforce, ref isMusic, ref isFading);
	}

	/// <summary>
	/// Only isFading is reset here, while isMusic and playEnforce are only ever set to true, so
	/// callers must pass them in as false. An AudioName with no case, or env when no AudioSceneCtrl
	/// instance exists, yields null.
	/// </summary>
	public AudioSource GetAudioSource(AudioName soundType, ref bool isFading, ref bool isMusic, ref bool playEnforce)
	{
		AudioSource audio = null;
		isFading = false;
		switch (soundType)
		{
			// music_main is the only entry that sets isFading, so it alone goes through the fade
			// lists in PlaySound and ClearMusic.
			case AudioName.music_main:
				audio = music_main;
				isMusic = true;
				isFading = true;
				break;

			case AudioName.animal_deer_die:
				audio = animal_deer_die;
				break;
			case AudioName.animal_wolf_atk:
				audio = animal_wolf_atk;
				break;
			case AudioName.animal_wolf_die:
				audio = animal_wolf_die;
				break;
			case AudioName.animal_bear_atk:
				audio = animal_bear_atk;
				break;
			case AudioName.animal_bear_die:
				audio = animal_bear_die;
				break;
			case AudioName.animal_jaguar_atk:
				audio = animal_jaguar_atk;
				break;
			case AudioName.animal_jaguar_die:
				audio = animal_jaguar_die;
				break;
			// The environment source belongs to the current scene's AudioSceneCtrl rather than to
			// this persistent object, so each scene can supply its own.
			case AudioName.env:
				if (MonoInstance<AudioSceneCtrl>.instance != null)
				{
					audio = MonoInstance<AudioSceneCtrl>.instance.envAudio;
				}
				isMusic = true;
				break;

			case AudioName.game_draw_bgm:
				audio = game_draw_bgm;
				isMusic = true;
				break;
			case AudioName.game_draw:
				audio = game_draw;
				break;
			case AudioName.game_ride:
				audio = game_ride;
				break;
			// playEnforce entries are played even when already playing, so each rapid repeat
			// restarts the sound instead of being ignored.
			case AudioName.game_dart_shoot:
				audio = game_dart_shoot;
				playEnforce = true;
				break;
			case AudioName.game_dart_hit:
				audio = game_dart_hit;
				playEnforce = true;
				break;
			case AudioName.game_jack_fapai:
				playEnforce = true;
				audio = game_jack_fapai;
				break;
			case AudioName.game_jack_flip:
				playEnforce = true;
				audio = game_jack_flip;
				break;
			case AudioName.game_jack_bet:
				audio = game_jack_bet;
				break;
			case AudioName.get_diamonds:
				playEnforce = true;
				audio = get_diamonds;
				break;
			case AudioName.get_golds:
				playEnforce = true;
				audio = get_golds;
				break;
			case AudioName.horse_call:
				audio = horse_call;
				break;
			case AudioName.horse_up:
				audio = horse_up;
				break;
			case AudioName.horse_down:
				audio = horse_down;
				break;
			case AudioName.horse_go:
				audio = horse_go;
				break;
			case AudioName.horse_run:
				audio = horse_run;
				break;
			case AudioName.horse_rush:
				audio = horse_rush;
				break;
			case AudioName.horse_pat:
				audio = horse_pat;
				break;
			case AudioName.horse_stop:
				audio = horse_stop;
				break;
			case AudioName.lose:
				audio = lose;
				isMusic = true;
				break;
			case AudioName.monster_atk:
				audio = monster_atk;
				break;
			case AudioName.monster_bg:
				audio = monster_bg;
				break;
			case AudioName.monster_hit:
				audio = monster_hit;
				break;
			case AudioName.monster_die:
				audio = monster_die;
				break;
			case AudioName.monster_boss_die:
				audio = monster_boss_die;
				break;
			case AudioName.npc_man_talk:
				audio = npc_man_talk;
				break;
			case AudioName.npc_man_hit:
				audio = npc_man_hit;
				break;
			case AudioName.npc_man_die:
				audio = npc_man_die;
				break;
			case AudioName.npc_woman_talk:
				audio = npc_woman_talk;
				break;
			case AudioName.npc_woman_hit:
				audio = npc_woman_hit;
				break;
			case AudioName.npc_woman_die:
				audio = npc_woman_die;
				break;
			case AudioName.npc_sheriff:
				audio = npc_sheriff;
				break;
			case AudioName.npc_smith:
				audio = npc_smith;
				break;
			case AudioName.npc_groom:
				audio = npc_groom;
				break;
			case AudioName.npc_shoot_pistol:
				playEnforce = true;
				audio = npc_shoot_pistol;
				break;
			case AudioName.npc_shoot_rifle:
				playEnforce = true;
				audio = npc_shoot_rifle;
				break;
			case AudioName.npc_shoot_shotgun:
				playEnforce = true;
				audio = npc_shoot_shotgun;
				break;
			case AudioName.player_go_left:
				audio = player_go_left;
				break;
			case AudioName.player_go_right:
				audio = player_go_right;
				break;
			case AudioName.player_hit:
				audio = player_hit;
				break;
			case AudioName.player_dead:
				audio = player_dead;
				break;
			case AudioName.player_draw_pistol:
				playEnforce = true;
				audio = player_draw_pistol;
				break;
			case AudioName.player_hold_pistol:
				playEnforce = true;
				audio = player_hold_pistol;
				break;
			case AudioName.player_draw_shotgun:
				playEnforce = true;
				audio = player_draw_shotgun;
				break;
			case AudioName.player_hold_shotgun:
				playEnforce = true;
				audio = player_hold_shotgun;
				break;
			case AudioName.player_knife_stab:
				playEnforce = true;
				audio = player_knife_stab;
				break;
			case AudioName.player_knife_swing:
				playEnforce = true;
				audio = player_knife_swing;
				break;
			case AudioName.reload_pistol:
				playEnforce = true;
				audio = reload_pistol;
				break;
			case AudioName.reload_shotgun:
				playEnforce = true;
				audio = reload_shotgun;
				break;
			case AudioName.reload_rifle:
				playEnforce = true;
				audio = reload_rifle;
				break;
			case AudioName.shoot_pistol:
				playEnforce = true;
				audio = shoot_pistol;
				break;
			case AudioName.shoot_shotgun:
				playEnforce = true;
				audio = shoot_shotgun;
				break;
			case AudioName.shoot_rifle:
				playEnforce = true;
				audio = shoot_rifle;
				break;
			case AudioName.ui_button_normal:
				audio = ui_button1;
				break;
			case AudioName.ui_button_close:
				audio = ui_button2;
				break;
			case AudioName.ui_button_paper:
				audio = ui_button3;
				break;
			case AudioName.ui_chestopen:
				audio = ui_chestopen;
				break;
			case AudioName.ui_upgrade:
				audio = ui_upgrade;
				break;
			case AudioName.ui_use_blood1:
				audio = ui_use_blood1;
				break;
			case AudioName.ui_use_blood2:
				audio = ui_use_blood2;
				break;
			case AudioName.win:
				audio = win;
				isMusic = true;
				break;
			case AudioName.zombie_bg:
				audio = zombie_bg;
				break;
			case AudioName.zombie_hit:
				audio = zombie_hit;
				break;
			case AudioName.zombie_die:
				audio = zombie_die;
				break;
		}
		return audio;
	}

    //播放
    public void PlaySound(AudioName soundType, float volume = 1)
    {
        AudioSource audio = null;
		bool isMusic = false;
		bool playEnforce = false;
		bool isFading = false;
		audio = GetAudioSource(soundType, ref isFading, ref isMusic, ref playEnforce);
        if (audio != null)
        {
            // Plays when forced, when the source is idle, or when a fading source is currently in
            // the fade-out list, so calling PlaySound during a fade-out brings the music back.
            if (playEnforce || (!audio.isPlaying || (isFading && FadeOutMusic.Contains(audio))))//如果背景音乐正在淡出
            {
                // Looping sources are recorded before the music and SFX settings are checked, so a
                // source registered while sound is off can still be started later by TurnOnMusic
                // or TurnOnEffect.
                if (audio.loop)
                {
                    addToLooplist(audio, isMusic);
                }

                if (isMusic)
                {
                    if (GameDataSave.ReadIsMusicOn())
                    {
                        // Faded music starts at volume 0. AddFadeInAudio queues the target volume
                        // and cancels any fade-out, so Update then raises it toward the requested
                        // volume.
                        if (isFading)
                        {
                            audio.volume = 0;
                            audio.Play();
                            this.AddFadeInAudio(audio, volume);
                        }
                        else
                        {
                            audio.volume = volume;
                            audio.Play();
                        }
                    }

                }
                else
                {
                    // Non-music sounds depend only on the SFX setting.
                    if (GameDataSave.ReadIsSFXOn())
                    {
                        audio.volume = volume;
                        audio.Play();
                    }

                }
            }
        }
    }

	/// <summary>
	/// Seeks after PlaySound has run, so the time is applied even when PlaySound chose not to play.
	/// </summary>
	public void PlaySoundStart(AudioName soundType, float time, float volume = 1)
	{
		PlaySound(soundType, volume);
		AudioSource audio = GetAudioSource(soundType);
		audio.time = time;
	}

	/// <summary>
	/// Checks only the SFX setting, even for music names, and bypasses the loop lists and fading.
	/// </summary>
	public void PlaySoundDelay(AudioName soundType, float delayTime, float volume = 1)
	{

		if (GameDataSave.ReadIsSFXOn())
		{
			AudioSource audio = GetAudioSource(soundType);
			// Converts seconds to samples at 44100 per second for the delay argument of
			// AudioSource.Play; for example, 0.5 s becomes 22050 samples, with any fraction
			// truncated by the cast.
			ulong delaySample = (ulong)(delayTime * 44100f);


			audio.Play(delaySample);
			audio.volume = volume;
		}
	}

	/// <summary>
	/// Stops at once without fading and leaves the source in the loop lists, so TurnOnMusic or
	/// TurnOnEffect can start it again.
	/// </summary>
	public void StopSound(AudioName soundType)
	{
		AudioSource audio = GetAudioSource(soundType);
		if (audio != null && audio.isPlaying)
		{
			audio.Stop();
		}
	}

	//清空
	public void ClearMusic(AudioName soundType)
	{
		// Unlike StopSound, this also forgets a looping source, so focus changes and TurnOn calls
		// no longer restart it. Non-looping sources are in neither list and are left untouched.
		bool isFading = false;
		bool isMusic = false;
		bool playEnforce = false;
		AudioSource audio = GetAudioSource(soundType, ref isFading, ref isMusic, ref playEnforce);
		if (audio == null)
		{
			return;
		}
		if (currentLoopAudioList_Music.Contains(audio))
		{
			removeFromLoopList(audio, true);
			// A fading music source is handed to Update, which lowers its volume and stops it
			// there instead of cutting it off here.
			if (isFading)
			{
				AddFadeOutAudio(audio);
			}
			else
			{
				audio.Stop();
			}
		}
		else if (currentLoopAudioList_Effect.Contains(audio))
		{
			audio.Stop();
			removeFromLoopList(audio, false);
		}
	}

	/// <summary>
	/// 关闭该类全部音效
	/// </summary>
	public void TurnOffMusic()
	{
        // Stops the sources but keeps them listed so TurnOnMusic can replay the same ones; because
        // Stop resets playback, they restart from the beginning.
        for (int i = 0; i < currentLoopAudioList_Music.Count; ++i)
        {
            currentLoopAudioList_Music[i].Stop();
        }
	}


	public void TurnOnMusic()
	{
		for (int i = 0; i < currentLoopAudioList_Music.Count; ++i)
		{
            Debug.Log(currentLoopAudioList_Music[i].name + " : " + currentLoopAudioList_Music[i].volume);
			currentLoopAudioList_Music[i].Play();
		}
	}

	public void TurnOffEffect()
	{
		// Same stop-and-keep pairing as the music methods, applied to looping effects.
		for (int i = 0; i < currentLoopAudioList_Effect.Count; ++i)
		{
			currentLoopAudioList_Effect[i].Stop();
		}
	}

	public void TurnOnEffect()
	{
		for (int i = 0; i < currentLoopAudioList_Effect.Count; ++i)
		{
			currentLoopAudioList_Effect[i].Play();
		}
	}

	/// <summary>
	/// Skips sources already listed so each TurnOn call plays every source only once.
	/// </summary>
	void addToLooplist(AudioSource audio, bool isMusic)
	{
		if (isMusic)
		{
			if(!currentLoopAudioList_Music.Contains(audio))
			{
				currentLoopAudioList_Music.Add(audio);
			}

		}
		else
		{
			if (!currentLoopAudioList_Effect.Contains(audio))
			{
				currentLoopAudioList_Effect.Add(audio);
			}
		}
	}

	void removeFromLoopList(AudioSource audio, bool isMusic)
	{
		if (isMusic)
		{
			if (currentLoopAudioList_Music.Contains(audio))
			{
				currentLoopAudioList_Music.Remove(audio);
			}
		}
		else
		{
			if (currentLoopAudioList_Effect.Contains(audio))
			{
				currentLoopAudioList_Effect.Remove(audio);
			}
		}
	}

	/// <summary>
	/// A source already fading in keeps its first target volume, so a later PlaySound with a
	/// different volume does not change it. Any running fade-out is cancelled so the two passes in
	/// Update never pull one source both ways.
	/// </summary>
	private void AddFadeInAudio(AudioSource audio, float targetVolume)
	{
		if (!FadeInMusic.Contains(audio))
		{
			FadeInMusic.Add(audio);
			FadeInMusicVolume.Add(targetVolume);
		}
		if (FadeOutMusic.Contains(audio))
		{
			DeleteFadeOutAudio(audio);
		}
	}

	private void DeleteFadeInAudio(AudioSource audio)
	{
		if (FadeInMusic.Contains(audio))
		{
			// The target volume is removed by index before the source itself, because IndexOf
			// needs the source still present in FadeInMusic to find the matching entry.
			FadeInMusicVolume.RemoveAt(FadeInMusic.IndexOf(audio));
			FadeInMusic.Remove(audio);
		}
	}

	/// <summary>
	/// Mirror of AddFadeInAudio: cancels any fade-in so a source is never in both lists at once.
	/// </summary>
	private void AddFadeOutAudio(AudioSource audio)
	{
		if (!FadeOutMusic.Contains(audio))
		{
			FadeOutMusic.Add(audio);
		}
		if (FadeInMusic.Contains(audio))
		{
			DeleteFadeInAudio(audio);
		}
	}

	private void DeleteFadeOutAudio(AudioSource audio)
	{
		if (FadeOutMusic.Contains(audio))
		{
			FadeOutMusic.Remove(audio);
		}
	}

	/// <summary>
	/// Stops looping music when the application loses focus and replays it on regaining focus, in
	/// both cases only while GameDataSave.IsMusicOn is set; looping effects are not touched.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			if (GameDataSave.IsMusicOn)
			{
				TurnOnMusic();
			}
		}
		else
		{
			if (GameDataSave.IsMusicOn)
			{
				TurnOffMusic();
			}
		}
    }
}
