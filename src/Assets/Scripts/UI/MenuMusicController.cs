using UnityEngine;

public class MenuMusicController : MonoBehaviour 
{
	public AudioSource source;

	public AudioClip[] music;
	private int latestTrack;

	void Update ()
	{
		// isPlaying is also false before the first clip, so music starts on the first frame.
		if (!source.isPlaying) 
		{
			PlayNewTrack ();
		}
	}

	public void PlayNewTrack ()
	{
		int currentTrack;
		//Gets a new track every time the music restarts, and makes sure that the same track doesn't get played twice
		do 
		{
			currentTrack = Random.Range (0, music.Length);
		} while (latestTrack == currentTrack && music.Length > 1);

		source.clip = music [currentTrack];
		source.Play ();
		latestTrack = currentTrack;
	}
}
