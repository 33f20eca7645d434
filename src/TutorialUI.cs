/*
 * Holds a tutorial arrow and text as a singleton that starts hidden. While it is active, it is
 * pushed far off to the left when gameplay pauses and put back at its starting x when play
 * resumes.
 */
using UnityEngine;

public class TutorialUI : MyMonoBehaviour
{
    public SpriteMeshAtlasExt arrow;
    public SpriteMeshGlyphExt text;

    private static TutorialUI _instance;
    public static TutorialUI instance
    {
        get
        {
            return _instance;
        }
    }

    private float _defaultLocalPositionX;

	protected override void Awake()
	{
        base.Awake();

        _instance = this;

        _defaultLocalPositionX = localPositionX;
    }

	private void Start()
	{
		GameStateManager.onGameStateTransition += OnGameStateTransition;

		// It deactivates itself only after subscribing, so the handler stays registered and simply
		// ignores transitions while the object is inactive.
		gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		GameStateManager.onGameStateTransition -= OnGameStateTransition;
	}

    void OnGameStateTransition(GameStateTransition transition)
    {
        if (gameObject.activeInHierarchy)
        {
            switch (transition)
            {
                case GameStateTransition.Playing_To_Paused: localPositionX = -10000f; break;
                case GameStateTransition.Resuming_To_Playing: localPositionX = _defaultLocalPositionX; break;
            }
        }        
    }
}
