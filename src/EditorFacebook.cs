/*
 * On Awake the component clears the static instance and destroys its own GameObject.
 */
using UnityEngine;

public class EditorFacebook : MonoBehaviour
{
	public static EditorFacebook instance { get { return _instance; } }
	static EditorFacebook _instance;


	public string accessToken;
	public bool useAccessToken = true;


	void Awake()
	{
		_instance = null;
		Destroy(gameObject);
	}
}
