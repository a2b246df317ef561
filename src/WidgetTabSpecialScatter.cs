/*
 * Builds the side tab that tracks special scatter pieces, using a room-specific prefab with
 * room1's as the default. A global room flag picks one of two modes. In the accumulate mode, one
 * object per piece is stacked up a track and shown per collected count. In the other mode, a
 * single object moves up the track, the count and prize labels are updated and a sound plays on
 * change. Init must follow Awake, since it uses the track ends and mode read there.
 */
using System.Collections;
using System.Collections.Generic;

using TaldaRio;

using UnityEngine;

public class WidgetTabSpecialScatter : Node
{
    public GameObject WidgetLateralTabSpecialScatterRoom1;
    public GameObject WidgetLateralTabSpecialScatterRoom8;

    public GameObject WidgetTabSpecialScatterObject;

    private GameObject virtualPieces;
    private float virtualBottomPosition;
    private float virtualTopPosition;
    private tk2dTextMesh labelNumPieces;
    private tk2dTextMesh labelAccumulatedPrize;

    private List<GameObject> listObjects;

    private bool tabSpecialScatterAccumulate;
    private float offsetY;
    private int maxPieces;

    private int oldNumPieces;
    private long oldAccumulatedPrize;

    protected override void OnAwake()
    {
        base.OnAwake();

        LocoSlotsGameClient locoSlotsGameClient = gameClient as LocoSlotsGameClient;
        switch (locoSlotsGameClient.GetRoomName())
        {
            case "room1":
                InstantiateObject(WidgetLateralTabSpecialScatterRoom1, transform);
                break;
            case "room8":
                InstantiateObject(WidgetLateralTabSpecialScatterRoom8, transform);
                break;
            default:
                InstantiateObject(WidgetLateralTabSpecialScatterRoom1, transform);
                break;
        }

        tabSpecialScatterAccumulate = GameController.GetGlobalFlag(locoSlotsGameClient.GetRoomName() + ".slots_machine.tab_special_scatter_accumulate");

        virtualPieces = GetChildGameObject("VirtualPieces");
        virtualBottomPosition = GetChildGameObject("VirtualBottomPosition").transform.localPosition.y;
        virtualTopPosition = GetChildGameObject("VirtualTopPosition").transform.localPosition.y;
        labelNumPieces = GetChildLabel("LabelNumPieces");
        labelAccumulatedPrize = GetChildLabel("LabelAccumulatedPrize");

        listObjects = new List<GameObject>();
    }

    public void Init(int maxPieces)
    {
        // Splits the track into equal steps, e.g. top 100, bottom 0 and 5 pieces give 20 per
        // piece.
        offsetY = (virtualTopPosition - virtualBottomPosition) / maxPieces;
        this.maxPieces = maxPieces;
        for (int i = 0; i < (tabSpecialScatterAccumulate ? maxPieces : 1); i++)
        {
            GameObject newObject = InstantiateObject(WidgetTabSpecialScatterObject, virtualPieces.transform);
            newObject.GetComponent<SpriteLoader>().SpriteName = "special_scatter_object" + (i + 1);
            newObject.transform.SetParent(virtualPieces.transform);
            // Piece i sits at top − (max − i − 1) × step; with the numbers above, piece 0 is at 20
            // and piece 4 at 100.
            newObject.transform.localPosition = new Vector3(0, virtualTopPosition - (maxPieces - i - 1) * offsetY);
            // Lower pieces get a larger sorting increase (piece 0 gets +max), so they draw above
            // the pieces stacked over them.
            newObject.GetComponent<tk2dSprite>().SortingOrder += (maxPieces - i);
            listObjects.Add(newObject);
            // Accumulate-mode pieces start hidden until a count shows them; the single moving
            // object starts visible.
            newObject.SetActive(!tabSpecialScatterAccumulate);
        }
    }

    public IEnumerator UpdateActualPieces(int numPieces, long accumulatedPrize, bool init = false)
    {
        if (tabSpecialScatterAccumulate)
        {
            for (int i = 0; i < listObjects.Count; i++)
            {
                listObjects[i].SetActive(i < numPieces);
            }
        }
        else
        {
            // The single object slides for 0.3 s to bottom + count × step, e.g. 3 pieces with step
            // 20 and bottom 0 end at 60.
            listObjects[0].GetComponent<Node>().RunAction(
                new NodeActionMoveTo(0.3f,
                new Vector3(0, virtualBottomPosition + (numPieces * offsetY))));
            labelNumPieces.text = numPieces + "/" + (maxPieces);
            labelAccumulatedPrize.text = accumulatedPrize + "";

            // The init flag silences the sound for the first fill; afterwards it plays only when
            // the count actually changed.
            if (!init && (numPieces != oldNumPieces))
            {
                gameClient.Shouter.Shout(LocoSlotsShouter.LSSoundKeys.SoundEffect01);
            }
        }

        // The new values are stored in both modes, so getAccumulatedPrize returns the last prize
        // passed even when no label shows it.
        oldNumPieces = numPieces;
        oldAccumulatedPrize = accumulatedPrize;

        // All updates run on the coroutine's first step; the yield only makes the method usable
        // with StartCoroutine.
        yield return null;
    }

    public long getAccumulatedPrize()
    {
        return oldAccumulatedPrize;
    }
}
