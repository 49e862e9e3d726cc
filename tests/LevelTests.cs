/*
 * Checks the level flow: stages played in order up to a rated, saved and displayed result, star
 * ratings and best scores kept across plays, and the scene that the continue, restart and home
 * buttons open. Scenes are registered with EngineHost as builders and loaded by name, and
 * Application.loadedLevelName shows which one loaded.
 */
using UnityEngine;
using Assets.scripts.controllers;
using Assets.scripts.ui;
using Xunit;
using static Program;

public class LevelTests : GameTest
{
	[Fact]
	public void ALevelIsPlayedStageByStageThenRatedSavedAndShownOnTheEndLevelPane()
	{
		EngineHost.RegisterScene("Transitionc", BuildTransition);
		for (int stage = 1; stage <= LevelManager.STAGE_COUNT; stage++)
		{
			bool first = stage == 1;
			// Each stage scene has four coins, at x 3, 5, 7 and 9, and the first stage also has a
			// bonus at x 12. Over the three stages this gives the score of 12 asserted below.
			EngineHost.RegisterScene("level1c_" + stage, () =>
			{
				Program.Stage("c", 20);
				for (int x = 3; x < 11; x += 2) Collectable("Coin", x, CollectableObject.Collectables.COIN);
				if (first) Collectable("Bonus", 12, CollectableObject.Collectables.BONUS);
			});
		}
		GameManager.instance.createLevelManager("level1c");
		Until(() => Application.loadedLevelName == "level1c_3", 5000);
		var pane = GameObject.Find("EndLevelPane");
		Until(() => pane.transform.localPosition == Vector3.zero);
		Assert.True(GameManager.instance.LM.IsLevelComplete());
		Seconds(5f);
		var shown = pane.GetComponent<EndLevelPane>();
		// All three stars end at a scale of 1.15, bonusItem2 is opaque, bonusItem1 and the pause
		// button are hidden, and the rating is logged to the console.
		Assert.All(shown.stars, s => Assert.Equal(1.15f, s.transform.localScale.x, 3));
		Assert.Equal("12", shown.score.text);
		Assert.Equal(1f, shown.bonusItem2.color.a);
		Assert.False(shown.bonusItem1.gameObject.activeSelf);
		Assert.False(shown.pauseButton.activeSelf);
		Assert.Contains("level1c_Complete_stars_3 3", output.ToString());

		var saved = DataManager.loadLevelDataCollection().LevelData["level1c"];
		Assert.Equal(3, saved.StarRating);
		Assert.Equal(12, saved.LevelScore);
		Assert.True(saved.CatBonus);
		Assert.False(saved.OwlBonus);
	}

	[Fact]
	public void AStageStartedWithNoLevelManagerIsStillPlayedToItsEnd()
	{
		EngineHost.Build(() => Program.Stage("c", 20));
		Until(() => output.ToString().Contains("Stars Earned"));
	}

	[Fact]
	public void StarsFollowTheShareOfCoinsAndTheBestOfEveryPlayIsKept()
	{
		var level = new LevelManager("level2o");
		// 3 of 4 coins earns 2 stars and a score of 3. A replay with 1 of 4 earns 0 stars, but the
		// saved best stays at 2 stars and 3, while the last-play bonus flags follow the new play.
		level.EndStage(3, 4, 0);
		var data = level.SaveLevelData(true);
		Assert.Equal(2, data.StarRatingLast);
		Assert.Equal(3, data.LevelScoreLast);
		Assert.False(data.OwlBonusLast);

		level.RestartLevel();
		level.EndStage(1, 4, 1);
		data = level.SaveLevelData(true);
		Assert.Equal(0, data.StarRatingLast);
		Assert.True(data.OwlBonusLast);
		Assert.False(data.CatBonusLast);
		Assert.Equal(2, data.StarRating);
		Assert.Equal(3, data.LevelScore);

		level.RestartLevel();
		level.EndStage(2, 3, 0);
		level.EndStage(2, 3, 0);
		Assert.False(level.IsLevelComplete());
		data = level.SaveLevelData(false);
		Assert.Equal(2, data.StarRatingLast);
		// Two stages at 2 of 3 coins leave the level incomplete at 4 of 6, for 2 stars. A third
		// stage at 4 of 4 completes it at 8 of 10, for 3 stars and a best score of 8, and the
		// earlier OwlBonus is kept.
		level.EndStage(4, 4, 0);
		Assert.True(level.IsLevelComplete());
		data = level.SaveLevelData(true);
		Assert.Equal(3, data.StarRatingLast);
		Assert.Equal(8, data.LevelScore);
		Assert.True(data.OwlBonus);
		Assert.Equal(data.LevelScore, DataManager.loadLevelDataCollection().LevelData["level2o"].LevelScore);
	}

	[Fact]
	public void ContinueOpensTheNextLevelAndAfterLevelSixTheGameEnd()
	{
		ContinueButton next = null;
		EngineHost.Build(() => next = Make<ContinueButton>("Continue"));
		GameManager.instance.LM = new LevelManager("Tutorialg");
		// Continue goes from the tutorial to level 1 and then to level 2 of the same hero, whose
		// letter ends the ID. From level 6 it goes to GameEnd.
		next.onClick();
		Assert.Equal("level1g", GameManager.instance.LM.ID);
		next.onClick();
		Assert.Equal("level2g", GameManager.instance.LM.ID);
		Frames(1);
		Assert.Equal("Transitiong", Application.loadedLevelName);

		GameManager.instance.LM = new LevelManager("level6o");
		next.onClick();
		Frames(1);
		Assert.Equal("GameEnd", Application.loadedLevelName);
	}

	[Fact]
	public void RestartReplaysTheLevelFromItsFirstStageAndHomeGoesToTheHerosLevelSelect()
	{
		GameManager.instance.LM = new LevelManager("level3c");
		GameManager.instance.LM.EndStage(5, 5, 1);
		Time.timeScale = 0;
		// Restart also sets a paused time scale of 0 back to 1, reloads stage 1 and clears the
		// last score.
		EngineHost.Build(() => Make<RestartButton>("Restart").onClick());
		Assert.Equal(1f, Time.timeScale);
		Frames(1);
		Assert.Equal("level3c_1", Application.loadedLevelName);
		Assert.Equal(0, GameManager.instance.LM.SaveLevelData(false).LevelScoreLast);

		GameManager.userSelectedCharacter = GameCharacter.OWLET;
		EngineHost.Build(() => Make<HomeButton>("Home").onClick());
		Frames(1);
		Assert.Equal("LevelSelectOwlet", Application.loadedLevelName);
	}
}
