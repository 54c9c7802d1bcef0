/*
 * Shows one of two combo children of the 6-Button-Group object based on the saved "combo"
 * preference (1 shows child 4, 2 shows child 5, 0 hides both), and hides that child again when the
 * component is disabled.
 */
using UnityEngine;
using UnityEngine.UI; //bring in UI
using UnityEngine.SceneManagement; //bring in scene management
using System.Linq; //bring in Linq (for searching)



public class EnableCombo : MonoBehaviour
{
    bool enablecombo;
    GameObject obj;
    


    void Start()
    {
        // Start must run before OnDisable, which reuses this reference.
        obj = GameObject.Find("6-Button-Group");
        Debug.Log(obj.name + obj.GetComponentInChildren<Image>().name);
        // GetInt gives 0 for a missing key, so an unset preference hides both children; any other
        // value leaves them unchanged.
        if (PlayerPrefs.GetInt("combo") == 1)
        {
            Debug.Log("On");
            obj.transform.GetChild(4).gameObject.SetActive(true);
            obj.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("combo") == 2)
        {
            Debug.Log("On 2");
            obj.transform.GetChild(5).gameObject.SetActive(true);
            obj.transform.GetChild(4).gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("combo") == 0)
        {

            obj.transform.GetChild(5).gameObject.SetActive(false);
            obj.transform.GetChild(4).gameObject.SetActive(false);

        }
    }       
   /// <summary>
   /// Only the child that matches the current preference is hidden.
   /// </summary>
   void OnDisable()
    {
        if (PlayerPrefs.GetInt("combo") == 1)
        {
            Debug.Log("On");
            obj.transform.GetChild(4).gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("combo") == 2)
        {
            Debug.Log("On 2");
            obj.transform.GetChild(5).gameObject.SetActive(false);
        }
      
    }

    public void SelectCombo ()
    {
    }
}
