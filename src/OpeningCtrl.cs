using System;
using System.Collections;
using UnityEngine;

/// <summary>The Opening scene: puts OpeningTop up as the root screen and plays the opening movie once.</summary>
public class OpeningCtrl : MonoBehaviour
{
	/// <summary>The movie's length in game time; the picture is the renderer's part.</summary>
	public const float MovieLength = 1f;

	private bool moviePlayed;

	public bool IsNeedMoviePlay { get { return !moviePlayed; } }

	/// <summary>True while the movie plays.</summary>
	public bool IsMovieCtrl { get; private set; }

	private void Start()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Startup/OpeningTop", null, CategoryEnum.Opening, null);
	}

	public void MovieReadyCheck(Action onReady)
	{
		onReady();
	}

	public void MoviePlay(GameObject screen)
	{
		moviePlayed = true;
		StartCoroutine(PlayMovie());
	}

	private IEnumerator PlayMovie()
	{
		IsMovieCtrl = true;
		for (float end = Time.time + MovieLength; Time.time < end;)
		{
			yield return null;
		}
		IsMovieCtrl = false;
	}
}
