using UnityEngine;
using DigitalRuby.SoundManagerNamespace;

/// <summary>
/// The sound effects on the camera: index i is child i of the scene's "Sound" object.
/// </summary>
public class SoundMn : MonoBehaviour {

	public AudioSource[] SoundAudioSources;

	public void PlaySound(int index) {
		SoundAudioSources[index].PlayOneShotSoundManaged(SoundAudioSources[index].clip);
	}

	public void StopSound(int index) {
		SoundAudioSources[index].StopSoundManaged();
	}
}
