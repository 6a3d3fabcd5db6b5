/*
 * Drives the world logic through played rounds and direct calls. Full rounds are run to game over
 * with stars awarded, and then the unlock, the star display, achievements and top times are read
 * back. The hazard tests unlock a world by clearing a PDSaveManager lock flag, step to it with the
 * menu's map buttons and check its hazard. The last test calls MapController's static and instance
 * methods with saved top times set by hand. Each test owns a fresh Game, whose constructor
 * restores the statics, so the flags set here do not carry into the next test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace PixelDodgers.Tests
{
    // MapController: worlds, locks, stars, top times and the hazards of the worlds.
    public class MapTests
    {
        [Fact]
        public void ThreeStarsUnlockTheNextWorldAndBestTimesAreKeptPerWorldAndForTheUniversalMode()
        {
            using var game = new Game();
            var round = game.Play();
            // Three stars in one round on the first world unlock the next one. The round is not
            // calm, so fireballs end it within the wait.
            for (int i = 0; i < 3; i++) round.AwardStar();
            Assert.True(game.WaitUntil(() => round.isGameOver, 180));
            // The saved top time is later compared with this timer floored to whole seconds.
            float sunset = Mathf.Floor(round.timer);
            // Twelve seconds of game time let the game-over sequence finish before the unlock and
            // the rewards are read.
            game.Run("wait 12");
            Assert.False(MapController.Instance.IsMapLocked(MapController.MAP_NAME.CITY));
            Assert.Contains("GameOverMessageUnlocked", game.Screen());
            Assert.Contains(Achievements.ThreeMaries, GooglePlayGames.PlayGamesPlatform.Instance.Load().Achievements);
            Assert.Contains(Achievements.ThreeMaries, game.Run("call PixelDodgeManager.ShowAchievements", "wait 1"));

            // After the restart the menu is on the newly unlocked world, so PreviousMap is needed
            // to see the first world's stars.
            game.Run("call EndlessDodge.RestartGameButton", "wait 1");
            Assert.Equal(MapController.MAP_NAME.CITY, MapController.Instance.CurrentMap);
            Assert.Contains("MainMenuUI/StartButton", game.Screen());
            game.Run("call MainMenuUI.PreviousMap", "wait 1");
            Assert.Contains("MainMenuUI/Stars/Star3 <star_on>", game.Screen());

            // The universal mode starts locked, and clearing its flag by hand lets the menu select
            // it. From the first world, one step back wraps to it and sets IsPlayingEndless.
            PDSaveManager.isMapUniversalLocked = false;
            game.Run("call MainMenuUI.PreviousMap", "wait 1");
            Assert.True(PDSaveManager.IsPlayingEndless);
            round = game.Play(1);
            Assert.True(game.WaitUntil(() => round.isGameOver, 180));
            float universal = Mathf.Floor(round.timer);
            game.Run("wait 12");
            // The universal time is read with UNDEFINED and the mode flag true, and it is kept
            // apart from the first world's time.
            Assert.Equal(universal, MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true));
            Assert.Equal(sunset, MapController.Instance.GetTopTime(MapController.MAP_NAME.SUNSET));
        }

        [Fact]
        public void TheDesertSpikesHitACharacterWhoStaysThreeSecondsOnASquare()
        {
            using var game = new Game();
            // Two NextMap steps from the first world reach the desert. The locks are cleared
            // because a locked world does not start.
            PDSaveManager.isMap2Locked = PDSaveManager.isMap3Locked = false;
            game.Run("call MainMenuUI.NextMap", "wait 1", "call MainMenuUI.NextMap", "wait 1");
            Assert.Equal(MapController.MAP_NAME.DESERT, MapController.Instance.CurrentMap);
            var round = game.Play(1);
            var spikes = game.Get<Spikes>().GetComponent<Animator>();
            // The character moves up once and then stays. After two seconds it is short of the
            // three-second stay, and the next 1.2 s takes it past three seconds.
            game.Run("wait 2", "key UpArrow", "wait 2");
            Assert.DoesNotContain("spikes", spikes.Triggers);
            game.Run("wait 1.2");
            Assert.Contains("spikes", spikes.Triggers);
            // By the 195-unit squares used in SquareOf, y = 195 and x = 0 is square (2,1), the
            // square the UpArrow moved the character to.
            Assert.Equal(new Vector3(0, 195, 0), spikes.transform.position);
            Assert.True(round.CharacterCurrentLives < 3);
        }

        [Fact]
        public void ACityWallStopsAFireballFromItsSide()
        {
            using var game = new Game();
            PDSaveManager.isMap2Locked = false;
            game.Run("call MainMenuUI.NextMap", "wait 1");
            var round = game.Play(1);
            game.Run("key LeftArrow", "wait 0.5");
            // One LeftArrow puts the character on square (1,2), the square this wall reacts to.
            var wall = MapController.Instance.CityWalls.Single(w => w.StaySquare == new Vector2(1, 2));
            Assert.True(wall.IsOn);
            // One fireball is sent by hand from the left spawner on the middle row (y = 0), the
            // row the character and the wall share.
            round.availableSpawners.Single(s => s.Side == Spawner.POSSIBLE_SIDES.LEFT && s.transform.position.y == 0).StartSpawn();
            game.Run("wait 0.6");
            // Of the fireballs going right on that row, the one with the lowest x is the one just
            // sent from the left edge.
            var fireball = round.dodgers.Select(d => d.GetComponent<Fireball>()).Where(f => f.direction == Vector3.right && f.transform.position.y == 0).OrderBy(f => f.transform.position.x).First();
            float lastX = fireball.transform.position.x;
            // Records the fireball's x on each poll until the round drops it from dodgers, so
            // lastX is where it stopped.
            Assert.True(game.WaitUntil(() => { if (round.dodgers.Contains(fireball.gameObject)) lastX = fireball.transform.position.x; return !round.dodgers.Contains(fireball.gameObject); }, 5));
            // Column 1 is centred at x = -195, so a last x below -255 means the fireball stopped
            // on the wall's side before reaching the character's square.
            Assert.True(lastX < -195 - 60);

            // Sound switched off while the wall hums: its going down still stops the hum
            Assert.True(SoundController.Instance.looped_effects.isPlaying);
            // Setting sound to 1 means off, the value the settings test reads after toggling
            // sound.
            PDSaveManager.sound = 1;
            wall.AnimateDown();
            Assert.False(SoundController.Instance.looped_effects.isPlaying);
        }

        [Fact]
        public void TheKrakenTamerWantsTwoMinutesInTheAbyssWhateverTheTimerStartsAt()
        {
            using var game = new Game();
            // Two PreviousMap steps from the first world go through the universal mode to the
            // abyss, the tenth world.
            PDSaveManager.isMap10Locked = false;
            game.Run("call MainMenuUI.PreviousMap", "wait 1", "call MainMenuUI.PreviousMap", "wait 1");
            Assert.Equal(MapController.MAP_NAME.ABYSS, MapController.Instance.CurrentMap);
            // With RUNNER2 the timer is above 120 two seconds in, yet the achievement is not
            // given, so the achievement depends on time really played.
            PowerupsController.Instance.PowerupsForCurrentCharacter.Add(PowerupsController.POWERUPS.RUNNER2);
            var round = game.Play(1, true);
            game.Run("wait 2");
            Assert.True(round.timer > 120);
            Assert.DoesNotContain(Achievements.KrakenTamer, GooglePlayGames.PlayGamesPlatform.Instance.Load().Achievements);
        }

        [Fact]
        public void WorldIdsLocksAndTopTimesFollowTheModeRules()
        {
            using var game = new Game();
            // The world ids run from 1 to 10, so 0 and 11 are the nearest ids outside them.
            Assert.Equal(MapController.MAP_NAME.UNDEFINED, MapController.GetMapName(0));
            Assert.Equal(MapController.MAP_NAME.UNDEFINED, MapController.GetMapName(11));
            Assert.Equal(MapController.MAP_NAME.CITY, MapController.GetMapToUnlock(MapController.MAP_NAME.SUNSET));
            Assert.Equal(MapController.MAP_NAME.UNDEFINED, MapController.GetMapToUnlock(MapController.MAP_NAME.ABYSS));
            var maps = MapController.Instance;
            Assert.False(maps.IsMapLocked(MapController.MAP_NAME.SUNSET));
            // With the second argument true, the first world reads as locked, so that flag changes
            // which lock is checked.
            Assert.True(maps.IsMapLocked(MapController.MAP_NAME.SUNSET, true));
            MapController.MarkMapAsUnlocked(MapController.MAP_NAME.UNDEFINED);
            Assert.False(maps.IsMapLocked(MapController.MAP_NAME.UNDEFINED));
            Assert.True(maps.IsMapLocked(MapController.MAP_NAME.ABYSS));

            PDSaveManager.topTimeMapSunset = 10;
            PDSaveManager.topTimeMapUniversal = 20;
            // Without the endless flag UNDEFINED falls back to the first world's time; with the
            // flag it gives the universal time.
            Assert.Equal(10, maps.GetTopTime(MapController.MAP_NAME.UNDEFINED));
            PDSaveManager.IsPlayingEndless = true;
            Assert.Equal(20, maps.GetTopTime(MapController.MAP_NAME.UNDEFINED));
            Assert.Equal(10, maps.GetTopTime(MapController.MAP_NAME.SUNSET));
            // SaveTopTime writes to the slot GetTopTime reads for the current mode. Endless is on,
            // so 30 goes to the universal slot and the first world keeps 10.
            maps.SaveTopTime(30);
            Assert.Equal(30, PDSaveManager.topTimeMapUniversal);
            Assert.Equal(10, PDSaveManager.topTimeMapSunset);
        }
    }
}
