/*
 * Each test builds a scene, mostly Level_10, in a Session and plays it with the start's commands
 * through s.Do. It then checks objects, script fields, the log and PlayerPrefs. Runs are counted
 * at 60 frames a second, so "run 0.1" plays 6 frames. To reach a state quickly, some tests set
 * fields, call scripts directly (Damage, ScoreIncrease) or move objects, then let frames pass so
 * the scripts react.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level scene's jobs (README), played through the start's commands.
public class LevelTests
{
	[Fact]
	public void ShipMovesByKeysAndJoystickInsideTheScrollingView()
	{
		using (Session s = new Session("Level_10"))
		{
			// The second touch is 100 pixels below the first, so the joystick is pushed down for
			// 0.3 s (18 frames) before the finger lifts.
			s.Do("touch 200 300", "touch 200 200", "run 0.3", "lift");
			Assert.True(s.Player.position.y < -1.5f);
			// Measured from the camera's x because the view keeps scrolling.
			float before = s.Player.position.x - s.Camera.x;
			s.Do("axis Horizontal 1", "run 0.5");
			Assert.True(s.Player.position.x - s.Camera.x > before + 2);
			s.Do("run 2");
			// Held right for 2 more seconds, the ship stays between 7 and 7.12 units ahead of the
			// camera instead of leaving the view.
			Assert.InRange(s.Player.position.x - s.Camera.x, 7f, 7.12f);
			Assert.True(s.Camera.x > 7);
		}
	}

	[Fact]
	public void FireDestroysAnEnemyWithItsEffectsAndSounds()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("press Fire2", "run 1.5");
			Assert.NotNull(s.Find("Laser(Clone)"));
			Assert.True(s.Printed("sound: shot"));
			// Polls in 0.1 s steps, giving the laser at most 3 more seconds to kill Shooter1.
			for (int i = 0; i < 30 && s.Find("Shooter1") != null; i++) s.Do("run 0.1");
			Assert.Null(s.Find("Shooter1"));
			Assert.NotNull(s.Find("enemyExplosion1(Clone)"));
			Assert.True(s.Printed("sound: explosion"));
		}
	}

	[Fact]
	public void PowerUpsGiveWeaponLevelRepairShieldSlowMotionAndRockets()
	{
		using (Session s = new Session("Level_10"))
		{
			PlayerScript player = s.Get<PlayerScript>("Player");
			Health health = s.Get<Health>("Player");
			// Starting from 4, the repair shows as 7, a gain of 3.
			health.health = 4;
			// Steering down for 5.5 s (330 frames) brings the first pick-up; each later 1 s run
			// expects the next one in turn.
			s.Do("axis Vertical -1", "run 5.5");
			Assert.Equal(2, player.playerGun);
			s.Do("run 1");
			Assert.Equal(2, player.gunLevel);
			s.Do("run 1");
			Assert.Equal(7, health.health);
			s.Do("run 1");
			// The private field is read by its name as spelled in the script.
			Assert.True(Session.Field<bool>(health, "shiedlEnabled"));
			Assert.True(s.Get<SpriteRenderer>("Shield").enabled);
			s.Do("run 1");
			Assert.Equal(0.5f, Time.timeScale);
			s.Do("run 2");
			Assert.Equal(3, player.playerGun);
			s.Do("press Fire2", "run 0.2");
			Assert.NotNull(s.Find("Rocket(Clone)"));
		}
	}

	[Fact]
	public void BombComesAtTheScoreThresholdAndBlastsVisibleEnemies()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1");
			// 100 points reach the bomb threshold, so the button blinks within 6 frames.
			s.Get<Score>("Score").ScoreIncrease(100);
			s.Do("run 0.1");
			Assert.Equal("BombButton_blink", s.Get<GUITexture>("BombButton").texture.name);
			s.Do("press Bomb", "run 0.1");
			Assert.NotNull(s.Find("Bomb(Clone)"));
			Assert.True(s.Printed("sound: bombLaunchSound"));
			Assert.Equal("BombButton_inactive", s.Get<GUITexture>("BombButton").texture.name);
			s.Do("run 0.5");
			Assert.Null(s.Find("Shooter1"));
			// The 100 added plus Shooter1's 20 gives 120.
			Assert.Equal(120, s.Get<Score>("Score").GetScore());
		}
	}

	[Fact]
	public void EnemiesWakeWhenSeenSplitAndLeaveOffScreen()
	{
		using (Session s = new Session("Level_10"))
		{
			EnemyMovement shooter = s.Get<EnemyMovement>("Shooter1");
			s.Do("run 0.1");
			Assert.False(shooter.enabled);
			// Until seen, the shooter stays switched off at x 14.
			Assert.Equal(14, shooter.transform.position.x);
			s.Do("axis Vertical 1", "run 2");
			Assert.True(shooter.enabled);
			Assert.True(shooter.transform.position.x < 14);
			s.Do("run 4");
			Assert.Null(s.Find("Shooter1"));
			// An enemy that leaves the screen adds nothing to the score.
			Assert.Equal(0, s.Get<Score>("Score").GetScore());
			s.Do("tap Proceed", "run 0.5");
			// Three damage kills the splitter, which leaves two halves, one above the other.
			s.Get<Health>("Splitter").Damage(3);
			s.Do("run 0.1");
			GameObject[] halves = Host.ActiveObjects.Where(o => o.name == "SplitShip(Clone)").ToArray();
			Assert.Equal(2, halves.Length);
			Assert.True(halves[0].transform.position.y > halves[1].transform.position.y);
		}
	}

	[Fact]
	public void ChainedPairFliesTogetherAndTheLastShipGoesOnAlone()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Assert.Null(s.Find("ChainSprite"));
			// Ten units ahead of the camera puts the pair into view, which creates the chain
			// objects.
			s.Find("ChainedPair").transform.position = new Vector3(s.Camera.x + 10, 0, 0);
			s.Do("run 0.5");
			Assert.NotNull(s.Find("ChainSprite"));
			Assert.NotNull(s.Find("Chain"));
			s.Get<Health>("ChainShipA").Damage(5);
			s.Do("run 0.1");
			Assert.Null(s.Find("ChainSprite"));
			// When ship A dies the chain goes, and ship B switches to movement pattern 1.
			Assert.Equal(1, s.Get<EnemyMovement>("ChainShipB").movementPattern);
		}
	}

	[Fact]
	public void ShotsAndSpecialShotsHitTheShipAndTheLivesBarFollows()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Health health = s.Get<Health>("Player");
			// With 8 health after one Gun shot, the HUD draws lives_bar four times.
			health.health = 9;
			s.Shoot("Gun", s.Player.position + new Vector3(1.5f, 0, 0));
			s.Do("run 0.3");
			Assert.Equal(8, health.health);
			Assert.Equal(4, Host.Drawn.Count(d => d.Value.name == "lives_bar"));
			s.Shoot("SpecialGun6", s.Player.position + new Vector3(1.5f, 0, 0));
			s.Do("run 0.3");
			// SpecialGun6 brings the LimitMove message, which is type 6 in the rule tests.
			Assert.True(s.Get<GUITexture>("LimitMove").enabled);
			Vector3 before = s.Player.position - s.Camera;
			s.Shoot("SpecialGun4", s.Player.position + new Vector3(1.5f, 0, 0));
			s.Do("run 0.3");
			// SpecialGun4 moves the ship more than half a unit relative to the view.
			Assert.True((before - (s.Player.position - s.Camera)).magnitude > 0.5f);
			health.health = 1;
			s.Shoot("Gun", s.Player.position + new Vector3(1.5f, 0, 0));
			s.Do("run 0.3");
			Assert.Null(s.Find("Player"));
			Assert.True(s.Printed("sound: destroySound"));
		}
	}

	[Fact]
	public void BossGoesThroughItsThreePhases()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1.5", "tap Proceed");
			GameObject boss = s.Find("Boss");
			// Six units ahead of the camera brings the boss into view, which enables its Health.
			boss.transform.position = new Vector3(s.Camera.x + 6, 0, 0);
			s.Do("run 0.2");
			Health health = boss.GetComponent<Health>();
			Assert.True(health.enabled);
			// Ten damage starts phase two: the second collider is used, there is a 10-point shield
			// and the boss_half sprite.
			health.Damage(10);
			s.Do("run 3");
			PolygonCollider2D[] colliders = boss.GetComponents<PolygonCollider2D>();
			Assert.True(colliders[1].enabled && !colliders[0].enabled);
			Assert.Equal(10, health.shieldHealth);
			Assert.True(boss.GetComponentInChildren<ShieldScript>().renderer.enabled);
			Assert.Equal("boss_half", boss.GetComponent<SpriteRenderer>().sprite.name);
			health.ShieldDiasble();
			// Whatever health remains, this leaves exactly 6, which starts phase three; the shield
			// is dropped first so the damage reaches health.
			health.Damage(health.health - 6);
			s.Do("run 3");
			Assert.True(colliders[2].enabled && !colliders[1].enabled);
			Assert.Equal("boss_end", boss.GetComponent<SpriteRenderer>().sprite.name);
			s.Do("run 4.5");
			// In phase three the boss's x speed settles between 3 and 4.
			Assert.InRange(boss.GetComponent<EnemyMovement>().speed.x, 3, 4);
		}
	}

	[Fact]
	public void AttackFieldDamagesTheShipItTouches()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1.5", "tap Proceed");
			Health player = s.Get<Health>("Player");
			s.Find("AttackField").transform.position = s.Player.position;
			s.Do("run 0.1");
			// The field takes 2 of the ship's starting 20.
			Assert.Equal(18, player.health);
		}
	}

	[Fact]
	public void ScoreCountsKillsOnTheHudAgainstTheLevelTotal()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1");
			s.Get<Health>("Shooter1").Damage(2);
			s.Do("run 0.1");
			Score score = s.Get<Score>("Score");
			Assert.Equal(20, score.GetScore());
			// The HUD pads the score to five digits, so 20 shows as "00020".
			Assert.Equal("00020", s.Get<GUIText>("Score").text);
			Assert.Equal(260, score.GetTotalScore());
		}
	}

	[Fact]
	public void PauseByEscapeButtonOrFocusThenContinueRestartOrMenu()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("key escape", "run 0.5");
			Assert.Equal(0, Time.timeScale);
			Assert.NotNull(s.Find("PauseScreen"));
			Assert.Null(s.Find("GUI"));
			float x = s.Player.position.x;
			s.Do("run 1");
			// While paused the ship does not move for a whole second.
			Assert.Equal(x, s.Player.position.x);
			s.Do("tap Continue", "run 0.3");
			Assert.Equal(1, Time.timeScale);
			Assert.Null(s.Find("PauseScreen"));
			Assert.NotNull(s.Find("GUI"));
			// Host.Focus sends OnApplicationFocus(true) to all objects, and that pauses the game
			// here.
			s.Do("focus", "run 0.1");
			Assert.Equal(0, Time.timeScale);
			s.Do("tap PauseButton", "run 0.1");
			Assert.Equal(1, Time.timeScale);
			s.Do("tap PauseButton", "tap Restart");
			// Restart reloads the scene, so its load line appears twice and time runs at 1 again.
			Assert.Equal(2, s.Log.Count(l => l == "scene: Level_10 loaded"));
			Assert.Equal(1, Time.timeScale);
			s.Do("tap PauseButton", "tap ToMainMenu");
			Assert.True(s.Printed("scene: MainMenu loaded"));
		}
	}

	[Fact]
	public void WonLevelShowsStarsAndTallySavesProgressSharesAndReturnsToMenu()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Score score = s.Get<Score>("Score");
			// 200 points is worth two stars but not three, as Star3 shows; destroying the boss
			// wins the level.
			score.ScoreIncrease(200);
			Object.Destroy(s.Find("Boss"));
			s.Do("run 3.2");
			Assert.NotNull(s.Find("GameWin"));
			Assert.Null(s.Find("GUI"));
			Assert.NotNull(s.Find("Star1"));
			Assert.NotNull(s.Find("Star2"));
			Assert.Null(s.Find("Star3"));
			s.Do("run 1");
			Assert.Equal(score.GetScore().ToString("00000"), s.Get<GUIText>("ScoreCounter").text);
			Assert.True(s.Printed("sound: score_tick"));
			s.Do("tap ShareFB");
			Assert.Contains(s.Log, l => l.StartsWith("open URL: https://www.facebook.com/dialog/feed") && l.Contains("finished+Level+1+of+Zone+1+with+score+" + score.GetScore()));
			s.Do("run 2");
			Assert.True(s.Printed("scene: MainMenu loaded"));
			// A win opens Level_11 and saves the stars and score under the level's keys.
			Assert.Equal(1, PlayerPrefs.GetInt("Level_11"));
			Assert.Equal(2, PlayerPrefs.GetInt("StarsLevel_10"));
			Assert.Equal(score.GetScore(), PlayerPrefs.GetInt("ScoreLevel_10"));
			Assert.DoesNotContain(s.Log, l => l.StartsWith("exception in EndGame"));
		}
	}

	[Fact]
	public void LostLevelShowsTheEndScreenWithoutSaving()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			Object.Destroy(s.Find("Player"));
			s.Do("run 3.2");
			Assert.NotNull(s.Find("GameOver"));
			Assert.Null(s.Find("GameWin"));
			s.Do("run 2.5");
			Assert.True(s.Printed("scene: MainMenu loaded"));
			// A loss opens no next level.
			Assert.False(PlayerPrefs.HasKey("Level_11"));
		}
	}

	[Fact]
	public void TutorialShowsOnTheWayAndProceedReturnsToTheGame()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1");
			Assert.Null(s.Find("TutorialScreen"));
			s.Do("run 1");
			Assert.NotNull(s.Find("TutorialScreen"));
			Assert.Null(s.Find("GUI"));
			s.Do("tap Proceed", "run 0.1");
			Assert.Null(s.Find("TutorialScreen"));
			Assert.NotNull(s.Find("GUI"));
		}
	}

	[Fact]
	public void MusicCrossfadesAtItsTrigger()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 0.1");
			// The fade trigger is moved onto the ship so it fires at once.
			s.Find("MusicFade").transform.position = s.Player.position;
			s.Do("run 1.5");
			AudioSource music = s.Get<AudioSource>("Main Camera");
			Assert.True(music.volume < 1);
			s.Do("run 2");
			Assert.Equal("music_boss", music.clip.name);
			Assert.True(s.Printed("sound: music_boss"));
		}
	}

	[Fact]
	public void SoundsFollowTheSoundOption()
	{
		using (Session s = new Session("Level_10"))
		{
			Options.sound = false;
			s.Do("load Level_10");
			// The log count is taken after the reload, so only sounds played after it are checked.
			int loaded = s.Log.Count;
			s.Do("press Fire2", "run 1");
			Assert.False(s.Get<AudioSource>("Barrel2").enabled);
			Assert.DoesNotContain(s.Log.Skip(loaded), l => l == "sound: shot");
		}
	}

	[Fact]
	public void BackgroundLoopsAndTheGlowFollowsTheShip()
	{
		using (Session s = new Session("Level_10"))
		{
			s.Do("run 1", "tap Proceed", "axis Vertical 1", "run 8");
			Assert.True(s.Find("Bg1").transform.position.x > s.Find("Bg3").transform.position.x);
			Assert.Equal(s.Player.position.x + 0.15f, s.Find("EngineGlow").transform.position.x, 3);
			Assert.Equal(s.Player.position.y, s.Find("EngineGlow").transform.position.y, 3);
		}
	}

	[Fact]
	public void InterstitialShowsOnEverySecondLevelStartedFromTheMenuAlsoAcrossStarts()
	{
		// One round goes menu → zone list → zone 1 → Level_10, plays 1 s, pauses, then returns to
		// the main menu.
		string[] round = { "tap Play", "run 0.2", "tap Zone_1", "run 0.2", "tap Level_10", "run 1", "key escape", "run 0.5", "tap ToMainMenu", "run 0.2" };
		using (Session s = new Session("MainMenu"))
		{
			int[] shown = new int[3];
			for (int i = 0; i < 3; i++)
			{
				s.Do(round);
				shown[i] = s.Log.Count(l => l == "ad: interstitial level-interstitial shown");
			}
			// The ad is shown in rounds one and three, that is on every second level start.
			Assert.Equal(new[] { 1, 1, 2 }, shown);
			// The new session reads the same prefs file, so its round counts as the fourth start
			// and shows no ad.
			using (Session next = new Session("MainMenu", s.PrefsPath))
			{
				next.Do(round);
				Assert.True(next.Printed("scene: Level_10 loaded"));
				Assert.False(next.Printed("ad: interstitial level-interstitial shown"));
			}
		}
	}
}
