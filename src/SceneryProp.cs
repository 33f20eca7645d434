/*
 * A scenery prop that picks a random variant each time it is prepared for use. The variants are
 * child mesh renderers whose names begin with an underscore, a digit and an underscore. Awake
 * collects those renderers once, and PrepareForUse then enables them according to the chosen
 * number and the reduceSceneryMeshes setting.
 */
using UnityEngine;

public class SceneryProp : Prop
{
	public SceneryPropType type;
	public SceneryPropPlacement placement;
	public bool isCrossroads = false;
	public bool backgroundCanRotate180 = true;

	private NumberedMeshRenderer[] numberedMeshRenderers;
	private int numberedMeshRenderersCount;
	private int numberedMeshRenderersMax;

	protected override void Awake()
	{
		base.Awake();
		
		InitNumberedMeshRenderers();
	}

	public override void PrepareForUse()
	{
		base.PrepareForUse();
		
		if (numberedMeshRenderersCount > 0)
		{
			// Random.Range with ints excludes the upper bound, so graphic falls in 0..max. With
			// renderers _0_, _1_ and _2_ and graphic 1, reduced mode shows only _1_; otherwise _0_
			// and _2_ show and _1_ is hidden.
			int graphic = Random.Range(0, numberedMeshRenderersMax + 1);
			for (int i = 0; i < numberedMeshRenderersCount; i++)
			{
				if (DeviceSpecific.reduceSceneryMeshes)
				{
					numberedMeshRenderers[i].meshRenderer.enabled = numberedMeshRenderers[i].number == graphic;
				}
				else
				{
					numberedMeshRenderers[i].meshRenderer.enabled = numberedMeshRenderers[i].number != graphic;
				}
			}
		}
	}

	public override void Step(float deltaTime)
	{
		base.Step(deltaTime);
	}
	
	public override void Finished()
	{
		base.Finished();
	}
	
	private void InitNumberedMeshRenderers()
	{
		// Without includeInactive, renderers on inactive children are not collected.
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		System.Collections.Generic.List<NumberedMeshRenderer> numberedList = new System.Collections.Generic.List<NumberedMeshRenderer>();
		int numberMax = 0;
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			MeshRenderer meshRenderer = meshRenderers[i];
			// Names are indexed up to position 2, so they need at least three characters. name[1]
			// is read as a digit, so '3' - '0' gives 3.
			if (meshRenderer.name[0] == '_' && meshRenderer.name[2] == '_')
			{
				int number = meshRenderer.name[1] - '0';
				if (number > numberMax)
				{
					numberMax = number;
				}
				NumberedMeshRenderer numberedMeshRenderer;
				numberedMeshRenderer.number = number;
				numberedMeshRenderer.meshRenderer = meshRenderer;
				numberedList.Add(numberedMeshRenderer);
			}
		}
		
		numberedMeshRenderersMax = numberMax;
		numberedMeshRenderersCount = numberedList.Count;
		numberedMeshRenderers = numberedList.ToArray();
	}
	
	private struct NumberedMeshRenderer
	{
		public int number;
		public MeshRenderer meshRenderer;
	}
}
