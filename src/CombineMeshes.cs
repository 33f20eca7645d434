/*
 * A Unity component that holds one material field; its Awake and Start do nothing.
 */
using UnityEngine;

#pragma warning disable 660, 661

public class CombineMeshes : MonoBehaviour
{
	public Material materialToSet;
		
	private void Awake()
	{
	}
	
	private void Start()
	{
	}
}

#pragma warning restore 660, 661
