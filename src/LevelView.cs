/*
 * Drives one button in the level-select grid, taking its level number from the GameObject's name.
 * The button is clickable and shows its number when the level is within the unlocked count.
 * Clicking an unlocked level records it as the current level and advances from the levels menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelView : MonoBehaviour
{
    [SerializeField]
    private Text levelNumberLabel;

    private int levelNumber; 
    private Button button;

    private void Awake()
    {
        // The name must be digits alone, such as "3"; a name like "Level3" makes int.Parse throw.
        levelNumber = int.Parse(transform.name);
        button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        if (levelNumber <= UIManager.SharedInstance.UnlockedLevelNumber)
        {
            button.interactable = true;
            levelNumberLabel.gameObject.SetActive(true);
        }
        else
        {
            button.interactable = false;
            levelNumberLabel.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        levelNumberLabel.text = levelNumber.ToString();
    }

    public void OnLevelSelected()
    {
        AudioManager.SharedInstance.PlayLevelButtonSound();
        Debug.Log("Level: " + levelNumber + " is selected.");        

        //If selected level is unlocked then start the game
        if (UIManager.SharedInstance.UnlockedLevelNumber >= levelNumber)
        {
            UIManager.SharedInstance.CurrentSelectedLevel = levelNumber;
            //Start the game
            UIManager.SharedInstance.OnLevelsMenuNextClicked();
        }
    }

    public void UpdateLockedStatus()
    {
        // Reruns the lock check without toggling the object, for example after all levels are
        // unlocked.
        OnEnable();
    }
}
