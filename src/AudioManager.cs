/*
 * Keeps one persistent audio object that owns a looping music source and two effect sources, and
 * caches clips loaded from Resources by name. The Instance getter can build that object on demand.
 * Adding the component runs Awake, which finds or creates the three child sources, sets their
 * priorities and preloads the effect list. Clips enter the two caches through ReadyBGM and
 * ReadySFX, and the play methods load any missing name on first use. The sfxOff and bgmOff flags
 * gate playback, and BGMStop, SFXStop, BGMStart and SFXStart are the calls that flip them.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour
{
    public bool sfxOff = false;
    public bool bgmOff = false;

    /// <summary>
    /// Set only in Awake; the getter can read it right after AddComponent because Awake has already
    /// run by then.
    /// </summary>
    static AudioManager sInstance;
    public static AudioManager Instance
    {
        get
        {
            if (sInstance == null)
            {

                // These child names must match the ones Awake looks up with transform.Find, or
                // Awake would build a second set of sources.
                GameObject go = new GameObject("_AudioMananger");
                GameObject sfxSourceGo = new GameObject("_SFXSource");
                GameObject sfxSource2Go = new GameObject("_SFXSource2");
                GameObject bgmSourceGo = new GameObject("_BGMSource");

                sfxSourceGo.transform.SetParent(go.transform);
                sfxSource2Go.transform.SetParent(go.transform);
                bgmSourceGo.transform.SetParent(go.transform);

                AudioSource sfxSource = sfxSourceGo.AddComponent<AudioSource>();
                AudioSource sfxSource2 = sfxSource2Go.AddComponent<AudioSource>();
                AudioSource bgmSource = bgmSourceGo.AddComponent<AudioSource>();

                sfxSource.playOnAwake = false;
                sfxSource2.playOnAwake = false;
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;

                // AddComponent runs Awake at once, and Awake assigns sInstance, so the return
                // below is not null.
                go.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }
    /// <summary>
    /// Assigned in Awake; sfxSource plays clips cached with priority 1, and sfxSource2 plays those
    /// with priority 2.
    /// </summary>
    public AudioSource sfxSource;
    public AudioSource sfxSource2;
    public AudioSource bgmSource;
    /// <summary>
    /// Caches keyed by the clip's file name under Sound/SFX or Sound/BGM; an entry is never
    /// replaced once added.
    /// </summary>
    private Dictionary<string, Audio> sfxMap;
    private Dictionary<string, Audio> bgmMap;

    private void Awake()
    {
        // The first instance is kept and survives scene loads; any later one, such as a copy
        // placed in a newly loaded scene, destroys its own object.
        if(sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
            // Reuses children built by the Instance getter or placed in the scene, and creates
            // each missing one, so all three fields are set once Awake ends.
            var sourceSFX = transform.Find("_SFXSource");
            var sourceSFX2 = transform.Find("_SFXSource2");
            var sourceBGM = transform.Find("_BGMSource");
            if(sourceSFX == null)
            {
                GameObject sfxSourceGo = new GameObject("_SFXSource");
                sfxSourceGo.transform.SetParent(transform);
                sfxSource = sfxSourceGo.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }
            else
            {
                sfxSource = sourceSFX.GetComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }
            if (sourceSFX2 == null)
            {
                GameObject sfxSource2Go = new GameObject("_SFXSource2");
                sfxSource2Go.transform.SetParent(transform);
                sfxSource2 = sfxSource2Go.AddComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }
            else
            {
                sfxSource2 = sourceSFX2.GetComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }
            if (sourceBGM == null)
            {
                GameObject bgmSourceGo = new GameObject("_BGMSource");
                bgmSourceGo.transform.SetParent(transform);
                bgmSource = bgmSourceGo.AddComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;
            }
            else
            {
                bgmSource = sourceBGM.GetComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;
            }

            // Unity treats a lower priority number as more important, so when voices run short,
            // music is kept over effects and sfxSource over sfxSource2.
            sfxSource2.priority = 128;
            sfxSource.priority = 10;
            bgmSource.priority = 0;

            // Both maps must exist before LoadSound, which fills sfxMap.
            sfxMap = new Dictionary<string, Audio>();
            bgmMap = new Dictionary<string, Audio>();
            LoadSound();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Returns true only when the clip is newly loaded. It returns false when the name is already
    /// cached or no clip exists at Sound/BGM/name. The volume is stored only once, so a later call
    /// with another volume changes nothing.
    /// </summary>
    public bool ReadyBGM(string name, float volume = 1.0f)
    {
        if (!bgmMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/BGM/" + name);

            if(clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                bgmMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Works like ReadyBGM, but for Sound/SFX. The priority picks the source in PlaySFX, where only
    /// 1 and 2 produce sound.
    /// </summary>
    public bool ReadySFX(string name, float volume = 1.0f, int priority = 2)
    {
        if (!sfxMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            if (clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                audio.priority = priority;
                sfxMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Loads the track on first use. The clip and volume are assigned even while bgmOff is set, so
    /// a later BGMStart plays the track asked for most recently.
    /// </summary>
    public void PlayBGM(string name)
    {
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip = bgmMap[name].clip;
                bgmSource.volume = bgmMap[name].volume;
                if (bgmOff) return;
                bgmSource.Play();
            }
        }
        else
        {
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = bgmMap[name].volume;
            if (bgmOff) return;
            bgmSource.Play();
        }
    }
    /// <summary>
    /// Uses the given volume for this playback only; the cached volume stays as it was first
    /// loaded.
    /// </summary>
    public void PlayBGM(string name, float volume)
    {
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip = bgmMap[name].clip;
                bgmSource.volume = volume;
                if (bgmOff) return;
                bgmSource.Play();
            }
        }
        else
        {
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = volume;
            if (bgmOff) return;
            bgmSource.Play();
        }
    }
    /// <summary>
    /// A name not yet cached is loaded with the default priority 2. PlayOneShot lets effects
    /// overlap, e.g. player_lightning (priority 1) can sound on sfxSource while ui_click plays on
    /// sfxSource2.
    /// </summary>
    public void PlaySFX(string name)
    {
        if (sfxOff) return;
        if (!sfxMap.ContainsKey(name))
        {
            if (ReadySFX(name))
            {
                switch (sfxMap[name].priority)
                {
                    case 1:
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                }
            }
        }
        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
            }
        }
    }
    /// <summary>
    /// Both pause calls do nothing while music is switched off.
    /// </summary>
    public void PauseBGM()
    {
        if (bgmOff) return;
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }
    public void UnPauseBGM()
    {
        if (bgmOff) return;
        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }
    /// <summary>
    /// Stops only when the playing clip is the one cached under this name, so asking to stop an
    /// older track leaves a newer one running.
    /// </summary>
    public void StopBGM(string name)
    {
        if (bgmOff) return;
        if (bgmMap.ContainsKey(name))
        {
            if (bgmSource.clip == bgmMap[name].clip && bgmSource.isPlaying)
            {
                bgmSource.Stop();
            }
        }
    }
    public void StopBGM()
    {
        if (bgmOff) return;
        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }
    /// <summary>
    /// After BGMStop, PlayBGM still sets the clip but skips Play until BGMStart is called.
    /// </summary>
    public void BGMStop()
    {
        bgmSource.Stop();
        bgmOff = true;
    }
    public void SFXStop()
    {
        sfxSource.Stop();
        sfxSource2.Stop();
        sfxOff = true;
    }
    /// <summary>
    /// Restarts the current clip from the beginning rather than resuming it. With no clip set, it
    /// only clears the flag.
    /// </summary>
    public void BGMStart()
    {
        if(bgmSource.clip != null) bgmSource.Play();
        bgmOff = false;
    }
    public void SFXStart()
    {
        sfxOff = false;
    }
    /*--------------Call initial Sound----------------------------*/
    //Add Sound to Here
    private void LoadSound()
    {     
        // Runs in Awake so that first plays need no Resources load. Only player_lightning goes to
        // sfxSource; every other effect goes to sfxSource2, and the weapon sounds are quieter at
        // 0.3.
        ReadySFX("building_down", 0.5f,2);
        ReadySFX("fireworks_bomb1",1.0f, 2);
        ReadySFX("fireworks_bomb2",1.0f, 2);
        ReadySFX("fireworks_bomb3",1.0f,2);
        ReadySFX("fireworks_bomb4",1.0f, 2);
        ReadySFX("fireworks_ready",1.0f, 2);
        ReadySFX("forest_mushroom_hit", 1.0f, 2);
        ReadySFX("player_critical3", 1.0f, 2);
        ReadySFX("magic_bomb", 1.0f, 2);
        ReadySFX("player_hit", 1.0f, 2);
        ReadySFX("player_jump", 1.0f, 2);
        ReadySFX("player_land", 1.0f, 2);
        ReadySFX("player_lightning", 1.0f, 1);
        ReadySFX("player_move", 1.0f, 2);
        ReadySFX("player_shield", 0.5f, 2);
        ReadySFX("player_skill_active", 1.0f, 2);
        ReadySFX("player_skill_left",1.0f, 2);
        ReadySFX("player_skill_thunder", 0.7f, 2);
        ReadySFX("player_skill_thunder_bomb", 1.0f, 2);
        ReadySFX("player_weapon1", 0.3f, 2);
        ReadySFX("player_weapon2", 0.3f, 2);
        ReadySFX("poison_explosion", 1.0f, 2);
        ReadySFX("slime_break", 1.0f, 2);
        ReadySFX("slime_hit1",  1.0f, 2);
        ReadySFX("slime_hit2",  1.0f, 2);
        ReadySFX("slime_hit3",  1.0f, 2);
        ReadySFX("stage_iron_hit",  1.0f, 2);
        ReadySFX("tiger",  1.0f, 2);
        ReadySFX("wood_break1",  1.0f, 2);
        ReadySFX("wood_hit1",  1.0f, 2);
        ReadySFX("ui_box_itemout01", 1.0f, 2);
        ReadySFX("ui_box_itemout02", 1.0f, 2);
        ReadySFX("ui_card_select", 1.0f, 2);
        ReadySFX("ui_click", 1.0f, 2);
        ReadySFX("ui_equip", 1.0f, 2);
        ReadySFX("ui_equipment_upgrade", 1.0f, 2);
        ReadySFX("ui_gamestart", 1.0f, 2);
        ReadySFX("ui_inapp_buy", 1.0f, 2);
        ReadySFX("ui_money_increase", 1.0f, 2);
        ReadySFX("ui_payment_cost", 1.0f, 2);
        ReadySFX("ui_menu_move", 1.0f, 2);
        ReadySFX("ui_popup_close", 1.0f, 2);
        ReadySFX("ui_slot_change", 1.0f, 2);
    }
    /// <summary>
    /// A static shortcut that goes through Instance, so it builds the manager if none exists yet.
    /// </summary>
    public static void PlayButtonClick()
    {
        Instance.PlaySFX("ui_click");
    }
}
