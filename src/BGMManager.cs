/*
 * Plays looping background music on two child AudioSources so one track can fade out while the
 * next fades in. Each source's volume is masterVolume times its weight, and ApplyVolume must run
 * after any weight or master change for it to be heard. current marks the active track:
 * CrossFadeBGM switches it at once and a coroutine moves the weights, while PlayBGM and PauseBGM
 * first snap any running fade to its end state. Clips load from Resources under Sound/BGM and are
 * cached by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 배경음 관리. 두 AudioSource 로 크로스페이드.
/// </summary>
public class BGMManager : MonoBehaviour
{
    static BGMManager sInstance;
    public static BGMManager Instance
    {
        get
        {
            // AddComponent runs Awake, which sets sInstance, so the getter returns the new
            // component.
            if (sInstance == null)
            {
                GameObject go = new GameObject("_BGMManager");
                go.AddComponent<BGMManager>();
            }
            return sInstance;
        }
    }

    private AudioSource[] sources = new AudioSource[2];
    // 크로스페이드 중 각 소스의 비율 (masterVolume 에 곱해짐)
    private float[] weights = new float[2];
    /// <summary>
    /// Index into sources and weights of the active track; the other track is at 1 - current.
    /// </summary>
    private int current = 0;
    private bool isPaused = false;
    private Coroutine fadeCoroutine;

    private Dictionary<string, AudioClip> clipMap = new Dictionary<string, AudioClip>();

    private float volume = 1f;
    public float masterVolume
    {
        get { return volume; }
        set
        {
            volume = Mathf.Clamp01(value);
            ApplyVolume();
        }
    }

    private void Awake()
    {
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);

            for (int i = 0; i < sources.Length; i++)
            {
                GameObject sourceGo = new GameObject("_BGMSource" + i);
                sourceGo.transform.SetParent(transform);
                sources[i] = sourceGo.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].loop = true;
                sources[i].priority = 0;
            }
            ApplyVolume();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private AudioClip LoadClip(string name)
    {
        AudioClip clip;
        // Failed loads are not cached, so a missing name is looked up and logged again on every
        // call.
        if (!clipMap.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            if (clip == null)
            {
                Debug.LogError("BGM not found: " + name);
                return null;
            }
            clipMap.Add(name, clip);
        }
        return clip;
    }

    private void ApplyVolume()
    {
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i] != null)
            {
                // Example: a masterVolume of 0.5 and a weight of 0.4 during a fade give a source
                // volume of 0.2.
                sources[i].volume = volume * weights[i];
            }
        }
    }

    private bool IsPlayingNow(AudioClip clip)
    {
        // A paused source reports isPlaying false, so a paused track does not count as already
        // playing.
        return sources[current].clip == clip && sources[current].isPlaying;
    }

    public void PlayBGM(string name)
    {
        AudioClip clip = LoadClip(name);
        if (clip == null) return;

        // Finishing any fade first makes current hold the newest track, so the same-clip check
        // compares against it.
        StopFade();
        if (IsPlayingNow(clip)) return;

        int other = 1 - current;
        sources[other].Stop();
        weights[other] = 0f;

        weights[current] = 1f;
        sources[current].clip = clip;
        ApplyVolume();
        sources[current].Play();
        isPaused = false;
    }

    /// <summary>
    /// 재생 중인 곡은 줄이고 새 곡은 키워서 duration 초 동안 교체
    /// </summary>
    public void CrossFadeBGM(string name, float duration)
    {
        AudioClip clip = LoadClip(name);
        if (clip == null) return;
        if (IsPlayingNow(clip)) return;

        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
        // A paused track drops to weight 0, so the fade starts from silence instead of resuming
        // it.
        if (isPaused)
        {
            sources[current].Stop();
            weights[current] = 0f;
            isPaused = false;
        }

        int prev = current;
        int next = 1 - current;
        sources[next].Stop();
        sources[next].clip = clip;
        weights[next] = 0f;
        ApplyVolume();
        sources[next].Play();

        // current switches before the fade, so IsPlayingNow and StopFade already treat the
        // incoming track as active.
        current = next;
        // Passing the old track's present weight lets an interrupted fade carry on smoothly. If a
        // fade from A to B stopped with B at 0.6, a new fade to C lowers B from 0.6 instead of
        // jumping it to 1.
        fadeCoroutine = StartCoroutine(CrossFadeCoroutine(prev, next, weights[prev], duration));
    }

    IEnumerator CrossFadeCoroutine(int prev, int next, float prevStart, float duration)
    {
        float totalTime = 0f;
        // Unscaled time keeps fades moving while Time.timeScale is 0. A duration of 0 or less
        // skips the loop and jumps straight to the final weights below.
        while (totalTime < duration)
        {
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);
            weights[prev] = prevStart * (1f - ratio);
            weights[next] = ratio;
            ApplyVolume();
            yield return null;
        }

        weights[prev] = 0f;
        weights[next] = 1f;
        ApplyVolume();
        sources[prev].Stop();
        fadeCoroutine = null;
    }

    private void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;

            int other = 1 - current;
            sources[other].Stop();
            weights[other] = 0f;
            if (sources[current].clip != null)
            {
                weights[current] = 1f;
            }
            ApplyVolume();
        }
    }

    public void PauseBGM()
    {
        if (isPaused) return;

        StopFade();
        if (sources[current].isPlaying)
        {
            sources[current].Pause();
            isPaused = true;
        }
    }

    /// <summary>
    /// 일시정지된 곡이 있으면 다시 재생하고 true
    /// </summary>
    public bool UnPauseBGM()
    {
        if (!isPaused) return false;

        sources[current].UnPause();
        isPaused = false;
        return true;
    }
}
