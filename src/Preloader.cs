/*
 * Loads sceneToLoad additively with time frozen, checks it every 0.1 real seconds until done, then
 * restores timeScale; Desrtoy unloads the "Preloader" scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour 
{
	Animator ani;
	public string sceneToLoad;
	private bool isLoaded;

	void Awake ()
	{
		ani = gameObject.GetComponent <Animator> ();
	}

	private void Load()
	{
		AsyncOperation ao = SceneManager.LoadSceneAsync (sceneToLoad, LoadSceneMode.Additive);
		StartCoroutine (CheckLoaded (ao));
		Time.timeScale = 0;
	}

	public void Desrtoy() 
	{
		SceneManager.UnloadSceneAsync("Preloader");
	}

	private IEnumerator CheckLoaded(AsyncOperation ao)
	{
		// A realtime wait is needed because timeScale is 0, and a scaled wait would never finish.
		yield return new WaitForSecondsRealtime (0.1f);
		if (ao.isDone) 
		{
			if(!isLoaded)
				FinishLoading();
		}
		else 
		{
			StartCoroutine(CheckLoaded(ao));
		}
	}

	private void FinishLoading()
	{
		isLoaded = true;
		Time.timeScale = 1;
	}
}
