/*
 * Displays score, nuts and multiplier text. HUD instances follow metric events live and play the
 * multiplier animation when the multiplier rises; other instances update score and nuts only when
 * their tab is shown, though every instance updates the multiplier on each change.
 */
using UnityEngine;

public class ScoreNutsMultiplier : MyMonoBehaviour
{
	public bool isOnHud;
	public SpriteMeshGlyphExt scoreText;
	public SpriteMeshGlyphExt nutsText;
	public SpriteMeshGlyphExt multiplierText;
	
	private Animation multiplierTextAnimation;

	protected override void Awake()
	{
		base.Awake();

		multiplierTextAnimation = multiplierText.animation;
		// These are static events, so OnDestroy must unsubscribe or a destroyed instance would
		// still be called.
		CurrentGame.onMetricChanged += OnMetricChanged;
		Multiplier.onChanged += OnMultiplierChanged;
	}

	private void OnDestroy()
	{
		CurrentGame.onMetricChanged -= OnMetricChanged;
		Multiplier.onChanged -= OnMultiplierChanged;
	}

	private void Refresh()
	{
		SetScore(CurrentGame.instance.points);
		SetNuts(CurrentGame.instance.nuts);
		SetMultiplier(Multiplier.instance.GetCurrent());
	}

	private void OnMetricChanged(CurrentGameMetric metric, int fromValue, int toValue, object context = null)
	{
		if (isOnHud)
		{
			if (metric == CurrentGameMetric.Points) SetScore(toValue);
			else if (metric == CurrentGameMetric.Nuts) SetNuts(toValue);
		}
	}

	private void OnMultiplierChanged(int fromValue, int toValue)
	{
		// Only increases animate, for example x2 to x3; the text updates on every change for every
		// instance.
		if (isOnHud && toValue > fromValue) multiplierTextAnimation.Play();
		SetMultiplier(toValue);
	}

	private void SetScore(int val)
	{
		var s = val.ToString();
		UIHelper.SetText(scoreText, s);
	}

	private void SetNuts(int val)
	{
		var s = val.ToString();
		UIHelper.SetText(nutsText, s);
	}

	private void SetMultiplier(int val)
	{
		var s = string.Format("x{0}", val);
		UIHelper.SetText(multiplierText, s);
	}

	private void UITab_Message_Show()
	{
		Refresh();
	}

	private void LoopMessage(GameObject sender)
	{
		// Stops the multiplier animation if it is still playing when this message arrives.
		if (multiplierTextAnimation.isPlaying) multiplierTextAnimation.Stop();
	}
}
