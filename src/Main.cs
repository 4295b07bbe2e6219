/*
 * Holds the game state and the chest button handlers: a key count mirrored to KeysText, the
 * OpenButton and PlayerPrefs, the pool of undrawn sprites in AllSkins, and the Inventory. Start
 * grants ten keys on first run, or otherwise restores keys, owned skins and a once-per-day bonus.
 * The handlers call into ChestAnims to play each stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Main : MonoBehaviour {

    [SerializeField] private int keys;

    public Inventory Inventory;
    public Sprite[] AllSkins;

    public Text KeysText;
    public OpenButton OpenButton;
    public ChestAnims ChestAnims;

    public AudioSource Player;
    public AudioClip[] Clips;
    public AudioSource Player2;

    public CanvasGroup InfCanv;

    /// <summary>
    /// Every assignment refreshes the label and button and saves the value. For example, RandomSkin
    /// taking Keys from 1 to 0 disables OpenButton.
    /// </summary>
    public int Keys
    {
        get { return keys; }
        set
        {
            KeysText.text = value.ToString();
            if(value <=0)
            {
                OpenButton.Disable();
            }else
            {
                OpenButton.Enable();
            }
            PlayerPrefs.SetInt("Keys", value);
            keys = value;
        }
    }

    #region OpenButton
    public void OpenBut()
    {
        if(AllSkins.Length == 0)
        {
            return;
        }
        Player.clip = Clips[0];
        Player.loop = false;
        Player.Play();
        ChestAnims.ShowCase();
        ChestAnims.OpenEnableButton();
    }
    #endregion

    #region Show info

    public void ShowInfo(string name, Sprite s)
    {
        InfCanv.GetComponentInChildren<Text>().text = name;
        InfCanv.GetComponentInChildren<Image>().sprite  = s;
        ChestAnims.ShowCanv(InfCanv);
    }
    #endregion

    public void Take()
    {
        ChestAnims.TakeCase();
        // Open disabled the button, so it comes back only while keys remain.
        if(Keys > 0)
        {
            OpenButton.Enable();
        }
    }

    public void Open()
    {
        // Disabling the button first keeps a click during the animations from calling Open again.
        ChestAnims.OpenDisableButton();
        ChestAnims.HideCase();
        ChestAnims.OpenCase();

        Player.clip = Clips[1];
        Player.loop = false;
        Player.Play();
        OpenButton.Disable();
    }

    public void CloseButton()
    {
        ChestAnims.HideCase();
        Player.clip = Clips[2];
        Player.loop = false;
        Player.Play();
        Player2.Stop();
    }

    void Start () {
        if (!PlayerPrefs.HasKey("Keys"))
        {
            FirstStart();
        }
        else
        {
            LoadGame();
        }
        ChestAnims.OpenEnableButton();
    }

    void LoadGame()
    {
        Keys = PlayerPrefs.GetInt("Keys");

        string dateString = PlayerPrefs.GetString("Date");
        DateTime nowTime = DateTime.Now;
        // SaveDate writes the round-trip format, which parses the same under any culture.
        DateTime oldTime = DateTime.Parse(dateString);
        // Compares calendar days only. A save late yesterday and a load early today still gives
        // the bonus, and several missed days give it once.
        if (oldTime.Date < nowTime.Date)
        {
            GiveBonus();
        }
        // Saving after the check means a second launch on the same day gives no bonus.
        SaveDate();

        var skinsAll = new List<Sprite>();
        skinsAll.AddRange(AllSkins);
        var skins = PlayerPrefsX.GetStringArray("Skins");

        var ownedSkins = new List<Sprite>();
        // Sprites are matched by name. A name saved twice adds the sprite twice, and the second
        // Remove then does nothing.
        foreach(var skin in skinsAll)
        {
            foreach(var savedName in skins)
            {
                if(skin.name == savedName)
                {
                    ownedSkins.Add(skin);
                }
            }
        }

        foreach(var e in ownedSkins)
        {
            skinsAll.Remove(e);
        }

        // Every saved name goes to the inventory, including names that match no sprite.
        foreach (var s in skins)
        {
            Inventory.Add(s);
        }
        
        AllSkins = skinsAll.ToArray();
    }

    void SaveDate()
    {
        PlayerPrefs.SetString("Date", DateTime.Now.ToString("o"));
    }

    void GiveBonus()
    {
        Keys += 10;
    }

    void FirstStart()
    {
        // Setting Keys also writes the Keys preference, so the next Start takes the LoadGame path.
        Keys = 10;
        SaveDate();
    }

    void Update () {
		
	}

    public void ViewAd()
    {
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var options = new ShowOptions { resultCallback = Reward};
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    public void Reward(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video pays five keys; skipped or failed views change nothing.
            case ShowResult.Finished:
                Keys += 5;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public Sprite RandomSkin()
    {
        // Decrements before picking; OpenBut shows no chest once AllSkins is empty.
        Keys--;
        return AllSkins[UnityEngine.Random.Range(0, AllSkins.Length)];
    }


}
