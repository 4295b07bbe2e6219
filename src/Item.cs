/*
 * Displays one inventory entry. Assigning SkinString looks up its display name through ChestAnims
 * and its icon among Main.AllSkins, then wires the entry's button to Main.ShowInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour {

    public ChestAnims ChestAnims;
    public Main Main;

    [SerializeField] private Sprite icon;
    [SerializeField] private string skinString;
    [SerializeField] private string name1;
    public Sprite Icon
    {
        get { return icon; }
        set
        {
            GetComponent<Image>().sprite = value;
            icon = value;
        }
    }
    public string SkinName
    {
        get { return name1; }
        set
        {
            GetComponentInChildren<Text>().text = value;
            name1 = value;
        }
    }
    public string SkinString
    {
        get { return skinString; }
        set
        {
            skinString = value;
            Ini();
        }
    }

    void Awake()
    {
        // Both references are found by object name, so objects named ChestIn and CODE must exist
        // when Awake runs.
        ChestAnims = GameObject.Find("ChestIn").GetComponent<ChestAnims>();
        Main = GameObject.Find("CODE").GetComponent<Main>();
    }

    void Start () {
	
	}

    void Ini()
    {
        SkinName = ChestAnims.GetSkinName(SkinString);

        // The first sprite whose name equals SkinString becomes the icon; with no match, Icon
        // keeps its previous value.
        foreach (var skin in Main.AllSkins)
        {
            if(skin.name == SkinString)
            {
                Icon = skin;
                break;
            }
        }

        GetComponent<Button>().onClick.AddListener(delegate { Main.ShowInfo(SkinName, Icon); });
    }

    void Update () {
	
	}
}
