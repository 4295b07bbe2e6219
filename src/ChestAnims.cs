/*
 * Runs the chest-opening screen by showing and hiding CanvasGroups, driving Animator states and
 * rewiring the OpenButton child Button between Main.Open and Main.Take. Main.OpenBut calls
 * ShowCase, and the Open click runs HideCase and then OpenCase. OpenAnim forwards the later steps
 * here. ShowSkin draws a sprite through Main.RandomSkin. The Take click then runs TakeCase, which
 * stores that sprite, drops it from Main.AllSkins and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ChestAnims : MonoBehaviour {

    public Main Main;
    public TextAsset SkinsName;
    public string[] SkinsName1;

    public CanvasGroup CaseIn, CaseG, OpenButton, CloseButton, CaseOpen, BlackCanv, Skin;
    public Text SkinName;

    public AudioSource Player2;
    
	void Start () {
        // Each line is expected as sprite name, comma, display name. Splitting only on '\n' leaves
        // any '\r' at the line end, which the Trim in GetSkinName removes.
        SkinsName1 = SkinsName.text.Split('\n');
	}

    public void TakeCase()
    {
        // Disabling the button first stops a second click from adding the same skin twice.
        AddDisableButton();

        Main.Inventory.Add(Skin.GetComponent<Image>().sprite.name);

        // Dropping the drawn sprite from the pool means Main.RandomSkin cannot draw it again;
        // List.Remove removes only the first matching entry.
        var pool = new List<Sprite>();
        pool.AddRange(Main.AllSkins);
        pool.Remove(Skin.GetComponent<Image>().sprite);
        Main.AllSkins = pool.ToArray();


        var skinStrings = new List<string>();
        foreach(var i in Main.Inventory.Items)
        {
            skinStrings.Add(i.SkinString);
        }
        // Saves the whole inventory, not just the new skin, under the key that Main.LoadGame reads
        // back.
        PlayerPrefsX.SetStringArray("Skins", skinStrings.ToArray());

        OpenButton.GetComponent<Animator>().Play("AddOut");

       

        BlackCanv.GetComponent<Animator>().SetTrigger("Rdy2");
        SkinName.text = string.Empty;

        HideCanv(Skin);
        CaseOpen.GetComponent<Animator>().SetTrigger("Rdy");
    }

    public void HideBlackCanv()
    {
        HideCanv(BlackCanv);
        HideCanv(OpenButton);
    }


    public void HideCase()
    {
        CaseIn.GetComponent<Animator>().Rebind();
        HideCanv(CaseG);
        HideCanv(CaseIn);
        HideCanv(OpenButton);
        HideCanv(CloseButton);
    }

    public void OpenDisableButton()
    {
        OpenButton.GetComponentInChildren<Button>().interactable = false;
        OpenButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
    }

    public void EndAllAnims()
    {
        HideCanv(CaseOpen);
    }

    public void OpenEnableButton()
    {
        // RemoveAllListeners before AddListener leaves a single runtime handler, so repeated calls
        // never stack Main.Open; listeners set in the Inspector are not removed by it.
        OpenButton.GetComponentInChildren<Button>().interactable = true;
        OpenButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        OpenButton.GetComponentInChildren<Button>().onClick.AddListener(Main.Open);
    }

    public void AddDisableButton()
    {
        OpenButton.GetComponentInChildren<Button>().interactable = false;
        OpenButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();

    }

    public void AddEnableButton()
    {
        OpenButton.GetComponentInChildren<Button>().interactable = true;
        OpenButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        // Same wiring as OpenEnableButton but bound to Main.Take, so the button collects the shown
        // skin.
        OpenButton.GetComponentInChildren<Button>().onClick.AddListener(Main.Take);
    }

    public void ShowCase()
    {
        ShowCanv(CloseButton);
        HideCanv(CaseG);
        ShowCanv(CaseIn);
        // Rebind resets the Animator to its defaults so Play restarts CaseIn from its first frame.
        CaseIn.GetComponent<Animator>().Rebind();
        CaseIn.GetComponent<Animator>().Play("CaseIn");
        ShowCanv(OpenButton);
        OpenButton.GetComponent<Animator>().Rebind();
        OpenButton.GetComponent<Animator>().Play("OpenIn");

    }


    public void ContinuePlaying()
    {
        HideCanv(CaseIn);
        ShowCanv(CaseG);
        CaseG.GetComponent<Animator>().Play("CaseG");
        Player2.Play();
    }

    public void OpenCase()
    {
        HideCanv(CaseG);
        ShowCanv(BlackCanv);
        BlackCanv.GetComponent<Animator>().SetTrigger("Rdy0");

        ShowCanv(CaseOpen);
        CaseOpen.GetComponent<Animator>().Rebind();
        CaseOpen.GetComponent<Animator>().Play("Open");

        ShowCanv(OpenButton);
        OpenButton.GetComponent<Animator>().Rebind();
        OpenButton.GetComponent<Animator>().Play("OpenOut");
    }

    public void ContinueOpen()
    {
        BlackCanv.GetComponent<Animator>().SetTrigger("Rdy1");
    }

    public void ShowSkin()
    {
        RandomSkin();

        // Starting fully transparent lets FadeSkin bring the skin in. At 0.01 alpha per 0.02 s
        // wait, that takes about 100 steps, roughly two seconds.
        Skin.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        ShowCanv(Skin);
        StartCoroutine(FadeSkin());
        OpenButton.GetComponent<Animator>().Rebind();
        OpenButton.GetComponent<Animator>().Play("AddIn");
        AddEnableButton();
    }

    private void RandomSkin()
    {
        // Main.RandomSkin also lowers Keys by one, so each shown skin costs a key.
        Skin.GetComponent<Image>().sprite = Main.RandomSkin();
        SkinName.text = GetSkinName(Skin.GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Returns the trimmed text after the comma on the first line whose text before the comma
    /// equals name, or null if no line matches. For the line "a,Alpha" and name "a" it returns
    /// "Alpha".
    /// </summary>
    public string GetSkinName(string name)
    {
        foreach (var skin in SkinsName1)
        {
            if (name == skin.Split(',')[0])
            {
                return skin.Split(',')[1].Trim();
            }
        }
        return null;
    }

    IEnumerator FadeSkin()
    {
        do
        {
            yield return new WaitForSeconds(0.02f);
            Skin.GetComponent<Image>().color = new Color(1.0f,
                                                          1.0f,
                                                          1.0f,
                                                          Skin.GetComponent<Image>().color.a + 0.01f);
        } while (Skin.GetComponent<Image>().color.a< 1f);
    }


    public void ShowCanv(CanvasGroup g)
    {
        // Alpha, interactable and blocksRaycasts change together, so a hidden group neither shows
        // nor catches clicks.
        g.alpha = 1.0f;
        g.interactable = true;
        g.blocksRaycasts = true;
    }

    public void HideCanv(CanvasGroup g)
    {
        g.alpha = 0.0f;
        g.interactable = false;
        g.blocksRaycasts = false;
    }




    void Update () {
		
	}
}
