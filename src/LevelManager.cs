using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager instance{get;set;}

	/// <summary>
	/// GameManager reads entry level - 1. Each entry needs non-empty sprBG and obstaclePrefab
	/// arrays.
	/// </summary>
	public myLevel[] myLevelList;

	void Awake()
	{
		instance = this;
	}
}

[System.Serializable]
public class myLevel{
	public int level;
	public GameObject[] obstaclePrefab;
	public Sprite[] sprBG;


}
