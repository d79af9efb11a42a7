using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public int currentLevel;
    public List<myLevel> myLevelList;

    public static LevelManager instance { get; set; }



    /// <summary>
    /// Each Awake overwrites instance, so the last loaded LevelManager wins.
    /// </summary>
    private void Awake() {
        instance = this;
       
    }


    // Start is called before the first frame update
    void Start()
    {
        // Throws if myLevelList is empty or unassigned; it needs at least one entry in the
        // Inspector.
        print(myLevelList[0].level);
    }

}
