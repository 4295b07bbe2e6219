/*
 * Switches the button between two looks. Enable shows Sprites[0] and allows clicks, Disable shows
 * Sprites[1] and blocks them; the Main.Keys setter calls both.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenButton : MonoBehaviour {

    public Sprite[] Sprites;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Disable()
    {
        GetComponent<Image>().sprite = Sprites[1];
        GetComponent<Button>().interactable = false;
    }

    public void Enable()
    {
        GetComponent<Image>().sprite = Sprites[0];
        GetComponent<Button>().interactable = true;
    }
}
