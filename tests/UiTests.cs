/*
 * Checks the pause, settings, sound and privacy controls by calling their onClick methods and
 * reading the time scale, the pane states and the sound manager's sources. The sound assertions
 * use the music source's clip and playing flag and the effects source's played list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

public class UiTests : GameTest
{
	[Fact]
	public void PauseStopsTimeWithTheInterfaceMusicUntilResumed()
	{
		PauseButton pause = null;
		EngineHost.Build(() =>
		{
			pause = Make<PauseButton>("Pause");
			pause.pausePane = new GameObject("PausePane");
			pause.pausePane.SetActive(false);
		});
		Sound.PlayBackgroundGameLoop(true);
		Frames(1);
		pause.onClick();
		float time = Time.time;
		// While paused, Time.time does not move over five frames, the pause pane shows and the
		// music switches to the interface loop.
		Frames(5);
		Assert.Equal(time, Time.time);
		Assert.True(pause.pausePane.activeSelf);
		Assert.Same(Sound.interfaceLoop, Sound.musicSource.clip);
		pause.onClick();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.pausePane.activeSelf);
		Assert.Same(Sound.gameLoop, Sound.musicSource.clip);

		// Escape pauses and resumes just like the button. SetApplicationPause(true) also pauses
		// and shows the pane.
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.Equal(0f, Time.timeScale);
		Input.SetKeyDown(KeyCode.Escape);
		Frames(1);
		Assert.Equal(1f, Time.timeScale);
		EngineHost.SetApplicationPause(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.pausePane.activeSelf);
	}

	[Fact]
	public void TheSettingsButtonOpensAndClosesSettingsClosingAnOpenGateFirst()
	{
		SettingsButton settings = null;
		EngineHost.Build(() =>
		{
			settings = Make<SettingsButton>("Settings");
			settings.settingsPane = new GameObject("SettingsPane");
			settings.parentalGate = new GameObject("Gate");
			settings.settingsPane.SetActive(false);
			settings.parentalGate.SetActive(false);
		});
		settings.onClick();
		Assert.True(settings.settingsPane.activeSelf);
		settings.parentalGate.SetActive(true);
		// With the gate open, a click closes only the gate and leaves settings open; the next
		// click closes settings.
		settings.onClick();
		Assert.False(settings.parentalGate.activeSelf);
		Assert.True(settings.settingsPane.activeSelf);
		settings.onClick();
		Assert.False(settings.settingsPane.activeSelf);
	}

	[Fact]
	public void MusicAndSoundEffectButtonsSwitchThemOffAndOn()
	{
		Sound.PlayBackgroundGameLoop(true);
		MusicButton music = null;
		SFXButton effects = null;
		EngineHost.Build(() =>
		{
			music = Make<MusicButton>("Music");
			effects = Make<SFXButton>("SFX");
		});
		Assert.Equal(CommonButton.ButtonState.ACTIVE, music.state);
		music.onClick();
		Assert.False(Sound.musicSource.isPlaying);
		// While music is off, asking for the game loop starts nothing. Switching music on again
		// restarts the game loop.
		Sound.PlayBackgroundGameLoop(true);
		Assert.False(Sound.musicSource.isPlaying);
		music.onClick();
		Assert.True(Sound.musicSource.isPlaying);
		Assert.Same(Sound.gameLoop, Sound.musicSource.clip);

		effects.onClick();
		int played = Sound.effectsSource.played.Count;
		// With effects off, a played effect is not recorded. Switching effects on again plays the
		// button sound.
		Sound.PlaySoundEffect(Sound.SOUND_JUMP, 1f);
		Assert.Equal(played, Sound.effectsSource.played.Count);
		effects.onClick();
		Assert.Same(Sound.SOUND_BUTTON, Sound.effectsSource.played.Last());
	}

	[Fact]
	public void ThePrivacyPageOpensOnlyOnTheRightAnswerToTheGatesSum()
	{
		ParentalGate gate = null;
		PrivacyButton privacy = null;
		parentalAnswerButton[] answers = null;
		EngineHost.Build(() =>
		{
			gate = Make<ParentalGate>("Gate");
			gate.firstnumber = Make<Text>("First", gate.gameObject);
			gate.secondnumber = Make<Text>("Second", gate.gameObject);
			gate.sum = Make<Text>("Sum", gate.gameObject);
			gate.operatorSymbol = Make<Text>("Operator", gate.gameObject);
			answers = Enumerable.Range(0, 3).Select(i => Make<parentalAnswerButton>("Answer" + i, gate.gameObject)).ToArray();
			foreach (var answer in answers) answer.gameObject.AddComponent<Text>();
			gate.answer1 = answers[0];
			gate.answer2 = answers[1];
			gate.answer3 = answers[2];
			gate.gameObject.SetActive(false);
			privacy = Make<PrivacyButton>("Privacy");
			privacy.pGate = gate;
		});
		privacy.onClick();
		Assert.True(gate.gameObject.activeSelf);
		// The right answer is not always the smallest of the three offered.
		Assert.Contains(Enumerable.Range(0, 30), _ =>
		{
			gate.generateQuestion();
			// Each try draws a new question and fails when the right answer is the smallest by
			// numeric value; the assertion passes if any of the 30 tries does not fail.
			return Pick(true) != answers.OrderBy(x => int.Parse(x.GetComponent<Text>().text)).First();
		});
		// Works out the gate's result from the shown numbers, adding for "+" and subtracting
		// otherwise. It returns the first answer whose text matches when right is true, or the
		// first that does not match when right is false.
		parentalAnswerButton Pick(bool right)
		{
			int a = int.Parse(gate.firstnumber.text), b = int.Parse(gate.secondnumber.text);
			string sum = (gate.operatorSymbol.text == "+" ? a + b : a - b).ToString();
			return answers.First(x => (x.GetComponent<Text>().text == sum) == right);
		}
		// A wrong answer leaves the gate open and opens no page. The right answer closes the gate
		// and opens the privacy page exactly once.
		Pick(false).onClick();
		Assert.True(gate.gameObject.activeSelf);
		Assert.Empty(Application.openedURLs);
		Pick(true).onClick();
		Assert.False(gate.gameObject.activeSelf);
		Assert.Equal(new[] { "http://kidsbrand.example/grown-ups/privacy-policy" }, Application.openedURLs);
	}
}
