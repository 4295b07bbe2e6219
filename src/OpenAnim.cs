/*
 * Passes each of its four public calls straight to the matching method on the assigned ChestAnims.
 */
using UnityEngine;

public class OpenAnim : MonoBehaviour {

    public ChestAnims ChestAnims;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void OpenHide()
    {
        ChestAnims.EndAllAnims();
    }

    public void BlackHide()
    {
        ChestAnims.HideBlackCanv();
    }

    public void Continue()
    {
        ChestAnims.ContinueOpen();
    }

    public void ShowSkin()
    {
        ChestAnims.ShowSkin();
    }

}
