// Stand-in for the movie-player plug-in's MediaPlayerCtrl: the intro movie "plays" for one second of game time
// after Start, then OnEnd is raised.
using System.Collections;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoEnd();

	public VideoEnd OnEnd;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		if (OnEnd != null)
			OnEnd();
	}
}
