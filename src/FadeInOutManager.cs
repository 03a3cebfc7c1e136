/*
 * Drives a full-screen fade overlay from a persistent singleton by animating the alpha of one
 * Image in coroutines. Every starter except FadeInStart ignores the request while isPlaying is
 * set. The coroutines call endCallback when the screen is covered and endCallback2 when the fade
 * ends, clearing each after use. FadeOut leaves the screen covered with isPlaying still set, so
 * until FadeInStart runs, the other starters do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class FadeInOutManager : MonoBehaviour {

	Image fadeImage;
	float time;
	public bool isPlaying;
	public bool isPause;
	public float playTime = 0.5f;
	private float playTime1 = 6.0f;
	public Action endCallback;
	public Action endCallback2;
	public static FadeInOutManager Instance;


	void Awake () {

		// The first instance survives scene loads; any later copy destroys its own game object.
		if( Instance == null)
		{
			Instance = this;
			GameObject.DontDestroyOnLoad(this.gameObject);
		}
		else
		{
    		GameObject.Destroy(this.gameObject);
		}

		fadeImage = transform.FindChild("Canvas/Image").GetComponent<Image>();
	}

	public void FadeFullAction()
	{
		if( isPlaying == true)
			return;
		StartCoroutine ("FullAction");
	}
	public void FadeOutInAction()
	{
		if (isPlaying == true)
			return;
		StartCoroutine ("outinAction");
		
	}

	public void FadeOutInAction2()
	{
		if( isPlaying == true)
			return;
		StartCoroutine("outinAction2");
	}

	IEnumerator FullAction()
	{
		isPlaying = true;
		// KeyListener's flag is raised for the whole sequence and lowered only after endCallback2
		// has run.
		KeyListener.GetClass().isPlaySequence = true;
		Color tempColor = fadeImage.color;

		tempColor.a = 0;
		fadeImage.color = tempColor;

		time = 0;

		// Alpha is lerped towards 1.5, so it reaches 1 two-thirds of the way through: with
		// playTime 0.5 the cover completes after about 0.33 s.
		while( tempColor.a <1.0f)
		{
			time += Time.deltaTime / playTime;
			tempColor.a = Mathf.Lerp(0f, 1.5f, time);
			fadeImage.color = tempColor;
			yield return null;
		}
		if (endCallback != null) {
						endCallback ();
				}

		// A short hold while covered; the fade back starts from 1.5, so the screen stays covered
		// for the first third of playTime.
		yield return new WaitForSeconds (0.1f);
		endCallback = null;
		time = 0;
		while( tempColor.a > 0f)
		{
			time += Time.deltaTime / playTime;
			tempColor.a = Mathf.Lerp(1.5f, 0f, time);
			fadeImage.color = tempColor;
			yield return null;
		}
		if (endCallback2 != null) {
			endCallback2 ();
		}
		endCallback2 = null;
		isPlaying = false;
		KeyListener.GetClass().isPlaySequence = false;

	}

	public void FadeOutStart()
	{
		if( isPlaying == true)
			return;
		StartCoroutine ("FadeOut");
	}
	
	IEnumerator FadeOut()
	{
		isPlaying = true;
		Color tempColor = fadeImage.color;
		
		tempColor.a = 0;
		fadeImage.color = tempColor;
		
		time = 0;
		
		while( tempColor.a <1.0f)
		{
			time += Time.deltaTime / playTime;
			tempColor.a = Mathf.Lerp(0f, 1f, time);
			fadeImage.color = tempColor;
			yield return null;
		}
		if (endCallback != null) {
			endCallback ();
		}
	}
	
	public void FadeInStart()
	{
		StartCoroutine ("FadeIn");
	}
	
	IEnumerator FadeIn()
	{
		// Starts from the image's current alpha, such as the covered state that FadeOut leaves
		// behind.
		Color tempColor = fadeImage.color;	
		yield return new WaitForSeconds (0.1f);
		if (endCallback != null) {
						endCallback ();
				}
		endCallback = null;
		
		time = 0;
		
		while( tempColor.a >0f)
		{
			time += Time.deltaTime / playTime;
			tempColor.a = Mathf.Lerp(1f, 0f, time);
			fadeImage.color = tempColor;
			yield return null;
		}
		if (endCallback2 != null) {
			endCallback2 ();
		}
		endCallback2 = null;
		isPlaying = false;
	}

	IEnumerator outinAction()
	{
		isPlaying = true;

		if (endCallback != null) {
						endCallback ();
				}

		Color tempColor = fadeImage.color;	
		endCallback = null;
		// Jumps straight to covered, then fades out over playTime.
		tempColor.a = 255;
		fadeImage.color = tempColor;
		
		time = 0;
		
		while( tempColor.a > 0f)
		{
			time += Time.deltaTime / playTime;
			tempColor.a = Mathf.Lerp(1.5f, 0f, time);
			fadeImage.color = tempColor;
			yield return null;
		}
		if (endCallback2 != null) {
			endCallback2 ();
		}
		endCallback2 = null;
		isPlaying = false;
	}

	IEnumerator outinAction2()
	{
		isPlaying = true;
		
		if( endCallback != null)
		{
			endCallback();
		}
		
		Color tempColor = fadeImage.color;	
		endCallback = null;
		tempColor.a = 255;
		fadeImage.color = tempColor;
		
		time = 0;
		
		while( tempColor.a > 0f)
		{
			// Same as outinAction, except it uses the fixed 6-second duration and fades from 1.
			time += Time.deltaTime / playTime1;
			tempColor.a = Mathf.Lerp(1f, 0f, time);
			fadeImage.color = tempColor;
			yield return null;
		}

		if( endCallback2 != null)
		{
			endCallback2();
		}
		endCallback2 = null;
		isPlaying = false;
	}
}
