/*
 * Each test starts MainMenu or a story scene in a Session and drives it by taps, keys and runs. It
 * then checks screens, button textures, the log and PlayerPrefs, partly saved to the prefs file
 * and read by a second Session.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu's and the story slides' jobs (README), played through the start's commands.
public class MenuTests
{
	[Fact]
	public void OptionsGetDefaultsOnFirstStartAreSavedAndLoadedOnTheNext()
	{
		string prefs;
		using (Session s = new Session("MainMenu"))
		{
			prefs = s.PrefsPath;
			// A first start stores the defaults: music on, zone 1 open and its first story scene
			// open.
			Assert.Equal("True", PlayerPrefs.GetString("Music"));
			Assert.Equal(1, PlayerPrefs.GetInt("Zone_1"));
			Assert.Equal(1, PlayerPrefs.GetInt("Video_11"));
			s.Do("tap OptionsButton", "run 0.2", "tap Music", "run 0.2");
			s.Do("key escape", "run 0.2");
			Assert.NotNull(s.Find("MainMenu"));
			Assert.Null(s.Find("Options"));
			// Set to true by hand, so false in the next session proves the saved value was loaded.
			Options.music = true;
			using (Session next = new Session("MainMenu", prefs))
			{
				Assert.False(Options.music);
				Assert.True(next.Get<AudioSource>("Main Camera").mute);
			}
		}
	}

	[Fact]
	public void OptionButtonsSwitchMusicSoundGraphicsAndResetProgress()
	{
		using (Session s = new Session("MainMenu"))
		{
			s.Do("tap OptionsButton", "run 0.2", "tap Music", "run 0.2", "tap Sound", "run 0.2");
			Assert.Equal("Music_off", s.Get<GUITexture>("Music").texture.name);
			Assert.True(s.Printed("sound: music_menu muted"));
			Assert.False(Options.sound);
			Assert.Equal("Sound_off", s.Get<GUITexture>("Sound").texture.name);
			s.Do("tap Graphics", "run 0.2");
			// The first Graphics tap sets quality 2; the second saves 0, so the setting wraps
			// around.
			Assert.Equal(2, Host.QualityLevel);
			Assert.Equal("graphics_high", s.Get<GUITexture>("Graphics").texture.name);
			s.Do("tap Graphics", "run 0.2");
			Assert.Equal(0, PlayerPrefs.GetInt("Graphics"));
			PlayerPrefs.SetInt("Level_11", 1);
			s.Do("tap ResetProgress", "run 0.3");
			Assert.False(PlayerPrefs.HasKey("Level_11"));
			// The reset removes opened levels but reopens zone 1 and keeps the option values.
			Assert.Equal(1, PlayerPrefs.GetInt("Zone_1"));
			Assert.Equal("False", PlayerPrefs.GetString("Music"));
			Assert.NotNull(s.Find("MainMenu"));
		}
	}

	[Fact]
	public void TouchButtonsSwitchScreensLoadALevelAndKeyTLoadsTheNextScene()
	{
		using (Session s = new Session("MainMenu"))
		{
			Rect play = s.Get<GUITexture>("Play").GetScreenRect();
			// On the 1280×720, 160 dpi screen that Game sets, the Play button measures 144×72
			// pixels, within 1 pixel.
			Assert.Equal(144, play.width, 1);
			Assert.Equal(72, play.height, 1);
			s.Do("tap Play", "run 0.2");
			Assert.NotNull(s.Find("ZoneList"));
			Assert.Null(s.Find("MainMenu"));
			s.Do("tap Zone_1", "run 0.2");
			Assert.NotNull(s.Find("Zone1"));
			s.Do("tap Level_10");
			Assert.True(s.Printed("scene: Level_10 loaded"));
			s.Do("load MainMenu", "key t");
			// Key t loads the next scene of the build order after MainMenu.
			Assert.Equal("Video_11", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ZonesAndLevelsShowWhatIsOpenWithTheStarsWon()
	{
		using (Session s = new Session("MainMenu"))
		{
			PlayerPrefs.SetInt("Level_11", 1);
			PlayerPrefs.SetInt("StarsLevel_10", 3);
			PlayerPrefs.SetInt("StarsLevel_11", 2);
			PlayerPrefs.SetInt("Level_20", 1);
			s.Do("load MainMenu", "tap Play", "run 0.2");
			// Opening Level_20 opens zone 2 through the level detection.
			Assert.Equal(1, PlayerPrefs.GetInt("Zone_2"));
			// 3 + 2 stars won in zone 1, shown against 30.
			Assert.Equal("05/30", s.Find("Zone_1").GetComponentInChildren<GUIText>().text);
			Assert.NotNull(s.Find("Zone_2").GetComponentInChildren<GUIText>());
			Assert.Null(s.Find("Zone_3").GetComponentInChildren<GUIText>());
			s.Do("tap Zone_3", "run 0.2");
			Assert.Null(s.Find("Zone3"));
			Assert.Equal("Zone_3_inactive", s.Get<GUITexture>("Zone_3").texture.name);
			s.Do("tap Zone_1", "run 0.2");
			// Minus the button's own texture, which leaves the star textures: 3 and 2.
			Assert.Equal(3, s.Find("Level_10").GetComponentsInChildren<GUITexture>().Length - 1);
			Assert.Equal(2, s.Find("Level_11").GetComponentsInChildren<GUITexture>().Length - 1);
			Assert.Null(s.Find("Level_12").GetComponentInChildren<StarLevel>());
			Assert.Equal("Level_12_inactive", s.Get<GUITexture>("Level_12").texture.name);
			s.Do("tap Level_12", "run 0.1");
			// A locked level's button loads nothing.
			Assert.False(s.Printed("scene: Level_12 loaded"));
			s.Do("tap Level_11");
			Assert.True(s.Printed("scene: Level_11 loaded"));
		}
	}

	[Fact]
	public void ShareButtonsOpenTheSharePages()
	{
		using (Session s = new Session("MainMenu"))
		{
			s.Do("tap ShareTwitter", "run 0.2", "tap ShareFB", "run 0.2");
			Assert.Contains("open URL: http://twitter.com/intent/tweet?text=Space+Shift%0AThey+are+came+for+easy+target!+Not+on+my+watch!%0A101%25+awesome+experience!&url=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.ZENVERIA.SPACESHIFT&related=%40SpaceShift&lang=en", s.Log);
			Assert.Contains(s.Log, l => l.StartsWith("open URL: https://www.facebook.com/dialog/feed?app_id=") && l.Contains("&name=Space+Shift&"));
		}
	}

	[Fact]
	public void BannerShowsOnMainAndOptionsScreensHidesElsewhereAndInterstitialComesEvery45Seconds()
	{
		using (Session s = new Session("MainMenu"))
		{
			s.Do("run 1");
			// The banner loads 30 frames after the start and is shown on the main screen.
			Assert.Equal("ad: banner menu-banner shown", s.Log.Last(l => l.StartsWith("ad:")));
			s.Do("tap Play", "run 0.2");
			Assert.Equal("ad: banner menu-banner hidden", s.Log.Last(l => l.StartsWith("ad:")));
			s.Do("key escape", "run 14");
			Assert.Equal("ad: banner menu-banner hidden", s.Log.Last(l => l.StartsWith("ad:")));
			// After escape the banner stays hidden for at least 14 s and is back within 1.5 s
			// more; AdClose repeats that.
			s.Do("run 1.5");
			Assert.Equal("ad: banner menu-banner shown", s.Log.Last(l => l.StartsWith("ad:")));
			s.Do("tap AdClose", "run 14");
			Assert.Equal("ad: banner menu-banner hidden", s.Log.Last(l => l.StartsWith("ad:")));
			s.Do("run 1.5");
			Assert.Equal("ad: banner menu-banner shown", s.Log.Last(l => l.StartsWith("ad:")));
			Assert.DoesNotContain("ad: interstitial menu-interstitial shown", s.Log);
			s.Do("run 14");
			// Counting the taps, about 46 s have passed, past the 45 s at which the first
			// interstitial comes.
			Assert.Equal(1, s.Log.Count(l => l == "ad: interstitial menu-interstitial shown"));
		}
	}

	[Fact]
	public void SlidesShowInTurnThenByHandAndTheSceneMovesOn()
	{
		using (Session s = new Session("Video_11"))
		{
			s.Do("run 1");
			Assert.Null(s.Find("Slide2"));
			s.Do("run 2.5");
			Assert.NotNull(s.Find("Slide2"));
			Assert.Null(s.Find("ManualControl"));
			// The click switches to manual control; Forward then moves on to Slide3.
			s.Do("click", "tap Forward", "run 0.1");
			Assert.NotNull(s.Find("Slide3"));
			// Three Backs from Slide3 stop at Slide1.
			s.Do("tap Back", "tap Back", "tap Back", "run 0.1");
			Assert.Null(s.Find("Slide2"));
			Assert.NotNull(s.Find("Slide1"));
			s.Do("run 17");
			Assert.Equal("Level_10", Application.loadedLevelName);
			// Fire1 skips Video_12 to the next scene, Video_21.
			s.Do("load Video_12", "press Fire1", "run 0.1");
			Assert.Equal("Video_21", Application.loadedLevelName);
		}
	}
}
