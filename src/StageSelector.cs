/*
 * Tracks which of the seven stage pages a draggable panel is centered on. Each frame, Update turns
 * the clip offset into a stage index and snaps the panel back when it is dragged past either end.
 * When the centering spring finishes, setStageLabel stores the index in the static currenStage and
 * writes it into the localized title.
 */
using System;
using UnityEngine;

public class StageSelector : MonoBehaviour
{
	public delegate void OnFinished();

	private const float beginPosition = -5.14f;

	private const float step = 638f;

	private const int MIN_STAGE = 1;

	private const int MAX_STAGE = 7;

	public UIPanel levelSelector;

	public static bool isDragFinish;

	public UILabel stageLabel;

	public StageSelector.OnFinished onFinished;

	public static int currenStage;

	private int indexStage;

	private UICenterOnChild centerScript;

	public UIDraggablePanel dragPanel;

	private float endLeft = 5.682861f;

	private float endRight = -3810.317f;

	private void Start()
	{
		StageSelector.currenStage = 1;
		this.indexStage = 1;
		this.centerScript = base.GetComponent<UICenterOnChild>();
		this.centerScript.onFinished += new SpringPanel.OnFinished(this.setStageLabel);
		StageSelector.isDragFinish = false;
		this.setStageLabel();
	}

	private void Update()
	{
		// Maps the clip offset to a 1-based page, one page per 638 units starting from -5.14: an
		// offset of 1271 gives (1276.14 / 638) + 1 ≈ 3.
		this.indexStage = Mathf.RoundToInt((this.levelSelector.clipRange.x - -5.14f) / 638f + 1f);
		if (this.indexStage < 1)
		{
			this.dragPanel.SetDragAmount(this.endRight, -9.874953f, false);
			this.centerScript.Recenter();
		}
		else if (this.indexStage > 7)
		{
			this.dragPanel.SetDragAmount(this.endLeft, -9.874953f, false);
			this.centerScript.Recenter();
		}
	}

	private void setStageLabel()
	{
		this.indexStage = Mathf.RoundToInt((this.levelSelector.clipRange.x - -5.14f) / 638f + 1f);
		Debug.Log("indexStage: " + this.indexStage);
		if (this.indexStage >= 1 && this.indexStage <= 7)
		{
			StageSelector.currenStage = this.indexStage;
			this.stageLabel.text = Localization.Localize("Stage title").Replace("%i", StageSelector.currenStage.ToString());
		}
	}
}
