using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects and the music under Resources/Sounds, following the saved settings.
/// </summary>
public class SoundManager : ISingleton<SoundManager>
{
	public string[] soundNames = new string[] { "button", "coin", "collide", "jump", "jumpslow", "glass1", "glass2", "result", "shot" };

	public string bgmName = "bgm";

	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	AudioSource bgmSource;

	AudioSource soundSource;

	public void Init()
	{
		foreach (string soundName in soundNames)
		{
			clips[soundName] = Resources.Load<AudioClip>("Sounds/" + soundName);
		}

		soundSource = gameObject.AddComponent<AudioSource>();
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/" + bgmName);
		bgmSource.loop = true;

		UpdateBGM();
	}

	/// <summary>
	/// Starts or stops the music as the saved music setting says.
	/// </summary>
	public void UpdateBGM()
	{
		if (Record.GetBGM() > 0)
		{
			if (!bgmSource.isPlaying)
			{
				bgmSource.Play();
			}
		}
		else
		{
			bgmSource.Stop();
		}
	}

	public void PlaySound(string soundName)
	{
		if (Record.GetSound() > 0)
		{
			soundSource.PlayOneShot(clips[soundName]);
		}
	}

	/// <summary>
	/// Drops the music to GameManager.bgmMinVolumeWhenEndGame, and after time brings it back over
	/// bgmResumeTime.
	/// </summary>
	public void PauseBGMandPlayBGM(float time)
	{
		StartCoroutine(ResumeBGM(time));
	}

	IEnumerator ResumeBGM(float time)
	{
		float minVolume = ISingleton<GameManager>.Instance.bgmMinVolumeWhenEndGame;
		float resumeTime = ISingleton<GameManager>.Instance.bgmResumeTime;

		bgmSource.volume = minVolume;
		Debug.Log("[music] volume " + minVolume);

		yield return new WaitForSeconds(time);

		float currTime = 0f;
		while (currTime < resumeTime)
		{
			currTime += Time.deltaTime;
			bgmSource.volume = minVolume + (1f - minVolume) * Mathf.Min(currTime / resumeTime, 1f);
			yield return null;
		}

		Debug.Log("[music] volume " + bgmSource.volume);
	}
}
