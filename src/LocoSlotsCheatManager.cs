/*
 * Lets a debug popup force a slot machine result. A FakeSpinDefinition holds a flat list of symbol
 * bytes and a row count, and SlotType values become those bytes by removing the Slot0 offset.
 * SendFakeSpin turns a definition into a Hashtable and sends it as an admin command. CreateOrNull
 * rebuilds a definition from such a Hashtable, and ToSFSArray packs one into three-byte groups.
 * Sending only happens while the application is playing.
 */
using System.Collections;
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Extensions;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;

public class LocoSlotsCheatManager : Popup
{
    /// <summary>
    /// Only one cheat kind exists, and SendFakeSpin sends it as GameCommand1.
    /// </summary>
    public enum CheatType
    {
        FakeSpin = 0,
    }

    /// <summary>
    /// The first four values are special symbols and the numbered Slot values start at 4, which is
    /// why conversions offset by FIRST_SYMBOL.
    /// </summary>
    public enum SlotType
    {
        Bonus = 0,
        FreeSpins = 1,
        Scatter = 2,
        Wild = 3,
        Slot0 = 4,
        Slot1 = 5,
        Slot2 = 6,
        Slot3 = 7,
        Slot4 = 8,
        Slot5 = 9,
        Slot6 = 10,
        Slot7 = 11,
        Slot8 = 12,
        Slot9 = 13,
        Slot10 = 14,
        Slot11 = 15,
        Slot12 = 16,
        Slot13 = 17,
        Slot14 = 18,
        Slot15 = 19,
        Slot16 = 20,
        Slot17 = 21,
        Slot18 = 22,
        Slot19 = 23,
        Slot20 = 24,
    }

    public const int FAKE_SPIN_ROWS = 3;
    public const int FAKE_SPIN_COLUMS = 5;
    /// <summary>
    /// A full fake grid has 15 cells: 3 rows by 5 columns.
    /// </summary>
    public const int FAKE_SPIN_MAX = FAKE_SPIN_COLUMS * FAKE_SPIN_ROWS;
    public const SlotType FIRST_SYMBOL = SlotType.Slot0;

    /// <summary>
    /// Holds raw symbol bytes, not SlotType values; Rows is carried alongside unchanged.
    /// </summary>
    public class FakeSpinDefinition
    {
        public List<byte> Symbols;
        public int Rows;

        public FakeSpinDefinition()
        {
            Symbols = new List<byte>();
            Rows = 0;
        }

        public FakeSpinDefinition(List<byte> symbols, int rows)
        {
            Symbols = symbols;
            Rows = rows;
        }

        public FakeSpinDefinition(SlotType[] symbols, int rows)
        {
            Symbols = new List<byte>();
            foreach( SlotType s in symbols )
            {
                Symbols.Add(GetSymbolValue(s));
            }
            Rows = rows;
        }

        /// <summary>
        /// Returns null unless both the "symbols" and "rows" keys are present; an empty list and 0
        /// are passed as defaults to the extension getters.
        /// </summary>
        public static FakeSpinDefinition CreateOrNull(Hashtable data)
        {
            if (data.ContainsKey("symbols") && data.ContainsKey("rows"))
            {
                return new FakeSpinDefinition(
                    data.GetList<byte>("symbols", new List<byte>()),
                    data.Get<int>("rows", 0));
            }
            else
            {
                return null;
            }
        }

        public SFSArray ToSFSArray()
        {
            SFSArray symbolsArray = new SFSArray();

            // Symbols are packed FAKE_SPIN_ROWS at a time: after every third byte the ByteArray is
            // added and a new one is started, so 15 symbols give 5 arrays of 3.
            ByteArray bytes = new ByteArray();
            foreach (byte symbol in Symbols)
            {
                bytes.WriteByte(symbol);
                if (bytes.Length == FAKE_SPIN_ROWS)
                {
                    symbolsArray.AddByteArray(bytes);
                    bytes = new ByteArray();
                }
            }

            return symbolsArray;
        }

        public Hashtable ToHash()
        {
            Hashtable data = new Hashtable();
            // The symbols are copied into an ArrayList before being stored under "symbols".
            data.Add("symbols", new ArrayList (Symbols));
            data.Add("rows", Rows);
            return data;
        }
    }

    public static byte GetSymbolValue(LocoSlotsCheatManager.SlotType symbol)
    {
        // Slot symbols lose the offset of 4, so Slot3 (value 7) becomes 3. Bonus, FreeSpins,
        // Scatter and Wild keep their own values 0 to 3.
        return (symbol >= LocoSlotsCheatManager.FIRST_SYMBOL)
                    ? (byte)(symbol - LocoSlotsCheatManager.FIRST_SYMBOL)
                    : (byte)symbol;
    }

    public static SlotType GetSymbolType(byte value)
    {
        // Adds the offset back, so 3 becomes Slot3 and 0 becomes Slot0. The sum is computed as an
        // int, so it does not wrap around as a byte.
        return ((SlotType)((byte)LocoSlotsCheatManager.FIRST_SYMBOL + value));
    }

    public static SlotType[] ToSlotArray(List<byte> rawSlots)
    {
        SlotType[] firstGridSymbols = new SlotType[rawSlots.Count];
        for (int i = 0; i < rawSlots.Count; i++)
        {
            firstGridSymbols[i] = GetSymbolType(rawSlots[i]);
        }
        return firstGridSymbols;
    }

    /// <summary>
    /// Applies the same play-mode check that SendFakeSpin uses before sending.
    /// </summary>
    public static bool CanSendCheat()
    {
        return Application.isPlaying;
    }

    public static void SendFakeSpin(FakeSpinDefinition fakeSpin)
    {
        GameClient.AdminCommand cmd = new GameClient.AdminCommand(
            GameClient.AdminCommandType.GameCommand1,
            fakeSpin.ToHash());

        // Outside play mode the command is still built, but only an error is logged.
        if (Application.isPlaying)
            GameClient.Instance.SendAdminCommand(cmd);
        else
            Debug.LogError("FakeSpin not send, either not connected to a remote device or not in play mode.");
    }
}
