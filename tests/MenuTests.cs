/*
 * Checks the splash screen, hero selection, level-select cover flow, transition scene and game end
 * screen. Each test builds its scene with EngineHost.Build and wires the component's fields by
 * hand. It then drives the scene with clicks, touches and Escape presses, and checks which scene
 * Application.loadedLevelName reports, where null means none has loaded yet. Screens also log a
 * line starting with "GA screen", which GameTest captures in output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.scripts.ui;
using Xunit;
using static Program;

public class MenuTests : GameTest
{
	[Fact]
	public void SplashFadesTheLogoThenOpensLanding()
	{
		Image logo = null;
		EngineHost.Build(() => Make<SplashController>("Splash").eOne = logo = Make<Image>("Logo"));
		// At 2.5 s the logo's alpha is near 0.5 and Landing has not loaded yet; by 3.5 s it has.
		Seconds(2.5f);
		Assert.InRange(logo.color.a, 0.4f, 0.6f);
		Assert.Null(Application.loadedLevelName);
		Seconds(1f);
		Assert.Equal("Landing", Application.loadedLevelName);
		Assert.Contains("GA screen Splash", output.ToString());
	}

	/// <summary>
	/// Builds a hero button with its character object and highlight image. With flash set, it also
	/// gets a Fade on an object that carries an Image.
	/// </summary>
	static CharSelectButton HeroButton(GameCharacter hero, CharSelectButtonMediator mediator, bool flash)
	{
		var button = Make<CharSelectButton>(hero.ToString());
		button.CharacterType = hero;
		button.mediator = mediator;
		button.character = new GameObject("Character");
		button.characterHighlighted = Make<Image>("Highlight");
		if (flash)
		{
			var fade = new GameObject("Fade");
			fade.AddComponent<Image>();
			button.fade = fade.AddComponent<Fade>();
		}
		return button;
	}

	[Fact]
	public void ChoosingANewHeroLocksTheOthersAndOpensItsTutorialAfterTheFlash()
	{
		CharSelectButton catboy = null, owlette = null;
		EngineHost.Build(() =>
		{
			var mediator = Make<CharSelectButtonMediator>("Mediator");
			catboy = HeroButton(GameCharacter.CATBOY, mediator, true);
			owlette = HeroButton(GameCharacter.OWLET, mediator, true);
			mediator.charButtonList = new List<CharSelectButton> { catboy, owlette };
		});
		Frames(1);
		owlette.onClick();
		// Both clicks come in one frame. Owlette's click is taken, while Catboy's still marks his
		// button clicked but leaves the selected hero as Owlette. Her tutorial scene opens between
		// 0.5 s and 1.1 s later.
		catboy.onClick();
		Assert.True(catboy.clicked);
		Assert.Equal(GameCharacter.OWLET, GameManager.userSelectedCharacter);
		Seconds(0.5f);
		Assert.Null(Application.loadedLevelName);
		Seconds(0.6f);
		Assert.Equal("Transitiono", Application.loadedLevelName);
		Assert.Equal("Tutorialo", GameManager.instance.LM.ID);
	}

	[Fact]
	public void OnlyAHeroWithSavedLevelsGoesToItsLevelSelect()
	{
		var saved = new LevelDataCollection();
		saved.LevelData["level2c"] = new LevelData { ID = "level2c" };
		DataManager.saveLevelDataCollection(saved);
		CharSelectButton gekko = null, catboy = null;
		// Only level2c is saved, so Gekko, with nothing saved, starts his tutorial through
		// Transitiong, while Catboy goes to his level select. The button works with a null
		// mediator.
		EngineHost.Build(() => gekko = HeroButton(GameCharacter.GECKO, null, false));
		gekko.onClick();
		Frames(1);
		Assert.Equal("Transitiong", Application.loadedLevelName);
		Assert.Equal("Tutorialg", GameManager.instance.LM.ID);
		EngineHost.Build(() => catboy = HeroButton(GameCharacter.CATBOY, null, false));
		catboy.onClick();
		Frames(1);
		Assert.Equal("LevelSelectCatboy", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeOnCharacterSelectClosesOpenSettingsElseGoesToLanding()
	{
		GameObject pane = null;
		SettingsButton settings = null;
		EngineHost.Build(() =>
		{
			var mediator = Make<CharSelectButtonMediator>("Mediator");
			mediator.SettingsPane = pane = new GameObject("SettingsPane");
			mediator.SettingsButton = settings = Make<SettingsButton>("Settings");
			settings.settingsPane = pane;
		});
		// The first Escape closes the open settings pane and resets the button to DEFAULT without
		// leaving the scene; the second Escape goes to Landing.
		settings.onActive();
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.False(pane.activeSelf);
		Assert.Equal(CommonButton.ButtonState.DEFAULT, settings.state);
		Assert.Null(Application.loadedLevelName);
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.Equal("Landing", Application.loadedLevelName);
	}

	/// <summary>
	/// Builds a cover for levelId with a start button made as its child, a lock icon, a score text,
	/// three stars and one bonus sprite per hero; unlock sets unlockOverride.
	/// </summary>
	static Cover MakeCover(string levelId, bool unlock)
	{
		var cover = Make<Cover>(levelId);
		cover.gameObject.AddComponent<SpriteRenderer>();
		cover.levelId = levelId;
		cover.unlockOverride = unlock;
		cover.startButton = Make<SpriteRenderer>("Start", cover.gameObject).gameObject;
		cover.startButton.AddComponent<LevelSelectButton>();
		cover.lockIcon = new GameObject("Lock");
		cover.score = Make<TextMesh>("Score");
		cover.stars = Enumerable.Range(0, 3).Select(i => new GameObject("Star")).ToList();
		cover.bonusGecko = Make<SpriteRenderer>("Gekko");
		cover.bonusCatboy = Make<SpriteRenderer>("Catboy");
		cover.bonusOwlet = Make<SpriteRenderer>("Owlette");
		return cover;
	}

	[Fact]
	public void CoverFlowShowsProgressCentresTheNextLevelScrollsAndEscapes()
	{
		var saved = new LevelDataCollection();
		saved.LevelData["level1c"] = new LevelData { ID = "level1c", StarRating = 2, LevelScore = 15, CatBonus = true };
		DataManager.saveLevelDataCollection(saved);
		CoverFlow flow = null;
		EngineHost.Build(() =>
		{
			flow = Make<CoverFlow>("CoverFlow");
			// Only level1c is saved, with 2 stars, a score of 15 and the Catboy bonus. level2c
			// comes after it, so it is unlocked without an override and becomes the active cover
			// at currentX 6, while level3c stays locked. Bonuses not earned show at half alpha.
			flow.covers = new[] { MakeCover("level1c", true), MakeCover("level2c", false), MakeCover("level3c", false) };
			flow.SettingsPane = new GameObject("SettingsPane");
			flow.SettingsPane.SetActive(false);
			flow.SettingsButton = Make<SettingsButton>("Settings");
		});
		Frames(1);
		Cover played = flow.covers[0], next = flow.covers[1], later = flow.covers[2];
		Assert.Equal(2, played.stars.Count(s => s.activeSelf));
		Assert.Equal("15", played.score.text);
		Assert.Equal(1f, played.bonusCatboy.color.a);
		Assert.Equal(0.5f, played.bonusGecko.color.a);
		Assert.False(next.locked);
		Assert.True(next.startButton.activeSelf);
		Assert.True(later.locked);
		Assert.True(next._isActive);
		Assert.Equal(6f, flow.currentX);

		// A leftward swipe of 300 pixels in 0.02 s moves currentX past 6.
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-300, 0), deltaTime = 0.02f });
		Frames(1);
		Assert.True(flow.currentX > 6f);

		flow.SettingsPane.SetActive(true);
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.False(flow.SettingsPane.activeSelf);
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.Equal("CharacterSelect", Application.loadedLevelName);
	}

	[Fact]
	public void ACoverStartButtonStartsItsLevelUnlessSettingsAreOpen()
	{
		Cover cover = null;
		EngineHost.Build(() =>
		{
			cover = MakeCover("level2c", true);
			cover.SettingsPane = new GameObject("SettingsPane");
		});
		var start = cover.startButton.GetComponent<LevelSelectButton>();
		// The settings pane was just created, so it is active and the click starts nothing. Once
		// the pane is hidden, the same click starts level2c through Transitionc.
		start.OnMouseUpAsButton();
		Frames(1);
		Assert.Null(GameManager.instance.LM);
		cover.SettingsPane.SetActive(false);
		start.OnMouseUpAsButton();
		Frames(1);
		Assert.Equal("level2c", GameManager.instance.LM.ID);
		Assert.Equal("Transitionc", Application.loadedLevelName);
	}

	[Fact]
	public void TheTransitionSpinsGrowsTheHeroFadesAndOpensTheFirstStage()
	{
		EngineHost.RegisterScene("Transitiong", BuildTransition);
		GameManager.instance.createLevelManager("level1g");
		Frames(1);
		var transition = Find<TransitionController>();
		Seconds(2f);
		// After 2 s the vortex has turned, the hero is part-way through growing, and Gekko's
		// power-up sound has played. The first stage loads only between 4.5 s and 5.1 s.
		Assert.NotEqual(0f, transition.vortexSpinner.transform.localRotation.z);
		Assert.InRange(transition.character.transform.localScale.x, 0.61f, 0.99f);
		Assert.Contains(Sound.SOUND_POWERUP_GEKKO, Sound.effectsSource.played);
		Seconds(2.5f);
		Assert.Equal("Transitiong", Application.loadedLevelName);
		Seconds(0.6f);
		Assert.Equal("level1g_1", Application.loadedLevelName);
	}

	[Fact]
	public void TheGameEndPlaysItsEndingLogsItAndEscapeOrItsButtonReturnToLevelSelect()
	{
		EndGameController end = null;
		EngineHost.Build(() =>
		{
			end = Make<EndGameController>("GameEnd");
			end.geckoSplashAnimation = Make<Animator>("Gekko");
			end.owletSplashAnimation = Make<Animator>("Owlette");
			end.catboySplashAnimation = Make<Animator>("Catboy");
			end.flyin = Make<Image>("FlyIn");
			end.characters = At("Characters", 0, 5);
			end.charactersHighlight = Make<Image>("Highlight");
		});
		Seconds(1.5f);
		// After 1.5 s the characters have dropped from y 5 to 0, the Catboy animation speed is 1
		// and the fly-in image has faded out.
		Assert.Equal(0f, end.characters.transform.position.y);
		Assert.Equal(1f, end.catboySplashAnimation.parameters["anim_speed"]);
		Assert.Equal(0f, end.flyin.color.a);
		Assert.Contains("GA screen GameEnd", output.ToString());
		GameManager.userSelectedCharacter = GameCharacter.GECKO;
		// Escape and the end button both go to the level select of the selected hero: here Gecko,
		// then Owlette.
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.Equal("LevelSelectGecko", Application.loadedLevelName);

		GameManager.userSelectedCharacter = GameCharacter.OWLET;
		EngineHost.Build(() => Make<EndGameButton>("Button").onClick());
		Frames(1);
		Assert.Equal("LevelSelectOwlet", Application.loadedLevelName);
	}
}
