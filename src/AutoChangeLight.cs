/*
 * Every three seconds, starting one second after Start, tweens this object's color through iTween
 * toward a random entry of the color array, which must not be empty.
 */
using UnityEngine;

public class AutoChangeLight : MonoBehaviour {
    public Color[] color;
    public Color a=new Color();
    public Color b=new Color();
    private float starttime;
    public Light light;
    // Use this for initialization
    void Start () {
        // InvokeRepeating finds the method by its name string, so renaming ColorChange stops these
        // calls.
        InvokeRepeating("ColorChange", 1, 3.0f);
        starttime = Time.time;
    }
	
    void changeColor()
    {
        a = color[Random.Range(0, color.Length)];
        float rate = Mathf.Sin(Time.time - starttime);
        light.color = Color.Lerp(a, b, rate);
        b = color[Random.Range(0, color.Length)];
    }
    void ColorChange()
    {
        iTween.ColorTo(gameObject, color[Random.Range(0, color.Length)], 1);
    }
}
