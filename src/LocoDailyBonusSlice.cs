/*
 * Roulette slice for the daily bonus that colors itself by slice id and sets the font shader
 * colors of its label. Init runs the base setup first. Then, if the label has a CustomShader, it
 * writes the font and shadow colors and swaps in the special font color for slice 0. GetSliceColor
 * overrides the base lookup and cycles ids 1 to 15 through blue, red, green and purple, leaving
 * every other id white.
 */
using UnityEngine;
using TaldaRio;
using TaldaRio.Extensions;

public class LocoDailyBonusSlice : DailyBonuRouletteSlice
{
    /// <summary>
    /// Slice and font colors are exposed for editing. GetSliceColor and Init choose among them by
    /// SliceId.
    /// </summary>
    public UnityEngine.Color BlueSlice = Color.blue;
    public UnityEngine.Color RedSlice = Color.red;
    public UnityEngine.Color GreenSlice = Color.green;
    public UnityEngine.Color PurpleSlice = Color.cyan;
    public UnityEngine.Color WhiteSlice = Color.white;
    public UnityEngine.Color FontColor = Color.white;
    public UnityEngine.Color FontSpecialColor = Color.yellow;
    public UnityEngine.Color FontShadowColor = Color.black;

    private CustomShader.CustomParam fontColorParam;
    private CustomShader.CustomParam fontShadowParam;

    public LocoDailyBonusSlice() : base()
    {
    }

    public override void Init(Roulette roulette, int id)
    {
        // Base setup runs before the label lookup below, which reads labelSlice and SliceId.
        base.Init(roulette, id);

        CustomShader cs = labelSlice.GetComponent<CustomShader>();

        if (cs)
        {
            // SetParam returns the font color param, whose color is overwritten just below, so
            // FontColor here is only an initial value.
            CustomShader.CustomParam param = cs.SetParam(new CustomShader.CustomParam("_fontColor", CustomShader.ParamType.Color, FontColor));
            cs.SetParam(new CustomShader.CustomParam("_secondColor", CustomShader.ParamType.Color, FontShadowColor));

            // Slice 0 is the only id whose label uses FontSpecialColor. GetSliceColor gives it
            // WhiteSlice.
            if (SliceId == 0)
            {
                param.SetColorVal(FontSpecialColor, true);
            }
            else
            {
                param.SetColorVal(FontColor, true);
            }
        }
    }

    protected override Color GetSliceColor()
    {
        // Ids cycle in groups of four: remainders 1, 2, 3 and 0 after dividing by 4 give blue,
        // red, green and purple. For example, 10 is red and 12 is purple. Id 0, ids from 16 up,
        // and negative ids fall through to WhiteSlice.
        switch (SliceId)
        {
            case 1:
            case 5:
            case 9:
            case 13:
                return BlueSlice;
            case 2:
            case 6:
            case 10:
            case 14:
                return RedSlice;
            case 3:
            case 7:
            case 11:
            case 15:
                return GreenSlice;
            case 4:
            case 8:
            case 12:
                return PurpleSlice;
            default:
                return WhiteSlice;
        }
    }
}
