// The example host: it does the Unity engine's part, as no scene is written and Unity can't run here.
// It builds the objects the scripts expect and wires their fields as the editor would, calls Awake and
// Start, turns each typed command into a click, fires the animation clips' events and prints what the
// screen shows. Commands: open, case, close, ad, item N. The first argument may name another names file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

var scene = new Scene(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "SkinsName.txt"));
Console.WriteLine(scene.Screen());
string line;
// ReadLine gives null at the end of input, which ends the loop; a blank line still runs as an
// empty command that clicks nothing but fires queued events.
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    scene.Run(line.Trim());
    Console.WriteLine(scene.Screen());
}

/// <summary>
/// Holds every object the scripts use; build it once, then alternate Run and Screen. Animator.Noted
/// is static, so every Scene in a process shares one queue, which each Run empties.
/// </summary>
public class Scene
{
    public readonly Main Main;
    public readonly ChestAnims Chest;
    public readonly Button OpenButton, CloseButton, AdButton;
    /// <summary>
    /// Maps the state and trigger names that Animator records to the calls those clips' events
    /// would make; a name not listed here is dropped unfired.
    /// </summary>
    readonly Dictionary<string, Action> events;

    /// <summary>
    /// Order counts: every field is wired before any Start, ChestAnims gets Start before AllSkins
    /// is read from its SkinsName1, and Main gets Start only after AllSkins is set.
    /// </summary>
    public Scene(string namesFile)
    {
        Main = Make<Main>("CODE");
        Chest = Make<ChestAnims>("ChestIn");
        Main.ChestAnims = Chest;
        Chest.Main = Main;
        Chest.CaseIn = Group(Chest.gameObject);
        Chest.CaseG = Group(new GameObject("CaseG"));
        Chest.OpenButton = Group(new GameObject("OpenButton"));
        // The chest's clickable Button sits on a child object named Button, so Run and Screen
        // reach it with GetComponentInChildren, and a click needs both it and the panel's group to
        // be interactable.
        Make<Button>("Button", Chest.OpenButton.gameObject);
        Chest.CloseButton = Group(new GameObject("CloseButton"));
        CloseButton = Chest.CloseButton.gameObject.AddComponent<Button>();
        Chest.CaseOpen = Group(new GameObject("CaseOpen"));
        var openAnim = Chest.CaseOpen.gameObject.AddComponent<OpenAnim>();
        openAnim.ChestAnims = Chest;
        Chest.BlackCanv = Group(new GameObject("BlackCanv"));
        Chest.Skin = Group(new GameObject("Skin"));
        Chest.Skin.gameObject.AddComponent<Image>();
        Chest.SkinName = Make<Text>("SkinName");
        Main.KeysText = Make<Text>("KeysText");

        Main.OpenButton = Make<OpenButton>("Open");
        Main.OpenButton.Sprites = new[] { new Sprite { name = "OpenEnabled" }, new Sprite { name = "OpenDisabled" } };
        Main.OpenButton.gameObject.AddComponent<Image>();
        OpenButton = Main.OpenButton.gameObject.AddComponent<Button>();

        Main.InfCanv = Group(new GameObject("InfCanv"));
        Make<Text>("InfText", Main.InfCanv.gameObject);
        Make<Image>("InfIcon", Main.InfCanv.gameObject);

        Main.Inventory = Make<Inventory>("Inventory");
        var item = Make<Image>("Item").gameObject;
        item.AddComponent<Button>();
        Make<Text>("ItemName", item);
        // Item is added last, after the Button and the child ItemName text exist; this object is
        // the prefab that Inventory.Add copies and is itself never in Items.
        Main.Inventory.ItemPrefab = item.AddComponent<Item>();

        Main.Player = Make<AudioSource>("Player");
        Main.Clips = new[] { "OpenSound", "ChestSound", "CloseSound" }.Select(n => new AudioClip { name = n }).ToArray();
        Main.Player2 = Chest.Player2 = Make<AudioSource>("Player2");
        AdButton = Make<Button>("AdButton");

        Chest.SkinsName = new TextAsset(File.ReadAllText(namesFile)) { name = "SkinsName" };

        // The chest's own button gets no listener here; Screen names whatever method the scripts
        // add to it.
        OpenButton.onClick.AddListener(Main.OpenBut);
        CloseButton.onClick.AddListener(Main.CloseButton);
        AdButton.onClick.AddListener(Main.ViewAd);
        events = new Dictionary<string, Action>
        {
            ["CaseIn"] = Chest.ContinuePlaying,
            ["Open"] = () => { openAnim.Continue(); openAnim.ShowSkin(); },
            ["Rdy"] = openAnim.OpenHide,
            ["Rdy2"] = openAnim.BlackHide,
        };

        Chest.gameObject.SendMessage("Start");
        // Blank lines are skipped and each sprite is named by the text before the first comma, so
        // the line "a,Alpha" gives sprite a, while a line with no comma names it whole.
        Main.AllSkins = Chest.SkinsName1.Where(l => l.Trim() != "").Select(l => new Sprite { name = l.Split(',')[0] }).ToArray();
        Main.gameObject.SendMessage("Start");
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component, new() =>
        new GameObject(name, parent).AddComponent<T>();

    /// <summary>
    /// Panels start hidden and unclickable, each with its own Animator for the scripts to play.
    /// </summary>
    static CanvasGroup Group(GameObject panel)
    {
        var group = panel.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        panel.AddComponent<Animator>();
        return group;
    }

    public void Run(string command)
    {
        var words = command.Split(' ');
        switch (words[0])
        {
            case "open": Click(OpenButton, null); break;
            case "case": Click(Chest.OpenButton.GetComponentInChildren<Button>(), Chest.OpenButton); break;
            case "close": Click(CloseButton, Chest.CloseButton); break;
            case "ad": Click(AdButton, null); break;
            case "item":
                // A missing or bad number leaves n at 0, and index -1, like any index past the
                // end, gives null and so no click; "item 2" with one item does nothing.
                int.TryParse(words.ElementAtOrDefault(1), out var n);
                Click(Main.Inventory.Items.ElementAtOrDefault(n - 1)?.GetComponent<Button>(), null);
                break;
        }
        // Names added while an event fires join the queue and are handled in the same command, so
        // a chain of animations plays out before the screen is printed.
        while (Animator.Noted.Count > 0)
        {
            var noted = Animator.Noted[0];
            Animator.Noted.RemoveAt(0);
            if (events.TryGetValue(noted, out var fire)) fire();
        }
    }

    /// <summary>
    /// A panel group that is not interactable blocks the click; the open, ad and item buttons are
    /// passed without a group, so only their own interactable flag counts.
    /// </summary>
    static void Click(Button button, CanvasGroup group)
    {
        if (button != null && button.interactable && (group == null || group.interactable)) button.onClick.Invoke();
    }

    public string Screen()
    {
        var c = Chest;
        var caseButton = c.OpenButton.GetComponentInChildren<Button>();
        // A panel counts as shown only at alpha exactly 1; any other value leaves it out of the
        // list.
        var groups = new[] { c.CaseIn, c.CaseG, c.OpenButton, c.CloseButton, c.CaseOpen, c.BlackCanv, c.Skin, Main.InfCanv };
        return string.Join("\n",
            $"keys: {Main.KeysText.text}, Open button: {(OpenButton.interactable ? "enabled" : "disabled")}",
            "shown: " + string.Join(", ", groups.Where(g => g.alpha == 1).Select(g => g.gameObject.name)),
            "chest button: " + (caseButton.interactable && c.OpenButton.interactable && caseButton.onClick.Count > 0 ? caseButton.onClick[0].Method.Name : "nothing"),
            "skin: " + (c.Skin.alpha == 1 ? $"{c.SkinName.text} ({c.Skin.GetComponent<Image>().sprite.name})" : ""),
            "inventory: " + string.Join(", ", Main.Inventory.Items.Select(i => i.SkinName)),
            "info: " + (Main.InfCanv.alpha == 1 ? $"{Main.InfCanv.GetComponentInChildren<Text>().text} ({Main.InfCanv.GetComponentInChildren<Image>().sprite?.name})" : ""),
            $"sound: {(Main.Player.isPlaying ? Main.Player.clip.name : "")}, music: {(Main.Player2.isPlaying ? "on" : "off")}");
    }
}
