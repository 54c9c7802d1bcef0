/*
 * Highlights the selected page by scaling it to 1.1 and shrinking the previous one to 0.8.
 */
using UnityEngine;

public class StageSelection : MonoBehaviour {

    [SerializeField]
    private RectTransform[] characterPages;
    public int selected;

    #region Mono
    void Start () {
        for (var i = 0; i < characterPages.Length; i++)
            characterPages [i].pivot = Vector2.one * 0.5f;
        // Selects index 1 at start, so characterPages needs at least two entries.
        OnCharacterSelectionChanged(1);
    }
    #endregion

    public void OnCharacterSelectionChanged (int selectedChar) {
        characterPages[selected].localScale = Vector3.one * 0.8f;
        characterPages[selectedChar].localScale = Vector3.one * 1.1f;
        selected = selectedChar;
    }
}
