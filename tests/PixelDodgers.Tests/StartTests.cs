/*
 * Runs the program from a fresh data folder and checks the main menu's first screen, the world
 * selector, the settings screen, and what a restart on the same folder brings back. Values are
 * read with inspect, which the Game cuts to the text after the equals sign, so numbers and flags
 * are compared as strings. The last tests cover the screenshot key and the player's one-line
 * answers to commands it cannot carry out.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PixelDodgers.Tests
{
    // The start: the main menu, the worlds, the settings and what a run keeps for the next one.
    public class StartTests
    {
        [Fact]
        public void LaunchShowsTheMainMenuOnTheLastWorldAndCharacter()
        {
            using var game = new Game();
            string screen = game.Screen();
            Assert.Contains("MainMenuUI/StartButton [button]", screen);
            // On a fresh data folder the user id line has nothing after its label.
            Assert.Contains("MainMenuUI/user_id_text \"UID: \"", screen);
            Assert.Equal("SUNSET", game.Inspect("MapController.CurrentMap"));
            Assert.Equal("JERRY", game.Inspect("PDSaveManager.LastPlayer"));
            Assert.True(game.Get<SoundController>().music_menu.isPlaying);
            // The e-mail link is not opened; the player prints it, and the test checks its
            // subject.
            Assert.Contains("OpenURL: mailto:?subject=Pixel%20Dodgers%20support", game.Run("call MainMenuUI.SendEmail"));
        }

        [Fact]
        public void WorldsGoRoundTheTenWorldsAndTheUniversalModeAndLockedOnesCannotStart()
        {
            using var game = new Game();
            // The second world starts locked, so its screen shows the locked message and no start
            // button.
            game.Run("call MainMenuUI.NextMap", "wait 1");
            Assert.Equal("CITY", game.Inspect("MapController.CurrentMap"));
            string screen = game.Screen();
            Assert.Contains("MainMenuUI/LockedMessage \"locked\"", screen);
            Assert.DoesNotContain("StartButton", screen);
            // From world 2, nine more steps reach selection 11, the universal mode, which sets
            // IsPlayingEndless. One more step wraps to the first world, and PreviousMap wraps back
            // to 11.
            for (int i = 0; i < 9; i++) game.Run("call MainMenuUI.NextMap", "wait 1");
            Assert.Equal("11", game.Inspect("MainMenuUI.CurrentWorldModeSelected"));
            Assert.Equal("True", game.Inspect("PDSaveManager.IsPlayingEndless"));
            game.Run("call MainMenuUI.NextMap", "wait 1");
            Assert.Equal("SUNSET", game.Inspect("MapController.CurrentMap"));
            game.Run("call MainMenuUI.PreviousMap", "wait 1");
            Assert.Equal("11", game.Inspect("MainMenuUI.CurrentWorldModeSelected"));
        }

        [Fact]
        public void StarsAreShownForTheWorld()
        {
            using var game = new Game();
            PDSaveManager.map1Stars = 2;
            // Stepping away and back makes the menu show the first world again, with the star
            // count set here.
            game.Run("call MainMenuUI.NextMap", "wait 1", "call MainMenuUI.PreviousMap", "wait 1");
            string screen = game.Screen();
            Assert.Contains("MainMenuUI/Stars/Star2 <star_on>", screen);
            Assert.Contains("MainMenuUI/Stars/Star3 <star_off>", screen);
        }

        [Fact]
        public void SettingsToggleAndAreKeptForTheNextRun()
        {
            using var game = new Game();
            game.Run("call PixelDodgeManager.ShowSettings", "wait 1", "call SettingsButtonSound.Toggle", "call SettingsButtonVibrate.Toggle", "call SettingsButtonMusic.Toggle", "call SettingsButtonHelp.Toggle");
            string screen = game.Screen();
            Assert.Contains("SettingsButtonSound/Text \"sound off\"", screen);
            Assert.Contains("SettingsButtonVibrate/Text \"vibrate off\"", screen);
            Assert.DoesNotContain("SettingsButtonRestore", screen);
            // Rate opens the store page, which the player prints instead of opening.
            Assert.Contains("OpenURL: market://details?id=com.rentalia.pixeldodgers", game.Run("call SettingsButtonRate.Rate", "wait 1"));
            game.Run("call SettingsButtonCredits.ShowCredits", "wait 1");
            Assert.Contains("SettingsUI/CreditsContainer/user_id_text \"UID: \"", game.Screen());
            game.Run("call SettingsButtonCredits.HideCredits", "wait 1");
            Assert.Contains("SettingsNormal/SettingsButtonSound", game.Screen());
            game.Run("call PixelDodgeManager.HideSettings", "wait 1");
            Assert.DoesNotContain("SettingsUI", game.Screen());
            Assert.Contains("MainMenuUI/StartButton", game.Screen());

            game.Restart();
            // After Restart the toggled sound, vibration and music each read 1; the music toggle
            // is kept in the field named mute.
            Assert.Equal("1", game.Inspect("PDSaveManager.sound"));
            Assert.Equal("1", game.Inspect("PDSaveManager.vibrateDisabled"));
            Assert.Equal("1", game.Inspect("PDSaveManager.mute"));
        }

        [Fact]
        public void ProgressIsKeptForTheNextRun()
        {
            using var game = new Game();
            PDSaveManager.Coins = 321;
            PDSaveManager.isMap2Locked = false;
            // Changes made by hand and through the menu are followed by quit, and the restart must
            // bring them back from the data folder.
            game.Run("call MainMenuUI.NextMap", "wait 1", "call PixelDodgeManager.ShowSettings", "wait 1", "call SettingsButtonSound.Toggle", "quit");
            // EventTracker is saved on its own and then zeroed, so the values seen after Restart
            // can only come from what Save wrote.
            EventTracker.BestTime = 50;
            EventTracker.HeartsLostTotal = 3;
            EventTracker.Save();
            EventTracker.BestTime = EventTracker.HeartsLostTotal = 0;
            game.Restart();
            Assert.Equal("321", game.Inspect("PDSaveManager.Coins"));
            Assert.Equal((50, 3), (EventTracker.BestTime, EventTracker.HeartsLostTotal));
            Assert.Equal("CITY", game.Inspect("MapController.CurrentMap"));
            Assert.Contains("MainMenuUI/StartButton", game.Screen());
        }

        [Fact]
        public void TheScreenshotKeyWritesAPng()
        {
            using var game = new Game();
            game.Run("key K");
            // Exactly one file with the capture size in its name is expected, and its first four
            // bytes are compared with the expected file signature.
            string png = Directory.GetFiles(game.Data, "screen_512x512_*.png").Single();
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
            // Both the active render texture and the taker's own texture must be cleared after the
            // capture.
            Assert.True(UnityEngine.RenderTexture.active == null && game.Get<ScreenshotTaker>().rt == null);
        }
        [Fact]
        public void ThePlayerRefusesWhatItCannotDoInOneLineAndGoesOn()
        {
            using var game = new Game();
            // Each bad command gets a one-line reply and the run goes on, as the final inspect
            // still works.
            Assert.StartsWith("unknown command: jump", game.Run("jump"));
            Assert.StartsWith("error:", game.Run("wait soon"));
            Assert.StartsWith("error:", game.Run("call NoSuchType.Go"));
            // An argument the method cannot take is reported as an error line instead of ending
            // the run.
            Assert.StartsWith("error:", game.Run("call PixelDodgeManager.NotifyNextGift 99999999999"));
            Assert.StartsWith("error:", game.Run("inspect MapController.NoSuchMember"));
            // A call on a component that is not on screen is not an error: the player says so and
            // calls nothing.
            Assert.Equal("StoreUINew is not on screen: nothing called", game.Run("call StoreUINew.Play").Trim());
            Assert.Equal("SUNSET", game.Inspect("MapController.CurrentMap"));
        }
    }
}
