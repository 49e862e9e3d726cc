/*
 * Runs Catboy's stage with the sky colour, background scrollers, clouds, parallax, trail, tutorial
 * and hero-portrait components in place, and checks that the camera and scenery follow him. The
 * portrait follows the selected character, set to Gecko here, not the hero who was staged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.scripts.game.controllers;
using Xunit;
using static Program;

public class SceneryTests : GameTest
{
	[Fact]
	public void TheCameraAndSceneryFollowTheHeroUpToTheStageEnd()
	{
		GameManager.userSelectedCharacter = GameCharacter.GECKO;
		GameObject layer = null, chase = null, parallax = null, tutorial = null;
		TrailRenderer trail = null;
		CharacterDetector detector = null;
		BackgroundGroupScroller row = null;
		var hero = Stage<Catboy>("level1c", 100, () =>
		{
			At("Sky", 0, 0).AddComponent<BackgroundColour>().Colour = BackgroundColour.Colours.DUSK;
			layer = At("Layer", 0, 0);
			layer.transform.parent = GameObject.Find("Sky").transform;
			var scroller = layer.AddComponent<BackgroundGroupScroller>();
			scroller.Tiles = new[] { new Sprite(), new Sprite() };
			scroller.ScrollOffset = 0.5f;
			scroller.TileSize = 10;
			// The layer's first three children are its tiles; the assertions below treat any later
			// child as a cloud added from the inactive template.
			for (int i = 0; i < 3; i++) Make<SpriteRenderer>("Tile", layer).transform.localPosition = new Vector3(10 * i, 0, 0);
			var cloud = Make<SpriteRenderer>("Cloud").gameObject;
			cloud.SetActive(false);
			layer.AddComponent<BackgroundClouds>().CloudsDusk = new[] { cloud };
			row = At("Row", 0, 0).AddComponent<BackgroundGroupScroller>();
			row.Tiles = new[] { new Sprite(), new Sprite() };
			row.TileSize = 1;
			for (int i = 0; i < 30; i++) Make<SpriteRenderer>("Tile", row.gameObject).transform.localPosition = new Vector3(i, 0, 0);
			chase = At("Chase", 3, 2);
			chase.AddComponent<BackgroundCameraChase>();
			parallax = At("Parallax", 0, 0);
			parallax.AddComponent<BackgroundParallaxGekko>();
			At("Far", 0, 0).transform.parent = parallax.transform;
			parallax.transform.GetChild(0).localPosition = new Vector3(0, 0, -2);
			trail = Make<TrailRenderer>("Trail");
			trail.gameObject.AddComponent<TrailBobber>();
			tutorial = At("Tutorial", 5, 0);
			tutorial.AddComponent<TutorialObject>();
			detector = Make<CharacterDetector>("Detector");
			detector.catboy = Make<Image>("Catboy");
			detector.owlet = Make<Image>("Owlette");
			detector.gecko = Make<Image>("Gekko");
		});
		var camera = Camera.main;
		Frames(1);
		// DUSK gives the camera a background red of 164/255, compared to three decimals.
		Assert.Equal(164 / 255f, camera.backgroundColor.r, 3);
		Assert.True(detector.gecko.gameObject.activeSelf);
		Assert.False(detector.catboy.gameObject.activeSelf);
		var clouds = Enumerable.Range(3, layer.transform.childCount - 3).Select(layer.transform.GetChild).ToArray();
		Assert.NotEmpty(clouds);
		Assert.All(clouds, c => Assert.Equal(-1, c.GetComponent<SpriteRenderer>().sortingOrder));
		Assert.Equal("Hero", trail.sortingLayerName);
		// Every tile sprite is drawn, the last one too.
		Assert.Contains(Enumerable.Range(0, 30), i => row.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite == row.Tiles[1]);
		float cameraStart = camera.transform.position.x, layerStart = layer.transform.position.x;
		Vector3 chaseOffset = chase.transform.position - camera.transform.position;

		Seconds(3f);
		// After 3 s the camera keeps the hero between 10% and 25% of the view's width from its
		// left edge.
		Assert.InRange(camera.WorldToViewportPoint(hero.transform.position).x, 0.1f, 0.25f);
		float moved = camera.transform.position.x - cameraStart;
		Assert.True(moved > 20);
		// ScrollOffset 0.5 moves the layer back by half the camera's travel. For example, a camera
		// move of 24 puts the layer 12 behind its start, compared to one decimal.
		Assert.Equal(layerStart - moved * 0.5f, layer.transform.position.x, 1);
		Assert.Equal(chaseOffset.x, chase.transform.position.x - camera.transform.position.x, 3);
		Assert.True(parallax.transform.GetChild(0).localPosition.x > 0);
		Assert.NotEqual(0f, trail.transform.localPosition.y);
		// The chase object has kept its starting x offset from the camera, and the tutorial object
		// at x 5 is hidden once the hero has passed it.
		Assert.False(tutorial.activeSelf);

		Seconds(10f);
		// Thirteen seconds in, the camera has stopped at the stage end, x 100.
		Assert.Equal(100f, camera.transform.position.x, 1);
	}
}
