/*
 * The game's one persistent object: it keeps the hero the player chose, the analytics component
 * and the level being played (LM), and starts levels through their transition scene
 * (Transitionc, Transitiono, Transitiong). Stars are earned for a share of the level's coins above
 * STAR_PERCENTAGE_ONE, TWO and THREE.
 */
using UnityEngine;
using Assets.scripts.controllers;

public class GameManager : MonoBehaviour
{
	public const float STAR_PERCENTAGE_ONE = 0.25f;
	public const float STAR_PERCENTAGE_TWO = 0.5f;
	public const float STAR_PERCENTAGE_THREE = 0.75f;

	public static GameManager instance;
	public static GameCharacter userSelectedCharacter;

	public AnalyticsTracker GA;
	public LevelManager LM;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void createLevelManager(string levelId)
	{
		LM = new LevelManager(levelId);
		Application.LoadLevel("Transition" + levelId.Substring(levelId.Length - 1));
	}

	// A tutorial leads to level 1 of its hero, level n to level n + 1.
	public void NextLevel()
	{
		string id = LM.ID;
		string letter = id.Substring(id.Length - 1);
		int next = id.StartsWith("Tutorial") ? 1 : int.Parse(id.Substring(5, id.Length - 6)) + 1;
		createLevelManager("level" + next + letter);
	}
}
