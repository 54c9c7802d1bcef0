/*
 * Tracks menu screens as a stack in which the top screen's GameObject is the one left active. The
 * Escape key either pops that stack or, in scenes past build index 1, toggles pause. Pushing hides
 * the current top before showing the new screen. Popping the last remaining screen opens the exit
 * dialog instead of emptying the stack. The surviving instance holds the stack for the whole
 * session.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackStackController : MonoBehaviour {

    private static BackStackController _instance;
    public static BackStackController SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BackStackController();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Created in the surviving instance's Awake; Push, Pop and Replace calls assume it already
    /// exists.
    /// </summary>
    Stack<GameObject> menuStack;

    void Awake ()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            menuStack = new Stack<GameObject>();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CrossPromoManager.SharedInstance.IsMoreGamesDisplayed())
            {
                return;
            }

            // Build indices 0 and 1 are treated as menu scenes; for example, index 2 sends Escape
            // to the pause toggle instead.
            if (SceneManager.GetActiveScene().buildIndex <= 1)
            {
                PopScene();
            }
            else
            {
                UIManager.SharedInstance.ToggleGamePause();
            }                                   
        }
    }

    public void PushScene(GameObject newMenuGO)
    {
        if (menuStack.Count > 0)
        {
            var old_go = menuStack.Peek();
            old_go.SetActive(false);
        }
        newMenuGO.SetActive(true);
        menuStack.Push(newMenuGO);
    }

    public void PopScene()
    {
        if (menuStack.Count <= 0)
            return;
        if (menuStack.Count > 1)
        {
            var removed_go = menuStack.Pop();
            var next_go = menuStack.Peek();
            removed_go.SetActive(false);
            next_go.SetActive(true);
        }
        else
        {
            UIManager.SharedInstance.ToggleExitDialog();
        }
    }

    public void ReplaceAllWithScene(GameObject menuGO)
    {
        if (menuStack.Count > 0)
        {
            var old_go = menuStack.Peek();
            old_go.SetActive(false);
        }
        menuGO.SetActive(true);
        // Clearing after the show leaves the new screen as the single stacked entry, so the next
        // Pop opens the exit dialog.
        menuStack.Clear();
        menuStack.Push(menuGO);
    }

    public void Replace(GameObject menuGo)
    {
        if (menuStack.Count > 0)
        {
            var old_go = menuStack.Peek();
            old_go.SetActive(false);
        }

        menuStack.Clear();

        menuGo.SetActive(true);
        menuStack.Push(menuGo);
    }
}
