using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's clips; nothing plays while sound is off in GameSettings. mainSource plays the
/// one-shot sounds, audioSource is a second source for delayed ones. While ClampSoundToPlay is on
/// (a deck refresh moves many cards at once) the card sound plays at most once per clampInterval.
/// </summary>
public class SoundController : MonoBehaviour {

    public static SoundController Instance;

    public AudioSource mainSource;
    public AudioSource audioSource;

    public AudioClip buttonForwardSound;
    public AudioClip buttonBackSound;
    public AudioClip UISettingTapSound;
    public AudioClip soundOnSelectingGameMode;
    public AudioClip drawOneCardSound;
    public AudioClip landingOnPileSound;
    public AudioClip invalidMoveSound;
    public AudioClip undoSound;
    public AudioClip outOfMoveButtonPressSound;

    public bool ClampSoundToPlay;
    public float clampInterval = 0.1f;

    private float m_lastCardSoundTime = -1f;

    void Awake() {
        Instance = this;
    }

    public void PlaySound(AudioClip clip, float volume = 1f) {
        if (!GameSettings.SoundOn)
            return;

        mainSource.PlayOneShot(clip, volume);
    }

    public void PlaySoundWithDelay(AudioSource source, AudioClip clip, float delay = 0.1f, float volume = 1f) {
        if (!GameSettings.SoundOn)
            return;

        StartCoroutine(PlaySoundSequence(source, clip, delay, volume));
    }

    IEnumerator PlaySoundSequence(AudioSource source, AudioClip clip, float delay, float volume) {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(clip, volume);
    }

    public void PlayInvalidMoveSound() {
        PlaySound(invalidMoveSound);
    }

    public void PlayDrawOneCardSound(float volume) {
        if (ClampSoundToPlay && Time.time - m_lastCardSoundTime < clampInterval)
            return;

        m_lastCardSoundTime = Time.time;
        PlaySound(drawOneCardSound, volume);
    }
}
