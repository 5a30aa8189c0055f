// Stand-in for the sound manager: no audio; it prints the name of each sound played.
using UnityEngine;

public static class SoundManager
{
	public static void PlaySFX(string name) { Debug.Log("Sound: " + name); }
	public static void PlaySFX(string name, bool loop, float delay, float volume) { PlaySFX(name); }
}
