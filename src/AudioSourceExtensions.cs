using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// This class is used to provided AudioSource specific extensions.
/// </summary>
public static class AudioSourceExtensions
{

    #region Static Private Variables

    /// <summary>
    /// One flag shared by every AudioSource, so pausing any source holds back the completion
    /// callbacks of all playAudio loops until ResumeAudio runs on any source.
    /// </summary>
    private static bool hasPaused = false;

    #endregion //Static Private Variables

    #region Static Public Methods

    /// <summary>
    /// Method is used to play an audio source with a callback at the end
    /// </summary>
    /// <param name="audioSource">Audio source that is invoking the extension method</param>
    /// <param name="onComplete">Callback that will be called when the audio source has finished</param>
    public static IEnumerator playAudio(this AudioSource audioSource, Action onComplete)
    {
        audioSource.Play();
        // isPlaying goes false while paused, so hasPaused keeps the loop waiting; without it a
        // pause would fire onComplete early.
        while (audioSource.isPlaying || hasPaused)
        {
            // Checks once per frame, so onComplete runs on the first frame after playback ends,
            // not at the exact end of the clip.
            yield return null;
        }
        if (onComplete != null) onComplete();
    }

    /// <summary>
    /// Method is used to play an audio source, with a specified clip, and with a callback at the end
    /// </summary>
    /// <param name="audioSource">Audio source that is invoking the extension method</param>
    /// <param name="clip">Clip that will play on the audio source</param>
    /// <param name="onComplete">Callback that will be called when the audio source has finished</param>
    public static IEnumerator playAudio(this AudioSource audioSource, AudioClip clip, Action onComplete)
    {
        audioSource.clip = clip;
        audioSource.Play();
        while (audioSource.isPlaying || hasPaused)
        {
            yield return null;
        }
        if (onComplete != null) onComplete();
    }

    /// <summary>
    /// Method is used to play an audio source, with a specified WWW clip, and with a callback at the end
    /// </summary>
    /// <param name="audioSource">Audio source that is invoking the extension method</param>
    /// <param name="www">WWW clip that will play on the audio source</param>
    /// <param name="onComplete">Callback that will be called when the audio source has finished</param>
    public static IEnumerator playAudio(this AudioSource audioSource, WWW www, Action onComplete)
    {
        if (www != null)
        {
            // Arguments are threeD false and stream true, so the clip may start playing before the
            // download has finished.
            audioSource.clip = www.GetAudioClip(false, true);
            audioSource.Play();
            while (audioSource.isPlaying || hasPaused)
            {
                yield return null;
            }
            if (onComplete != null) onComplete();
        }
        else
        {
            // A null WWW plays nothing but still waits one frame, so onComplete always runs after
            // the caller resumes, never inside the same frame.
            yield return null;
            if (onComplete != null) onComplete();
        }
    }

    /// <summary>
    /// Method is used to pause the audio source
    /// </summary>
    /// <param name="audioSource">AudioSource invoking the extension method</param>
    public static void PauseAudio(this AudioSource audioSource)
    {
        // Set before Pause so a waiting loop never sees isPlaying false with the flag still clear.
        hasPaused = true;
        audioSource.Pause();
    }

    /// <summary>
    /// Method is used to play the audio source from its current time position
    /// </summary>
    /// <param name="audioSource">AudioSource invoking the extension method</param>
    public static void ResumeAudio(this AudioSource audioSource)
    {
        hasPaused = false;
        // Play on a paused source continues from where it stopped rather than restarting the clip.
        audioSource.Play();
    }

    #endregion //Static Public Methods
}
