/*
 * Reads the highest unlocked level from PlayerPrefs, treating a missing or lower value as 1. Hides
 * the lock objects for levels 1 up to it, and loads Main with a level parsed from a button's text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLevelManager : MonoBehaviour {

	public GameObject[] levelLocks;

	private int maxlevel;
	// Use this for initialization
	void Start () {
		maxlevel = PlayerPrefs.GetInt("maxlevel");
		if(maxlevel < 1){
			maxlevel = 1;
			PlayerPrefs.SetInt("maxlevel", 1);
		}
		unlock();
	}
	
	void unlock () {
		for (int i = 1; i <= maxlevel; i++)
		{
			if(i <= maxlevel){
				levelLocks[i - 1].SetActive(false);
			}else{
				levelLocks[i - 1].SetActive(true);
			}
		}
	}

	public void btnSelect(Text _level)
	{
		int x = int.Parse(_level.text);
		if(x <= maxlevel){
			PlayerPrefs.SetInt("currentlevel", x);
			SceneManager.LoadScene("Main");
		}
	}
}
