using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class LevelManager : MonoBehaviour
{
    public int currentLevel;

    // Start is called before the first frame update
    void Start()
    {
        // Throws if myLevelList is empty or unassigned; it needs at least one entry in the
        // Inspector.
        print(myLevelList[0].level);
    }

}
