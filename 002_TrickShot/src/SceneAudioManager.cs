/*
 * Plays a random clip from per-event lists. Start hooks the gymnast's attach and detach, the
 * GameManager's death and coin events, and the static hit events of body parts and ground boxes.
 * Each handler calls PlayRandom, which passes one clip to SoundManager. Hit sounds need a minimum
 * impact force; grunts need a higher force plus a cooldown. OnDestroy unsubscribes from the two
 * static hit events.
 */
using System.Collections.Generic;
using UnityEngine;
using TORDATRA.BrariDex;

public class SceneAudioManager : MonoSingleton<SceneAudioManager>
{
    public List<AudioClip> hopSnd;
    public List<AudioClip> grabSnd;
    public List<AudioClip> fallSnd;
    public List<AudioClip> boxSnd;
    public List<AudioClip> hitSnd;
    public List<AudioClip> gruntSnd;
    public List<AudioClip> coinSnd;

    const float MIN_FORCE_FOR_HIT_SOUND = 2;
    const float MIN_FORCE_FOR_GRUNT_SOUND = 10;
    const float TIME_BETWEEN_GRUNTS = 1f;
    /// <summary>
    /// Starting at float.MinValue lets the first grunt pass the cooldown test whatever the current
    /// time.
    /// </summary>
    float lastGruntTime = float.MinValue;

    void Start()
    {
        GameManager.instance.gymnast.OnDetach += OnDetach;
        GameManager.instance.gymnast.OnAttach += OnAttach;
        GameManager.instance.OnDie += OnDie;
        GameManager.instance.OnCoinCaught += OnCoinCaught;
        GymnastBodyPartCollider.OnHit += OnGymnastRagdollHit;
        GroundBox.OnBoxHit += OnBoxHit;
    }

    private void OnDestroy()
    {
        GymnastBodyPartCollider.OnHit -= OnGymnastRagdollHit;
        GroundBox.OnBoxHit -= OnBoxHit;
    }

    void OnCoinCaught()
    {
        PlayCoinSound();
    }

    public void PlayCoinSound()
    {
        PlayRandom(coinSnd);
    }

    void OnGymnastRagdollHit(float force)
    {
        if (force >= MIN_FORCE_FOR_HIT_SOUND) {
            PlayRandom(hitSnd);
        }
        // Example: force 12 at 5.0 s, with the last grunt at 4.5 s, plays a hit but no grunt,
        // since 5.0 < 4.5 + 1. realtimeSinceStartup ignores timeScale.
        if (force >= MIN_FORCE_FOR_GRUNT_SOUND && Time.realtimeSinceStartup >= lastGruntTime + TIME_BETWEEN_GRUNTS) {
            PlayRandom(gruntSnd);
            lastGruntTime = Time.realtimeSinceStartup;
        }
    }

    void OnBoxHit(float force)
    {
        if (force >= MIN_FORCE_FOR_HIT_SOUND) {
            PlayRandom(boxSnd);
        }
    }

    void OnDie()
    {
        PlayRandom(fallSnd);
    }

    void OnAttach(Bar obj)
    {
        PlayRandom(grabSnd);
    }

    void OnDetach(Bar obj)
    {
        PlayRandom(hopSnd);
    }

    public void PlayRandom(List<AudioClip> audioClips, bool overridePreviousSound = true, float pitch = 1, bool shouldLoop = false, bool primarySFX = true)
    {
        // A null or empty list plays nothing. The int Random.Range excludes its maximum, so the
        // index runs from 0 to Count - 1.
        if (audioClips != null && audioClips.Count > 0) {
            SoundManager.instance.PlaySfx(audioClips[Random.Range(0, audioClips.Count)], overridePreviousSound: overridePreviousSound, pitch: pitch, shouldLoop: shouldLoop, primarySFX: primarySFX);
        }
    }
}
