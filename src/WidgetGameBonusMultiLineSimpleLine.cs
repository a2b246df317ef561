/*
 * One row of pickable objects in the multi-line bonus. OnAwake spaces the room's configured number
 * of objects evenly between two anchor nodes. Init then names the row's background, sets its depth
 * and initialises each object, and Activate lights or dims the row. SetTouched plays a server
 * result: it reveals the picked object, then the others, then dims every unpicked object that is
 * not in the prize list.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using BrineTiaGames;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

public class WidgetGameBonusMultiLineSimpleLine : Node
{
    protected LocoSlotsGameClient locoSlotsGameClient;

    public GameObject WidgetGameBonusMultiLineSimpleObjectRoom;

    List<GameObject> listBonusObjects;
    tk2dSprite spriteLineBg;

    public bool Touched { get; private set; }

    int linePos;

    protected override void OnAwake()
    {
        base.OnAwake();

        locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        int numObjects = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_elements", 1);

        listBonusObjects = new List<GameObject>();
        spriteLineBg = GetChildSprite("SpriteLineBg");

        Vector3 firstPos = GetChildGameObject("VirtualBonusObjectFirstPosition").transform.position;
        Vector3 lastPos = GetChildGameObject("VirtualBonusObjectLastPosition").transform.position;

        // Step between objects: anchors at x 0 and 6 with four objects give a step of 2, placing
        // them at 0, 2, 4 and 6. With one object the step is never applied, so it sits at the
        // first anchor.
        float increase = (lastPos.x - firstPos.x)/(numObjects - 1);

        Vector3 newPos = firstPos;

        for (int i = 0; i < numObjects; i++)
        {
            GameObject bonusObject = InstantiateObject(WidgetGameBonusMultiLineSimpleObjectRoom, this.transform);
            bonusObject.transform.position = newPos;
            listBonusObjects.Add(bonusObject);

            newPos.x += increase;
        }
    }

    public void Init(int pos)
    {
        linePos = pos;

        // Row index 0 loads the sprite "line1".
        spriteLineBg.GetComponent<SpriteLoader>().SpriteName = "line" + (pos + 1);
        spriteLineBg.transform.position = new Vector2(0, 0);

        int objectsType = GameController.GetGlobalInt(locoSlotsGameClient.GetRoomName() + ".bonus.num_objects", 1);
        // Each row sits 10 units further along z: row 0 at 70, row 2 at 90.
        int zPos = 70 + pos * 10;
        for (int i = 0; i < listBonusObjects.Count; i++)
        {
            // With num_objects equal to 1, the row index is passed to every object as its second
            // Init argument; otherwise each object's own index is passed.
            int idObject = objectsType == 1 ? pos : i;
            listBonusObjects[i].GetComponent<WidgetGameBonusMultiLineSimpleObject>().Init(i, idObject);
            Vector3 bonusObjectPos = listBonusObjects[i].transform.position;
            bonusObjectPos.z = zPos;
            listBonusObjects[i].transform.position = bonusObjectPos;
        }
    }

    public void ResetLine()
    {
        spriteLineBg.SetActive(true);
        for (int i = 0; i < listBonusObjects.Count; i++)
        {
            listBonusObjects[i].GetComponent<WidgetGameBonusMultiLineSimpleObject>().ResetBonus();
        }
    }

    public void Activate(bool activate)
    {
        // The background is visible while the row is inactive and hidden while it is active.
        spriteLineBg.SetActive(!activate);
        for (int i = 0; i < listBonusObjects.Count; i++)
        {
            listBonusObjects[i].GetComponent<WidgetGameBonusMultiLineSimpleObject>().Activate(activate);
        }

        if (activate)
        {
            // The bonus explanation plays only when a row is switched on, keyed by the row index.
            LocoSlotsShouter.ShoutExplainBonusStatic(linePos);
        }
    }

    public IEnumerator SetTouched(ISFSArray prizeLine, BonusGamePrize prize, int winMultiplier, long bet, long multiplier)
    {
        List<BonusGamePrizeOption> listNotPrizedOptions = new List<BonusGamePrizeOption>();

        BonusGamePrizeOption prizedOption = null;

        // Only the first option whose Id equals the selection counts as prized; later duplicates
        // go to the not-prized list in order.
        for (int i = 0; i < prizeLine.Size(); i++)
        {
            BonusGamePrizeOption option = new BonusGamePrizeOption(prizeLine.GetSFSObject(i));
            bool isPrizedOption = false;
            if (prizedOption == null)
            {
                if (option.Id.Equals(prize.Selection))
                {
                    prizedOption = option;
                    isPrizedOption = true;
                }
            }
            if (!isPrizedOption)
            {
                listNotPrizedOptions.Add(option);
            }
        }

        // Expects one matching option and at least as many other options as there are remaining
        // objects.
        WidgetGameBonusMultiLineSimpleObject prizedObject = listBonusObjects[prize.Position].GetComponent<WidgetGameBonusMultiLineSimpleObject>();
        StartCoroutine(prizedObject.SetTouched(prizedOption.Id, GetRewardValue(prizedOption.Reward, winMultiplier, bet, multiplier), prizedOption.Type, true));

        yield return new WaitForSeconds(0.5f);

        int pos = 0;
        // Remaining objects take the not-prized options in order: with four objects and the pick
        // at position 2, objects 0, 1 and 3 get options 0, 1 and 2.
        for (int i = 0; i < listBonusObjects.Count; i++)
        {
            if (i != prize.Position)
            {
                WidgetGameBonusMultiLineSimpleObject obj = listBonusObjects[i].GetComponent<WidgetGameBonusMultiLineSimpleObject>();
                StartCoroutine(obj.SetTouched(listNotPrizedOptions[pos].Id, GetRewardValue(listNotPrizedOptions[pos].Reward, winMultiplier, bet, multiplier), listNotPrizedOptions[pos].Type, false));
                pos++;
            }
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < listBonusObjects.Count; i++)
        {
            if (i != prize.Position)
            {
                WidgetGameBonusMultiLineSimpleObject obj = listBonusObjects[i].GetComponent<WidgetGameBonusMultiLineSimpleObject>();
                bool isPrize = false;
                for (int j = 0; j < prize.Prizes.Length; j++)
                {
                    if (prize.Prizes[j].Equals(obj.Id))
                    {
                        isPrize = true;
                        break;
                    }
                }

                // Objects whose id is among the prize's ids stay lit; every other unpicked object
                // is dimmed.
                if (!isPrize)
                {
                    obj.Activate(false);
                }
            }
        }

        spriteLineBg.SetActive(true);
        yield return null;
    }

    long GetRewardValue(int reward, int winMultiplier, long bet, long multiplier)
    {
        // Coins shown for an option: reward 5, win multiplier 2, bet 100 and multiplier 3 give
        // 3000.
        return reward * winMultiplier * bet * multiplier;
    }
}
