/*
 * Button handlers that load scenes, resetting timeScale so a scene left from the paused state does
 * not start frozen, and that store the next level in PlayerPrefs before reloading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotoScene : MonoBehaviour {
	Constants cons = new Constants();

	public void LoadTheScene(string _scene){
		Time.timeScale = 1;
		SoundManager.instance.soundTouch();
		SceneManager.LoadScene(_scene);
	}

	public void resetScene(){
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		SoundManager.instance.soundTouch();

	}

	public void nextLevel(){
		PlayerPrefs.SetInt("currentlevel", GameManager.instance.currentLevel + 1);
		resetScene();
	}

	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

}
