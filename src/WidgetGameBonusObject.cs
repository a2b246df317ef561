/*
 * Base behaviour for one tappable bonus pick. It stores its slot position and object id and shows
 * the matching bonus sprite. On touch it plays the open sound, blocks scene input for the clip's
 * length and sends its position to the game client as the bonus selection. ResetBonus returns it
 * to a blank, untouched, disabled state, and Activate enables it for picking. SetTouched is a
 * coroutine hook that subclasses override to reveal a prize.
 */
using UnityEngine;
using System.Collections;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameBonusObject : Button
{
	protected LocoSlotsGameClient locoSlotsGameClient;

	protected tk2dTextMesh labelValue;

	protected CustomShader.CustomParam fontColor;
	protected CustomShader.CustomParam secondColor;

	private int pos;
	private int idObject;

	public bool Touched { get; protected set; }

	#region Life Cycle

	protected override void OnAwake()
	{
		base.OnAwake();

		locoSlotsGameClient = gameClient as LocoSlotsGameClient;

		labelValue = GetChildLabel("LabelValue");

		pos = 0;
	}

	protected override void OnStart()
	{
		base.OnStart();

		// The handler is wired here, and ResetBonus follows so every object starts untouched and
		// disabled until Activate.
		OnTouched = (btn) => { TouchBonusObject(); };

		ResetBonus();
	}

	#endregion

	//-----------------------------------------------------------------------------

	#region Public

	public virtual void Init(int pos, int idObject)
	{
		this.pos = pos;
		this.idObject = idObject;

		UpdateBaseSprite();
		// Offsets sorting order by the slot position, so slots with different positions get
		// different draw orders.
		this.IncSortingOrderRecursively(pos);
	}

	protected virtual void UpdateBaseSprite()
	{
		if (HasComponent<SpriteLoader>())
		{
			// Sprite names are one-based: id 0 gives "bonus1".
			GetComponent<SpriteLoader>().SpriteName = "bonus" + (idObject + 1);
		}

		UpdateSprite("bonus" + (idObject + 1));
	}

	public virtual void ResetBonus()
	{
		UpdateSpriteCollection();

		labelValue.text = string.Empty;

		var currScene = Node.CurrentScene as LocoSlotsGameScene;
		// The two colour handles are only created with a LocoSlotsGameScene and a CustomShader on
		// the label; SetTouched recolours through them.
		if (currScene)
		{
			CustomShader shader = labelValue.GetComponent<CustomShader>();
			if (shader)
			{
				fontColor = shader.SetParam(new CustomShader.CustomParam("_fontColor", CustomShader.ParamType.Color, Color.black));
				secondColor = shader.SetParam(new CustomShader.CustomParam("_secondColor", CustomShader.ParamType.Color, Color.gray));
			}
		}

		Touched = false;

		SetActive(true);

		Disable();
	}

	public void Activate()
	{
		Enable();
	}

	#endregion

	//-----------------------------------------------------------------------------

	#region Private Methods

	private void TouchBonusObject()
	{
		AudioSource audioSource = gameClient.Shouter.Shout(LocoSlotsShouter.LSSoundKeys.BonusOpen);
		// Input blocking and the scene's bonus delay apply only when a clip came back. The
		// selection request is sent either way.
		if (audioSource != null && audioSource.clip != null)
		{
			GameController.GetCurrentScene().BlockInput(audioSource.clip.length);

			LocoSlotsGameScene currScene = Node.CurrentScene as LocoSlotsGameScene;
			if (currScene != null)
			{
				currScene.SetBonusProcessDelay(audioSource.clip.length);
			}
		}

		locoSlotsGameClient.RequestBonusSelect(pos);
	}

	public virtual IEnumerator SetTouched(long prize, bool anim, SlotBonusPrizeType type, bool isChoices)
	{
		yield return null;
	}

	#endregion
}
