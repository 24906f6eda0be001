using Inventory;
using App;
using App.Avatars;
using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a long note's sound over its remaining time. The fade rate comes from the processor's
/// track speed at Start.
/// </summary>
class MBMarkStarHitLong : MonoBehaviour
{
  private float _fadeTime;

  private float _inverseFadeTime;

  private AudioSource _audio;

  private float _leftTime;

  private void Start()
  {
    StarDanceProcessor processor = StarDanceProcessor.GetInstance();
    _fadeTime = processor.FadeOutTime();
    // A fade time of zero would make this rate infinite.
    _inverseFadeTime = 1f / _fadeTime;
  }

  private void OnEnable()
  {
    // Registers with the local player while enabled. OnDisable unregisters and mutes the audio.
    LocalPlayer.GetInstance().Carry(gameObject, 9.5f);
  }

  private void OnDisable()
  {
    LocalPlayer.GetInstance().StopCarrying(gameObject);
    audio.enabled = false;
  }

  /// <summary>
  /// Lowers the volume by inverseFadeTime each second.
  /// </summary>
  private IEnumerator _FadeOutAudioRoutine()
  {
    while (_leftTime > 0f)
    {
      _audio.volume -= _inverseFadeTime * Time.deltaTime;
      // _leftTime is decremented each frame, so the loop ends when the remaining time runs out.
      // It also stops when the coroutine is stopped, for example by disabling the object.
      _leftTime -= Time.deltaTime;
      yield return null;
    }
  }

  public void FadeOutAudio(Mark mark)
  {
    GameClock instance = GameClock.GetInstance();
    // Ticks left until the note's end: position + length - now. Example: 2000 + 800 - 2500 = 300.
    int num = ((ChartMark)mark).GetPosition() + ((ChartMark)mark).GetLength() - instance.DeltaTime;
    // Notes already past their end get no sound.
    if (num <= 0)
    {
      return;
    }
    // Converts the remaining ticks to seconds through the clock.
    _leftTime = instance.BeatsToSeconds(num);
    _audio = audio;
    _audio.enabled = true;
    _audio.volume = VolumeSettings.GetVolume();
    StartCoroutine(_FadeOutAudioRoutine());
  }
}
