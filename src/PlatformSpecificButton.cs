/*
 * Leaves this object active when enableAndroid is set and deactivates it as soon as it is enabled
 * otherwise.
 */
using UnityEngine;

public class PlatformSpecificButton : MonoBehaviour
{
    [SerializeField] private bool enableAndroid = false;
    [SerializeField] private bool enableApple = true;    

    void OnEnable()
    {
        this.gameObject.SetActive(enableAndroid);
    }    
}
