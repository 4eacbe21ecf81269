/*
 * Plays short game and menu sounds through this object's AudioSource. Each public method fires one
 * clip as a one-shot at a fixed volume, so sounds can overlap; other scripts reach it by finding
 * the object tagged Audio.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip GetMoneySnd,NoMoneySnd,BuySnd,AddSnd,MenuButtonSnd,MissionStartSnd,WastedSnd;

	AudioSource _audio;

	void Start()
	{
		_audio = GetComponent<AudioSource> ();
	}

	public void GetMoney()
	{
		_audio.PlayOneShot (GetMoneySnd, 0.5f);
	}
	public void NoMoney()
	{
		_audio.PlayOneShot (NoMoneySnd, 0.5f);
	}
	public void Buy()
	{
		_audio.PlayOneShot (BuySnd, 0.5f);
	}
	public void Add()
	{
		_audio.PlayOneShot (AddSnd, 0.6f);
	}

	public void MenuButton()
	{
		_audio.PlayOneShot (MenuButtonSnd, 0.5f);
	}
	public void MissionStart()
	{
		_audio.PlayOneShot (MissionStartSnd, 0.5f);
	}


	public void Wasted()
	{
		_audio.PlayOneShot (WastedSnd, 0.9f);
	}
}
