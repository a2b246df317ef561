/*
 * Gives the shouter bank its list of keys, built from the enum names of
 * LocoSlotsShouter.LSSoundKeys.
 */
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Extensions;
using TaldaRio.RSG;

public class LocoShouterBankDefinition : ShouterBankDefinition
{
    public override List<string> GetKeys()
    {
        List<string> keys = new List<string>();
        keys.AddRange(typeof(LocoSlotsShouter.LSSoundKeys).EnumNames(true, true));          
        return keys;
    }
}
