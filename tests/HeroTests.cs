/*
 * Plays each hero through a built stage and checks running, jumping, climbing, gravity flips,
 * power-ups, collectables, the magnet, hazards, projectile spawners and respawns. Stage sets a
 * fresh level manager and builds the hero's stage up to the given end x. Time then moves on with
 * Frames, Seconds, Until or RunTo. The assertions read what the stubs record, such as body
 * velocity, animator triggers and layer weights, and the effects source's played list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.scripts.ui;
using Xunit;
using static Program;

public class HeroTests : GameTest
{
	/// <summary>
	/// Steps frames until the hero's x passes the value, failing after 3000 frames; for example,
	/// RunTo(hero, 6) puts the hero just past a hazard at x 5.
	/// </summary>
	static void RunTo(HeroController hero, float x) => Until(() => hero.transform.position.x > x);

	static Rigidbody2D Body(HeroController hero) => hero.GetComponent<Rigidbody2D>();

	[Fact]
	public void CatboyRunsJumpsOnATapOnlyWhenGroundedAndAPowerUpBoostsHim()
	{
		var catboy = Stage<Catboy>("level1c", 500);
		Seconds(1.5f);
		// The values are compared to three decimals, so after 1.5 s Catboy must run at exactly
		// MaxSpeed.
		Assert.Equal(catboy.MaxSpeed, Body(catboy).velocity.x, 3);
		float ground = catboy.transform.position.y;
		Tap();
		Frames(10);
		Assert.True(catboy.transform.position.y > ground + 1);
		Tap();
		Frames(2);
		// A tap in mid-air gives no second jump: two frames later the vertical speed is well under
		// what a fresh jump would give.
		Assert.True(Body(catboy).velocity.y < catboy.JumpForce - 10);
		Seconds(1f);
		Assert.Equal(ground, catboy.transform.position.y, 2);

		catboy.startPowerUp();
		Frames(2);
		Assert.Equal(catboy.MaxSpeed * catboy.SpeedBoost, Body(catboy).velocity.x, 3);
		// Layer 1's weight is 1 while the power-up lasts and 0 after PowerTime. layerWeights is a
		// plain dictionary, so reading a layer that was never set would throw.
		Assert.Equal(1f, catboy.GetComponent<Animator>().layerWeights[1]);
		Seconds(catboy.PowerTime);
		Assert.Equal(catboy.MaxSpeed, Body(catboy).velocity.x, 3);
		Assert.Equal(0f, catboy.GetComponent<Animator>().layerWeights[1]);
	}

	[Fact]
	public void OwletteClimbsWhileATouchIsHeldUpToMaxAltitudeFallsOtherwiseAndHerPowerUpShowsNightObjects()
	{
		NightObject night = null;
		var owlette = Stage<Owlette>("level1o", 500, () =>
		{
			night = Make<SpriteRenderer>("Night").gameObject.AddComponent<NightObject>();
			Box(night.gameObject, 1, 1, true);
		});
		Frames(1);
		// Owlette gets 150 frames of a held, stationary touch. She must never pass MaxAltitude + 1
		// and must end within 0.5 of it. Once released, she falls back to the ground at 0.5.
		for (int i = 0; i < 150; i++)
		{
			Tap(TouchPhase.Stationary);
			Frames(1);
			Assert.True(owlette.transform.position.y < owlette.MaxAltitude + 1);
		}
		Assert.True(owlette.transform.position.y > owlette.MaxAltitude - 0.5f);
		Seconds(1f);
		Assert.Equal(0.5f, owlette.transform.position.y, 2);

		// Only the power-up shows the night object and turns on its collider. The extra 0.1 s lets
		// the power-up end before the final check.
		Assert.False(night.GetComponent<Renderer>().enabled);
		owlette.startPowerUp();
		Assert.True(night.GetComponent<Renderer>().enabled);
		Assert.True(night.GetComponent<Collider2D>().enabled);
		Seconds(owlette.PowerTime + 0.1f);
		Assert.False(night.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void GekkoFlipsGravityOnATapOnFloorOrCeilingAndSmashesObjectsDuringAPowerUp()
	{
		DestructableObject crate = null;
		GameObject coin = null;
		var gekko = Stage<Gekko>("level1g", 500, () =>
		{
			var box = At("Crate", 40, 0.5f, "Object");
			box.AddComponent<Animator>();
			Box(box, 1, 1, true);
			crate = box.AddComponent<DestructableObject>();
			coin = Collectable("Coin", 40, CollectableObject.Collectables.COIN);
			coin.tag = "Coin";
			coin.transform.parent = box.transform;
		});
		Frames(10);
		Tap();
		Frames(3);
		// The second tap comes three frames after the first, while Gekko is still in the air, and
		// is expected to be ignored. So after 20 frames he rests on the ceiling at y 3.5, flipped
		// with a negative y scale.
		Tap();
		Frames(20);
		Assert.Equal(3.5f, gekko.transform.position.y, 2);
		Assert.True(gekko.transform.localScale.y < 0);
		Tap();
		Frames(20);
		Assert.Equal(0.5f, gekko.transform.position.y, 2);

		Assert.False(coin.activeSelf);
		gekko.startPowerUp();
		// With the power-up on, passing x 41 carries Gekko through the crate at x 40. The crate's
		// collider goes off, its hidden child coin shows, and it gets the destroy trigger.
		RunTo(gekko, 41);
		Assert.False(crate.GetComponent<Collider2D>().enabled);
		Assert.True(coin.activeSelf);
		Assert.Contains("destroy", crate.GetComponent<Animator>().triggers);
		Assert.Contains(Sound.GEKKO_DESTRUCT_BRICK, Sound.effectsSource.played);
	}

	[Fact]
	public void TouchedCollectablesAreCountedAndRaiseTheirEvents()
	{
		var owlette = Stage<Owlette>("level1o", 500, () =>
		{
			Collectable("Coin", 3, CollectableObject.Collectables.COIN);
			Collectable("Coin", 4, CollectableObject.Collectables.COIN);
			Collectable("Coin", 90, CollectableObject.Collectables.COIN);
			Collectable("Health", 6, CollectableObject.Collectables.HEALTH);
			Collectable("Bonus", 8, CollectableObject.Collectables.BONUS);
			Collectable("PowerUp", 10, CollectableObject.Collectables.POWER_UP);
		});
		Frames(1);
		owlette.currentHealth = 1;
		// Reaching x 11 takes the coins at 3 and 4, the health at 6, the bonus at 8 and the
		// power-up at 10, but not the coin at 90. That gives three coins registered, two
		// collected, and health going from 1 to 2.
		RunTo(owlette, 11);
		Assert.Equal(3, CoinManager.COINS_REGISTERED);
		Assert.Equal(2, CoinManager.COINS_COLLECTED);
		Assert.Equal(2, owlette.currentHealth);
		var hud = Find<HealthHUD>();
		Assert.Same(hud.owletHealthHud[1], hud.GetComponent<Image>().sprite);
		Assert.Contains(Sound.SOUND_COLLECT_BONUS, Sound.effectsSource.played);
		Assert.Contains(Sound.SOUND_POWERUP_OWL, Sound.effectsSource.played);
		Assert.Equal(1f, owlette.GetComponent<Animator>().layerWeights[1]);
	}

	[Fact]
	public void TheMagnetPullsInCollectablesWithinItsRadius()
	{
		GameObject near = null, far = null;
		EngineHost.Build(() =>
		{
			var magnet = Make<CollectableMagnet>("Magnet");
			// 1 << 9 is the mask bit for layer 9, which both collectables are put on. With radius
			// 3, the coin at x 2 is pulled to x 0 and the one at x 10 stays where it is.
			magnet.MagnetLayerMask = 1 << 9;
			magnet.MagnetRadius = 3;
			near = Collectable("Near", 2, CollectableObject.Collectables.COIN);
			far = Collectable("Far", 10, CollectableObject.Collectables.COIN);
			near.layer = far.layer = 9;
		});
		Frames(10);
		Assert.Equal(0f, near.transform.position.x);
		Assert.Equal(10f, far.transform.position.x);
	}

	[Fact]
	public void HazardsHurtTheHeroAndObstaclesMakeItStumble()
	{
		GameObject obstacle = null;
		var catboy = Stage<Catboy>("level1c", 500, () =>
		{
			var hazard = At("Hazard", 5, 0.5f);
			hazard.AddComponent<Animator>();
			Box(hazard, 0.5f, 0.5f, true);
			hazard.AddComponent<HazardObject>();
			obstacle = At("Obstacle", 30, 0.5f, "Object");
			Box(obstacle, 1, 1, true);
		});
		// The hazard at x 5 takes health from 3 to 2, with one stumble and the impact sound. The
		// played list is then cleared so that the obstacle's sound is counted on its own.
		RunTo(catboy, 6);
		Assert.Equal(2, catboy.currentHealth);
		var hud = Find<HealthHUD>();
		Assert.Same(hud.catboyHealthHud[1], hud.GetComponent<Image>().sprite);
		Assert.Equal(new[] { "stumble" }, catboy.GetComponent<Animator>().triggers);
		Assert.Contains(Sound.SOUND_IMPACT, Sound.effectsSource.played);
		Sound.effectsSource.played.Clear();

		RunTo(catboy, 30);
		Assert.Equal(2, catboy.GetComponent<Animator>().triggers.Count(t => t == "stumble"));
		Assert.Equal(new[] { Sound.SOUND_IMPACT }, Sound.effectsSource.played);
		Assert.True(Body(catboy).velocity.x < catboy.MaxSpeed);
		RunTo(catboy, 32);
		Assert.False(obstacle.GetComponent<Collider2D>().isTrigger);
	}

	[Fact]
	public void ASpawnerShootsPooledProjectilesOnlyWhileTheHeroIsInItsZone()
	{
		ProjectileSpawner spawner = null;
		var catboy = Stage<Catboy>("level1c", 500, () =>
		{
			var projectile = new GameObject("Projectile");
			projectile.AddComponent<Animator>();
			Box(projectile, 0.5f, 0.5f, true);
			projectile.AddComponent<ProjectileObject>();
			projectile.SetActive(false);
			var zone = At("Zone", 40, 2);
			Box(zone, 20, 10, true);
			spawner = zone.AddComponent<ProjectileSpawner>();
			spawner.PoolObjects = new[] { projectile };
			spawner.PoolCount = 3;
			spawner.SpawnTime = 0.3f;
			At("SpawnPoint", 40, 3).transform.parent = zone.transform;
		});
		RunTo(catboy, 28);
		Assert.Empty(Object.FindObjectsOfType(typeof(ProjectileObject)));
		RunTo(catboy, 40);
		var shots = Object.FindObjectsOfType(typeof(ProjectileObject)).Cast<ProjectileObject>().ToArray();
		Assert.All(shots, shot => Assert.Equal(3f, shot.transform.position.y));
		Assert.Contains(shots, shot => shot.transform.position.x > catboy.transform.position.x);
		Assert.Equal("Anim_Splat", shots[0].GetComponent<Animator>().state);
		RunTo(catboy, 55);
		Seconds(2f);
		Assert.Empty(Object.FindObjectsOfType(typeof(ProjectileObject)));
	}

	[Fact]
	public void AtZeroHealthTheHeroComesBackAtTheLastCheckpointBehindItWithFullHealth()
	{
		var catboy = Stage<Catboy>("level1c", 500, () =>
		{
			At("Checkpoint", 10, 0.5f, "Checkpoint");
			At("Checkpoint", 15, 0.5f, "Checkpoint");
			At("Checkpoint", 50, 0.5f, "Checkpoint");
		});
		RunTo(catboy, 20);
		// Of the checkpoints at 10, 15 and 50, the hero killed at x 20 comes back 0.6 s later at
		// 15, the last one behind him. He returns with health 3 and runs on.
		catboy.TakeDamage(3);
		Assert.False(catboy.gameObject.activeSelf);
		Seconds(0.6f);
		Assert.True(catboy.gameObject.activeSelf);
		Assert.Equal(15f, catboy.transform.position.x);
		Assert.Equal(3, catboy.currentHealth);
		Seconds(1f);
		Assert.True(catboy.transform.position.x > 15.5f);
	}

	[Fact]
	public void FallingBelowTheCameraKillsTheHeroWhoRestartsAtTheStageStartWithNoCheckpointBehind()
	{
		var catboy = Stage<Catboy>("level1c", 500, () => At("Checkpoint", 50, 0.5f, "Checkpoint"));
		RunTo(catboy, 5);
		var ground = GameObject.Find("Ground");
		// Without the ground, Catboy falls below y -5 and is deactivated. The only checkpoint, at
		// x 50, is ahead of him, so he restarts at (0, 0.5, 0).
		ground.SetActive(false);
		Until(() => !catboy.gameObject.activeSelf);
		Assert.True(catboy.transform.position.y < -5);
		ground.SetActive(true);
		Seconds(0.6f);
		Assert.Equal(new Vector3(0, 0.5f, 0), catboy.transform.position);
	}
}
