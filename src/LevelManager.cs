/*
 * Holds each level's obstacle prefabs and background sprites, reached through a static instance
 * set in Awake.
 */
using UnityEngine;

public partial class LevelManager : MonoBehaviour {

	public static LevelManager instance{get;set;}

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
