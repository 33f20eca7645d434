/*
 * Builds a one-line debug string for an AnimationState. Each field is written as key=value
 * followed by a space, such as "[AnimationState name=... enabled=True weight=1 ... ]", covering
 * name, enabled, weight, wrap mode, raw and normalized time and speed, length, layer and blend
 * mode.
 */
using System.Text;
using UnityEngine;

public static class AnimationStateExtensions
{
	public static string Dump(this AnimationState animationState)
	{
		var sb = new StringBuilder();
		sb.Append("[AnimationState ");
		sb.AppendFormat("name={0} ", animationState.name);
		sb.AppendFormat("enabled={0} ", animationState.enabled);
		sb.AppendFormat("weight={0} ", animationState.weight);
		sb.AppendFormat("wrapMode={0} ", animationState.wrapMode);
		
		sb.AppendFormat("time={0} ", animationState.time);
		sb.AppendFormat("normalizedTime={0} ", animationState.normalizedTime);
		sb.AppendFormat("speed={0} ", animationState.speed);
		sb.AppendFormat("normalizedSpeed={0} ", animationState.normalizedSpeed);
		
		sb.AppendFormat("length={0} ", animationState.length);
		sb.AppendFormat("layer={0} ", animationState.layer);
		sb.AppendFormat("blendMode={0} ", animationState.blendMode);
		// The last field keeps its trailing space, so the text always ends with " ]".
		sb.Append("]");
		return sb.ToString();
	}
}
