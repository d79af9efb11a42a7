/*
 * Runs one level: picks the background and obstacle prefabs, keeps spawning obstacles ahead of the
 * player, counts souls and handles pause, completion and game over. Start must call ApplyLevel
 * before tinhLengVatCan, because the widths are read from vatcanPrefab. FixedUpdate then spawns
 * obstacles and, once isGameover is set by PlayerControl, waits dieDelay seconds before showing
 * the game-over panel once. The best score is kept in PlayerPrefs under "best".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public bool isUse_LeaderBoard;

	public GameObject uiPanel;
	public static GameManager instance {get;set;}
	public Text txtSouls;
	public Text txtBest;

	public GameObject gameoverPanel;
	public Text txtScore_gameover;
	public Text txtBest_gameover;

	public GameObject pausePanel;
	public Animator aniCoinFlash;
	public int score;

	/// <summary>
	/// Gap left between consecutive obstacles, in world units.
	/// </summary>
	public float lengDelta; 
	float[] vatcanleng;
	public float distanceToSpawn;
	/// <summary>
	/// World x of the right edge of the last spawned obstacle.
	/// </summary>
	float lastSpawnPos;

	public bool isGameover;
	/// <summary>
	/// Latch that keeps gameOver from running again after the delay has elapsed.
	/// </summary>
	bool applyGameover;
	float dieDelay = 1;
	float dieTimer;

	public GameObject completePanel;
	public bool isGameComplete;

	public int currentLevel;
	public SpriteRenderer sptrBG;
	public Transform playerPos;

	GameObject[] vatcanPrefab;
	int vatcanIndex;
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	void Start () {
		if(Constants.Anti_Crack_Bundle != Application.identifier){
			Destroy(gameObject);
		}
		if(UnityAds.instance == null){
			Instantiate(Resources.Load("AdsControl"));
		}

		Physics2D.IgnoreLayerCollision(8, 8, true);
		Physics2D.IgnoreLayerCollision(10, 0, true);
		Physics2D.IgnoreLayerCollision(10, 8, true);
		Physics2D.IgnoreLayerCollision(10, 9, true);
		Physics2D.IgnoreLayerCollision(10, 10, true);
		Physics2D.IgnoreLayerCollision(10, 11, true);

		lastSpawnPos = 0;
		txtSouls.text = "0";
		txtBest.text = "Best: "+PlayerPrefs.GetInt("best").ToString();
		vatcanIndex = 0;

		ApplyLevel();
		tinhLengVatCan();
	}
	
	void FixedUpdate () {
		taoVatCan();
		activeGameOver();
	}

	void ApplyLevel(){
		currentLevel = 1;
		// Always uses the first entry of myLevelList, with a random background from its sprBG
		// array.
		int id = Random.Range(0, LevelManager.instance.myLevelList[currentLevel - 1].sprBG.Length);
		sptrBG.sprite = LevelManager.instance.myLevelList[currentLevel - 1].sprBG[id];
		vatcanPrefab = LevelManager.instance.myLevelList[currentLevel - 1].obstaclePrefab;
	}

	void taoVatCan(){
		// Spawns at most one obstacle per fixed step, whenever the last spawn edge is less than
		// distanceToSpawn ahead of the player.
		float dis = lastSpawnPos - playerPos.position.x;
		if(dis < distanceToSpawn){
			// Centers the prefab half its width past the gap: with lastSpawnPos 10, lengDelta 2
			// and width 6, x is 15 and the new edge is 18.
			float x = lastSpawnPos + lengDelta + vatcanleng[vatcanIndex] / 2;
			Vector3 pos = new Vector3(x, 0, 0);
			GameObject Prefab_Clone = Instantiate(vatcanPrefab[vatcanIndex], pos, Quaternion.identity);
			Prefab_Clone.transform.parent = transform;

			lastSpawnPos = x + vatcanleng[vatcanIndex] / 2;
			// The first obstacle is always index 0; later picks start from index 1, since the int
			// Random.Range excludes its maximum.
			vatcanIndex = Random.Range(1, vatcanPrefab.Length);
		}
	}

	void tinhLengVatCan(){
		vatcanleng = new float[vatcanPrefab.Length];
		for (int i = 0; i < vatcanPrefab.Length; i++)
		{
			// Width is taken from the first child's SpriteRenderer bounds.
			vatcanleng[i] = vatcanPrefab[i].transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x;
		}
	}

	public void resetGame(){
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void addSouls(){
		SoundManager.instance.soundNewRecord();
		aniCoinFlash.Play("flash");
		score++;
		txtSouls.text = score.ToString();
	}

	void activeGameOver(){
		if (!isGameover||applyGameover){
			return;
		}

		dieTimer += Time.deltaTime;
		if (dieTimer >= dieDelay){
			applyGameover = true;
			gameOver();
		}
	}

	void gameOver(){
		SoundManager.instance.GetComponent<AudioSource>().Stop();
		SoundManager.instance.soundGameover();
		uiPanel.SetActive(false);
		gameoverPanel.SetActive(true);
		txtScore_gameover.text = score.ToString();
		txtBest_gameover.text = PlayerPrefs.GetInt("best").ToString();
		// The old best is shown before it is overwritten, and the leaderboard input opens only on
		// a new record.
		if (PlayerPrefs.GetInt("best") < score){
			PlayerPrefs.SetInt("best", score);
			if(isUse_LeaderBoard == true){
				Submit_Leaderboard.instance.Panel_Input.SetActive(true);
			}
		}
		UnityAds.instance.ShowNormalAd();
	}

	public void gameComplete(){
		GameObject.Find("SoundManager").transform.GetChild(0).GetComponent<AudioSource>().Stop();
		SoundManager.instance.soundVictory();
		uiPanel.SetActive(false);
		completePanel.SetActive(true);
		isGameComplete = true;
		PlayerControl.instance.myAni.Play("idle");
		PlayerControl.instance.myAni.SetFloat("V", 0);
	}

	public void pauseGame(){
		// With timeScale 0 FixedUpdate stops, so spawning and the game-over timer halt while
		// paused.
		Time.timeScale = 0;
		uiPanel.SetActive(false);
		pausePanel.SetActive(true);
	}

	public void resumeGame(){
		Time.timeScale = 1;
		uiPanel.SetActive(true);
		pausePanel.SetActive(false);
	}
}
