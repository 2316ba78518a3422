/*
 * The tests set up one rule at a time, often by calling a script or setting a field, and check the
 * exact result. Theories cover several cases of one rule, such as each gun level, star count,
 * joystick type or limit type.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, related cases grouped.
public class RuleTests
{
	/// <summary>
	/// Each level opens its own set of Gun1's five barrels.
	/// </summary>
	[Theory]
	[InlineData(0, "Barrel0")]
	[InlineData(1, "Barrel2")]
	[InlineData(2, "Barrel0 Barrel1")]
	[InlineData(3, "Barrel2 Barrel3 Barrel4")]
	[InlineData(4, "Barrel0 Barrel1 Barrel3 Barrel4")]
	public void MultiBarrelGunOpensBarrelsByLevel(int level, string barrels)
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			GunTypeComplect gun = s.Get<GunTypeComplect>("Gun1");
			gun.GunLevel(level);
			Assert.Equal(barrels, string.Join(" ", gun.GetComponentsInChildren<Shooting>().Where(b => b.enabled).Select(b => b.name)));
		}
	}

	[Fact]
	public void GunLevelStopsAtFourAndANewWeaponTakesTwoLevelsOff()
	{
		using (Session s = new Session("Level_10"))
		{
			PlayerScript player = s.Get<PlayerScript>("Player");
			s.Do("run 0.1");
			player.gunLevel = 9;
			s.Do("run 0.1");
			// A gun level of 9 is cut back to 4 within six frames.
			Assert.Equal(4, player.gunLevel);
			player.playerGun = 2;
			s.Do("run 0.1");
			// Switching to weapon 2 takes two levels off, 4 → 2, disables Gun1 and passes level 2
			// to Gun2's barrel.
			Assert.Equal(2, player.gunLevel);
			Assert.False(s.Get<GunTypeComplect>("Gun1").enabled);
			Assert.Equal(2, Session.Field<int>(s.Find("Gun2").GetComponentInChildren<Shooting>(), "currentLevel"));
		}
	}

	[Fact]
	public void RocketBurstHoldsAsManyRocketsAsTheGunLevel()
	{
		using (Session s = new Session("Level_10"))
		{
			PlayerScript player = s.Get<PlayerScript>("Player");
			player.playerGun = 3;
			s.Do("run 0.1");
			player.gunLevel = 3;
			s.Do("run 0.1", "press Fire2", "run 0.5");
			// Gun level 3 fires three rockets.
			Assert.Equal(3, Host.ActiveObjects.Count(o => o.name == "Rocket(Clone)"));
		}
	}

	[Fact]
	public void AutoAimKeepsItsTargetWhileItLives()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			s.Find("Shooter1").transform.position = new Vector3(s.Camera.x + 3, 2, 0);
			s.Find("Shooter2").transform.position = new Vector3(s.Camera.x + 5, -2, 0);
			s.Do("run 0.1");
			Shooting barrel = s.Find("Gun1").GetComponentsInChildren<Shooting>().First(b => b.enabled);
			barrel.isAutoAim = true;
			GameObject[] targets = new GameObject[30];
			for (int i = 0; i < 30; i++)
			{
				// 0.017 s rounds to exactly one frame, so the target is sampled on 30 frames in a
				// row.
				s.Do("run 0.017");
				targets[i] = Session.Field<GameObject>(barrel, "target");
			}
			Assert.NotNull(targets[0]);
			Assert.All(targets, t => Assert.Same(targets[0], t));
		}
	}

	[Theory]
	[InlineData(234, 3)]
	[InlineData(195, 2)]
	[InlineData(100, 1)]
	public void FinishedLevelSavesStarsByScoreShareTheNextLevelAndTheZoneVideo(int score, int stars)
	{
		using (Session s = new Session("Level_18"))
		{
			s.Do("run 0.1");
			s.Get<Score>("Score").ScoreIncrease(score);
			s.Get<EndGame>("EndGame").SaveProgress();
			Assert.Equal(stars, PlayerPrefs.GetInt("StarsLevel_18"));
			Assert.Equal(score, PlayerPrefs.GetInt("ScoreLevel_18"));
			Assert.Equal(1, PlayerPrefs.GetInt("Level_19"));
			Assert.Equal(1, PlayerPrefs.GetInt("Video_12"));
		}
	}

	[Fact]
	public void BestScoreAndStarsAreNotLoweredAndOnlyLevelEightOpensTheVideo()
	{
		using (Session s = new Session("Level_19"))
		{
			PlayerPrefs.SetInt("ScoreLevel_19", 999);
			PlayerPrefs.SetInt("StarsLevel_19", 3);
			s.Do("run 0.1");
			s.Get<Score>("Score").ScoreIncrease(10);
			s.Get<EndGame>("EndGame").SaveProgress();
			// A lower new score and star count leave the saved best of 999 and 3 unchanged.
			Assert.Equal(999, PlayerPrefs.GetInt("ScoreLevel_19"));
			Assert.Equal(3, PlayerPrefs.GetInt("StarsLevel_19"));
			Assert.Equal(1, PlayerPrefs.GetInt("Level_20"));
			// Level_19 opens no story scene.
			Assert.DoesNotContain(Host.Prefs.Keys, k => k.StartsWith("Video_"));
		}
	}

	[Fact]
	public void StarsInZoneCountOnlyOpenLevelsOfThatZone()
	{
		// Runs without a session, so the prefs are cleared first.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Level_10", 1);
		PlayerPrefs.SetInt("StarsLevel_10", 3);
		PlayerPrefs.SetInt("StarsLevel_11", 2);
		PlayerPrefs.SetInt("Level_29", 1);
		PlayerPrefs.SetInt("StarsLevel_29", 1);
		// Level_11 is not open, so its 2 stars are not counted: zone 1 gives 3, zone 2 gives
		// Level_29's 1, zone 3 gives 0.
		Assert.Equal(3, Options.NumberOfStarsInZone("1"));
		Assert.Equal(1, Options.NumberOfStarsInZone("2"));
		Assert.Equal(0, Options.NumberOfStarsInZone("3"));
	}

	[Theory]
	[InlineData(OutputForceType.Linear, 0.5f)]
	[InlineData(OutputForceType.Cubic, 0.25f)]
	[InlineData(OutputForceType.Exponential, 0.37754f)]
	public void JoystickForceFollowsItsTypeUpToTheThumbAreaEdge(OutputForceType type, float force)
	{
		using (Session s = new Session("Level_10"))
		{
			JoystickCircle joystick = s.Get<JoystickCircle>("Joystick");
			joystick.forceOutputType = type;
			// The second touch is 51.2 pixels right of the first; the data gives the force each
			// type yields at that distance.
			s.Do("touch 200 300", "touch 251.2 300");
			Assert.Equal(force, joystick.outputForce, 3);
			Assert.Equal(1, joystick.outputXY.x, 3);
			// Two hundred pixels up is past the thumb area's edge, so the force is capped at 1,
			// pointing straight up.
			s.Do("touch 200 500");
			Assert.Equal(1, joystick.outputForce);
			Assert.Equal(1, joystick.outputXY.y, 3);
			s.Do("lift", "run 0.1");
			Assert.Equal(0, joystick.outputForce);
		}
	}

	[Fact]
	public void ShieldTurnsShotsBackAndBlocksDamage()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Health health = s.Get<Health>("Player");
			// Freeze(5) raises the ship's shield for 5 s, after which its collider is off again.
			health.Freeze(5);
			ShotParameters shot = s.Shoot("Gun", s.Player.position + new Vector3(1.5f, 0, 0));
			s.Do("run 0.2");
			Assert.Equal(20, health.health);
			Assert.True(shot);
			Assert.False(shot.isEnemyShot);
			// The shot is turned back as a player shot with no damage, and the ship keeps its 20.
			Assert.Equal(0, shot.damage);
			s.Do("run 5");
			Assert.False(health.GetComponentInChildren<CircleCollider2D>().enabled);
		}
	}

	[Fact]
	public void EnemyShieldWearsOutUnderFireThenTheShipTakesDamage()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Health boss = s.Get<Health>("Boss");
			boss.transform.position = new Vector3(s.Camera.x + 6, 0, 0);
			s.Do("run 0.1");
			boss.shieldHealth = 1;
			boss.Freeze(60);
			s.Shoot("Barrel2", boss.transform.position - new Vector3(3, 0, 0));
			s.Do("run 0.3");
			// The first shot only spends the 1-point shield, leaving health at 24; the second
			// takes one point.
			Assert.Equal(24, boss.health);
			Assert.False(boss.GetComponentInChildren<CircleCollider2D>().enabled);
			s.Shoot("Barrel2", boss.transform.position - new Vector3(3, 0, 0));
			s.Do("run 0.3");
			Assert.Equal(23, boss.health);
		}
	}

	[Theory]
	[InlineData(6, "LimitMove")]
	[InlineData(7, "LimitFiring")]
	[InlineData(8, "LimitInvert")]
	public void CapabilityLimitShowsItsMessageForItsTime(int type, string message)
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			s.Get<Health>("Player").ReduceMovementSpeed(1, type);
			s.Do("axis Vertical 1", "press Fire2", "run 0.5");
			Assert.True(s.Get<GUITexture>(message).enabled);
			Assert.Equal(type == 7, s.Find("Laser(Clone)") == null);
			float moved = s.Get<PlayerScript>("Player").rigidbody2D.velocity.y;
			// Up at full axis gives velocity 8; type 6 slows it to 2.4, type 8 turns it to −8, and
			// type 7 only stops firing.
			Assert.Equal(type == 6 ? 2.4f : type == 8 ? -8 : 8, moved, 3);
			s.Do("run 0.6");
			// The 1 s limit is over by 1.1 s.
			Assert.False(s.Get<GUITexture>(message).enabled);
		}
	}

	[Fact]
	public void LimitShotsSlowOrSilenceEnemiesToo()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Health shooter = s.Get<Health>("Shooter1");
			shooter.ReduceMovementSpeed(3, 6);
			shooter.ReduceMovementSpeed(2, 7);
			// The same type numbers set an enemy's movement timer (6) and firing timer (7) to the
			// given seconds.
			Assert.Equal(3, Session.Field<float>(shooter.GetComponent<EnemyMovement>(), "limitMovementTimer"));
			Assert.Equal(2, Session.Field<float>(shooter.GetComponent<EnemyScript>(), "limitFiringTimer"));
		}
	}

	[Fact]
	public void RamsAndKamikazesHurtTheShipAndDie()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Health health = s.Get<Health>("Player");
			s.Find("Kamikaze").transform.position = s.Player.position;
			s.Do("run 0.1");
			// The kamikaze takes 3 of 20 and Shooter2's ram takes 6 more; both die.
			Assert.Equal(17, health.health);
			Assert.Null(s.Find("Kamikaze"));
			s.Find("Shooter2").transform.position = s.Player.position;
			s.Do("run 0.1");
			Assert.Equal(11, health.health);
			Assert.Null(s.Find("Shooter2"));
		}
	}

	[Fact]
	public void OpenZonesOpenTheirFirstLevelAndVideoAndAnOpenFirstLevelOpensItsZone()
	{
		using (Session s = new Session("MainMenu"))
		{
			PlayerPrefs.SetInt("Level_20", 1);
			PlayerPrefs.SetInt("Zone_3", 1);
			s.Do("tap Play", "run 0.2");
			// Level_10 opens because zone 1 is open by default; Level_20 opens zone 2, and the
			// open zones 2 and 3 open their first levels and Video_21.
			Assert.Equal(1, PlayerPrefs.GetInt("Level_10"));
			Assert.Equal(1, PlayerPrefs.GetInt("Zone_2"));
			Assert.Equal(1, PlayerPrefs.GetInt("Level_30"));
			Assert.Equal(1, PlayerPrefs.GetInt("Video_21"));
			Assert.False(PlayerPrefs.HasKey("Zone_4"));
			Assert.False(PlayerPrefs.HasKey("Level_40"));
			Assert.False(PlayerPrefs.HasKey("Video_41"));
		}
	}

	[Fact]
	public void SlowMotionLeavesAPauseAloneAndComesBackAfterIt()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			s.Find("PowerUpSlomo").transform.position = s.Player.position;
			s.Do("run 0.1");
			Assert.Equal(0.5f, Time.timeScale);
			s.Do("key escape", "run 0.5");
			Assert.Equal(0, Time.timeScale);
			s.Do("tap Continue", "run 0.3");
			// Continue brings back the slow motion's 0.5, not 1; after 6 s more the power-up ends
			// and time runs at 1.
			Assert.Equal(0.5f, Time.timeScale);
			s.Do("run 6");
			Assert.Equal(1, Time.timeScale);
		}
	}
}
