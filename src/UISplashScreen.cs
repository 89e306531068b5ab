/*
 * Keeps the splash screen alive across scene loads and fills its progress bar from Director's
 * async load each frame until the main scene reports loaded. It then starts the transition
 * animation, and DestroySplashScreen removes the object afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISplashScreen : MonoBehaviour {

	private const string isTransitioningName = "isTransitioning";

	public Animator transitionAnim;
	public Text loadingSpinner;
	public Image progressBar;

	private void Awake() {
		DontDestroyOnLoad(this);
	}

	private IEnumerator Start() {
		while(!Director.mainSceneLoaded) {
			if(Director.asyncLoading != null) {
				progressBar.fillAmount = Director.asyncLoading.progress;
			}
			// Yielding a plain value resumes the coroutine on the next frame, so the bar refreshes
			// once per frame.
			yield return false;
		}

		StartTransitionToMain();
	}

	public void StartTransitionToMain() {
		transitionAnim.SetBool(isTransitioningName, true);
	}

	/**
	 * Destroy the gameObject that this script is attached to
	 * */
	public void DestroySplashScreen() {
		Destroy(gameObject);
	}
}
