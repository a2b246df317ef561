/*
 * Fills the paytable popup's pages for one room: the free-spin counts of the first scatter symbol,
 * a price row per normal symbol, and the rule sprites. Colors come from the room's global style
 * table, with black as the default. Init must run before anything else, since the sprite
 * collection is read from the last collected page. LoadPage then shows one page at a time.
 */
using System.Collections.Generic;

using TaldaRio;
using TaldaRio.Extensions;

using UnityEngine;

public class WidgetPaytableContent : WidgetContainer
{
    public GameObject WidgetPaytableInfoSymbol;

    public int NumPages = 5;

    private List<GameObject> listPages;

    private Color primaryColor;
    private Color secondaryColor;

    protected override void OnAwake()
    {
        base.OnAwake();

        listPages = new List<GameObject>();
    }

    public void Init(string roomName, SlotMachine machineData, int popupZ)
    {
        // Looks up child objects "Page1" to "Page{NumPages}" and appends them to the list, so the
        // page order matches the names.
        for (int i = 0; i < NumPages; i++)
        {
            listPages.Add(GetChildGameObject("Page" + (i + 1)));
        }

        {
            System.Collections.Hashtable values = GameController.GetGlobalDict(roomName + ".style.paytable", new System.Collections.Hashtable());

            primaryColor = values.GetColor("primary_color", Color.black);
            secondaryColor = values.GetColor("secondary_color", Color.black);

            LoadFreeSpinsInfo(machineData);
            LoadPaytableInfo(roomName, machineData, popupZ);
            LoadGameRulesInfo();
        }
    }

    private tk2dSpriteCollectionData GetCollection()
    {
        // Every sprite in the content uses the collection of the last page's sprite, which
        // requires at least one page.
        return listPages[listPages.Count - 1].GetComponent<tk2dSprite>().Collection;
    }

    private void LoadFreeSpinsInfo(SlotMachine machineData)
    {
        for (int i = 0; i < machineData.SlotObjects.Length; i++)
        {
            if (machineData.SlotObjects[i].Type == SlotObjectType.Scatter)
            {
                LoadScatterInfo(machineData.SlotObjects[i]);
                break;
            }
        }
    }

    private void LoadScatterInfo(SlotObject scatter)
    {
        int[] config = scatter.Pt;

        // Reads Pt from the end: label 1 gets the last entry, label 2 the one before it, and label
        // 3 the third from last. For example, [0, 0, 5, 10, 20] gives 20, 10 and 5. A count of
        // zero or less hides the type label, but its value text is still set.
        for (int i = 1; i < 4; i++)
        {
            tk2dTextMesh labelType = GetChildLabel("LabelFreeSpins" + i);
            if (labelType != null)
            {
                tk2dTextMesh labelValue = GetChildLabel("LabelFreeSpins" + i + "Value");

                labelType.color = primaryColor;
                labelValue.color = secondaryColor;

                labelType.gameObject.SetActive(config[config.Length - i] > 0);
                labelValue.text = config[config.Length - i].ToString();
            }
        }
    }

    private void LoadPaytableInfo(string roomName, SlotMachine machineData, int popupZ)
    {
        int numHighSymbols = GameController.GetGlobalInt(roomName + ".slots_machine.num_high_symbols");

        // We try to find symbols of different types because
        // We want to split rows to show symbols pricing
        int i = 0;
        int j = 0;
        for (int k = 0; k < 2; k++)
        {
            GameObject goList;
            if (k == 0)
            {
                goList = GetChildGameObject("InfoPriceHighSymbols");
            }
            else
            {
                goList = GetChildGameObject("InfoPriceLowSymbols");
            }

            foreach (Transform child in goList.transform)
            {
                // We skip every specific type of symbol parents (Wilds, specials, etc.)
                while (i < machineData.SlotObjects.Length && machineData.SlotObjects[i].Type != SlotObjectType.Normal) i++;

                // Once the normal symbols run out, the remaining rows stay empty.
                if (i < machineData.SlotObjects.Length)
                {
                    // Just in case the row doesn't exist...
                    if (k == 0 && j >= numHighSymbols)
                    {
                        break;
                    }

                    GameObject infoObject = InstantiateObject(WidgetPaytableInfoSymbol, child.transform);
                    infoObject.GetComponent<WidgetPaytableInfoSymbol>().Init(GetCollection(), machineData.SlotObjects[i], j++, primaryColor, secondaryColor);
                    // Raises the new row's sorting order by popupZ so it draws at the popup's
                    // layer.
                    infoObject.IncSortingOrderRecursively(popupZ);
                    i++;
                }
            }
        }
    }

    private void LoadGameRulesInfo()
    {
        tk2dSpriteCollectionData collection = GetCollection();

        GetChildSprite("SpriteGameRulesText0").SetSprite(collection, "Text-gameRules0");
        GetChildSprite("SpriteGameRulesSeparator").SetSprite(collection, "separator");
        GetChildSprite("SpriteGameRulesText1").SetSprite(collection, "Text-gameRules1");
        GetChildSprite("SpriteGameRulesSymbolsPayYes").SetSprite(collection, "yes");
        GetChildSprite("SpriteGameRulesSymbolsPayNo0").SetSprite(collection, "no0");
        GetChildSprite("SpriteGameRulesSymbolsPayNo1").SetSprite(collection, "no1");
    }

    public void LoadPage(int pageToLoad)
    {
        // Activates only the page at that index; an index outside the list hides every page.
        for (int i = 0; i < listPages.Count; i++)
        {
            listPages[i].SetActive(i == pageToLoad);
        }
    }
}
