/*
 * Shows a room's paytable as pages inside a popup. Init finds the room's prefab bundle in the
 * current LocoSlotsGameScene, loads it, places the WidgetPayTable prefab under PageContent and
 * gives it the machine data. LoadPage then shows one page and sets the arrow buttons, which step
 * through the pages. The loaded bundle is kept in paytableBundle so that OnDie can unload it.
 */
using UnityEngine;
using TaldaRio.Extensions;
using TaldaRio;

public class PopupPaytable : TaldaRio.Popup
{	
    GameObject pageContent;
    WidgetPaytableContent paytableContent;
    TaldaRio.Button buttonPrevious;
    TaldaRio.Button buttonForward;
    TaldaRio.BundleDescriptor paytableBundle;

    int currentPage;

    protected override void OnAwake()
    {
        base.OnAwake();

        pageContent = GetChildGameObject("PageContent");

        GetChildButton("ButtonClose").OnTouched = (_) => Close();

        buttonPrevious = GetChildButton("ButtonPrevious");
        buttonPrevious.OnTouched = (_) => PreviousPage();

        buttonForward = GetChildButton("ButtonForward");
        buttonForward.OnTouched = (_) => NextPage();
    }

    public void Init(string roomName, int pageToOpen, SlotMachine machineData)
    {
        // Instantiates Paytable from Room Bundle
        var room = TaldaRio.Node.CurrentScene as LocoSlotsGameScene;
        if (room != null)
        {
            // The bundle name and the prefab name are both built from the title-cased room name,
            // so one room name selects both assets.
            var bundleName = string.Format("SlotPrefabs{0}", roomName.ToTitleCase());
            var prefabsBundle = room.MasterBundle.GetBundlesFromCollectionWithName("Prefabs", bundleName).GetFirstOrDefault();

            paytableBundle = prefabsBundle != null ? AssetBundleManager.LoadAssetBundleStatic(prefabsBundle.GetName(), true) : null;
            if (paytableBundle)
            {
                var paytablePrefabName = string.Format("WidgetPayTable{0}", roomName.ToTitleCase());
                var paytablePrefab = paytableBundle.FindPrefab(paytablePrefabName);
                if (paytablePrefab)
                {
                    InstantiateObject(paytablePrefab, pageContent.transform);
                    paytableContent = GetChildGameObject("PageContent").GetComponent<WidgetPaytableContent>();
                    paytableContent.Init(roomName, machineData, popupZ);

                    // Init takes page numbers counted from one, while LoadPage counts from zero: a
                    // pageToOpen of 1 loads page 0.
                    LoadPage(pageToOpen-1);
                }
                else
                {
                    Debug.LogWarningFormat("Bundle {0} is missing it's paytable prefab with name {1}", bundleName, paytablePrefabName);
                }
            }
            else
            {
                Debug.LogWarningFormat("Bundle {0} not found!", bundleName);
            }
        }
    }

    public void LoadPage(int pageToLoad)
    {
        paytableContent.LoadPage(pageToLoad);

        this.currentPage = pageToLoad;

        // Both arrows are enabled first, and then the arrow at an edge is disabled: on page 0
        // Previous is off, and on the last page Forward is off.
        buttonPrevious.Enable();
        buttonForward.Enable();

        if (currentPage == 0)
        {
            buttonPrevious.Disable();
        }
        else if (currentPage == paytableContent.NumPages-1)
        {
            buttonForward.Disable();
        }
    }

    void NextPage()
    {
        if (currentPage < (paytableContent.NumPages - 1))
        {
            LoadPage(currentPage + 1);
        }
    }

    void PreviousPage()
    {
        if (currentPage > 0)
        {
            LoadPage(currentPage - 1);
        }
    }

    protected override void OnDie()
    {
        if (paytableBundle != null)
        {
            AssetBundleManager.UnLoadAssetBundleStatic(paytableBundle, true);
            // The bundle and the unused assets are unloaded only when Init actually loaded a
            // bundle.
            Resources.UnloadUnusedAssets();
        }

        base.OnDie();
    }
}
