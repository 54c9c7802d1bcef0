/*
 * Runs a level in the gameplay scene. On start it plays gameplay music and starts the timer with
 * the selected level's time. On a win or a loss it schedules the matching result screen one second
 * later, and winning the highest unlocked level raises the unlock count by one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class LevelsData
{
    public int levelTime = 0;
}

public class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Indexed by level number minus one, so level 1 reads levels[0]; there must be an entry for
    /// every selectable level.
    /// </summary>
    [SerializeField]
    LevelsData[] levels;

    private static GamePlayController _controller;
    public static GamePlayController SharedInstance
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        if (_controller == null)
        {
            _controller = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    private void Start()
    {
        AudioManager.SharedInstance.PlayGamePlayBGSound();
        //Initialilize the level for play
        InitLevel();
        StartLevel();
    }

    public void InitLevel()
    {
        LevelsData currLevelData = levels[UIManager.SharedInstance.CurrentSelectedLevel-1];
    }

    public void StartLevel()
    {
        TimeController.SharedInstance.StartTimer(levels[UIManager.SharedInstance.CurrentSelectedLevel - 1].levelTime);
    }

    #region GAME_WIN
    public void OnGameWin()
    {
        Debug.Log("Level Cleared! Perform level clear related work here...");

        // The next level opens on clearing the newest unlocked one: with 5 unlocked, clearing
        // level 5 makes it 6, while clearing level 3 changes nothing.
        if (UIManager.SharedInstance.CurrentSelectedLevel == UIManager.SharedInstance.UnlockedLevelNumber)
        {
            UIManager.SharedInstance.UnlockedLevelNumber++;
        }

        // Cancelling first stops repeated win calls within the one-second delay from showing the
        // screen twice.
        CancelInvoke("ShowLevelClear");
        Invoke("ShowLevelClear", 1f);
    }
    #endregion //GAME_WIN

    #region GAME_LOST
    public void OnGameLose()
    {
        Debug.Log("Level Failed! Perform level failed reated work here...");

        CancelInvoke("ShowLevelFailed");
        Invoke("ShowLevelFailed", 1f);
    }
    #endregion //GAME_LOST

    #region UTILITY_FUNCTIONS 
    void ShowLevelClear()
    {
        UIManager.SharedInstance.ShowLevelClear();
    }

    void ShowLevelFailed()
    {
        UIManager.SharedInstance.ShowLevelFailed();
    }
    #endregion //UTILITY_FUNCTIONS
}
