/*
 * Holds per-room slot machine settings as serializable fields under the name "slots_machine". A
 * HashableField attribute pairs each field with a snake_case key, and a Unity Tooltip gives each
 * one inspector hover text.
 */
using TaldaRio;
using System;
using UnityEngine;

[Serializable, Name("slots_machine")]
public class SlotMachineConfig : Hashable
{
    [Tooltip("Does the curtain close like a wall, or like a curtain?"), HashableField("curtain_close_like_wall")]
    public bool CurtainCloseLikeWall;
    [Tooltip("Number of symbols used in the room"), HashableField("num_objects")]
    public int NumObjects;
    [Tooltip("Number of special symbols in the room"), HashableField("num_high_symbols")]
    public int NumHighSymbols;
    /// <summary>
    /// The key is spelled "high_simbols_stacked", which differs from the field name, so data must
    /// use that spelling.
    /// </summary>
    [Tooltip("Ask Marta about it :D"), HashableField("high_simbols_stacked", false)]
    public bool HighSymbolsStacked;
    [Tooltip("Ask Marta about it :D"), HashableField("wild_stacked", false)]
    public bool WildStacked;
    [Tooltip("Ask Marta about it :D"), HashableField("wild_expandible_up", false)]
    public bool WildExpandibleUp;
    [Tooltip("Ask Marta about it :D"), HashableField("wild_expandible_down", false)]
    public bool WildExpandibleDown;
    /// <summary>
    /// WildColumns and WildStackedColumns are plain int arrays, and this class enforces no range on
    /// their values.
    /// </summary>
    [Tooltip("Ask Marta about it :D"), HashableField("wild_columns")]
    public int[] WildColumns;
    [Tooltip("Ask Marta about it :D"), HashableField("wild_stacked_columns")]
    public int[] WildStackedColumns;
    [Tooltip("Ask Marta about it :D"), HashableField("tab_special_scatter_accumulate", false)]
    public bool TabSpecialScatterAccumulate;
    [Tooltip("Special item for room8"), HashableField("bonus_special_multioptions", false)]
    public bool BonusSpecialMultiOptions;
}
