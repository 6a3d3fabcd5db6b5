/*
 * Plays rounds on the first world through the player's commands: a tap, tutorial pages, and moves
 * by key, swipe, gamepad axis and simulated touch. It then checks hits, game over, rewards and the
 * reload to the menu. Most checks read the printed screen or the round's public fields. StartRound
 * passes the tutorial page by page so that it can check the pages, while the other tests use
 * Game.Play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace PixelDodgers.Tests
{
    // A round of play, from tap to restart.
    public class RoundTests
    {
        static EndlessDodge StartRound(Game game)
        {
            game.Run("call MainMenuUI.TapToStart", "wait 1");
            Assert.Contains("PopupUI/Content/TUTORIAL_SWIPE", game.Screen());
            game.Run("call PopupUI.Continue", "call PopupUI.Continue", "wait 1");
            Assert.Contains("PopupUI/Content/TUTORIAL_GOOD_STUFF", game.Screen());
            game.Run("call PopupUI.Continue", "wait 1", "call PopupUI.Continue", "wait 1");
            Assert.True(game.Get<EndlessDodge>().gameStarted);
            return game.Get<EndlessDodge>();
        }

        [Fact]
        public void ARoundOnSunsetRunsToTheGameOverAndPaysItsStars()
        {
            using var game = new Game();
            var round = StartRound(game);
            // 1.5 s between spawns is the first world's starting difficulty.
            Assert.Equal(1.5f, round.levelDifficulty.TimeBetweenSpawns);
            Assert.Contains("game_ui/game_ui_timer", game.Screen());

            // From the start square (2,2) one left reaches (1,2), and a second left leaves it
            // there, so column 1 is the left limit on this board.
            game.Run("key LeftArrow", "wait 1");
            Assert.Equal(new Vector2(1, 2), round.currentSquare);
            game.Run("key LeftArrow", "wait 1");
            Assert.Equal(new Vector2(1, 2), round.currentSquare);
            game.Run("swipe right", "wait 1");
            Assert.Equal(new Vector2(2, 2), round.currentSquare);

            int vibrations = Handheld.Vibrations;
            // The round is not calm, so a hit comes within 90 s, and losing the life also counts
            // as a vibration.
            Assert.True(game.WaitUntil(() => round.CharacterCurrentLives < 3, 90));
            Assert.Contains("game_ui/Heart3 <heart_empty>", game.Screen());
            Assert.True(Handheld.Vibrations > vibrations);

            // Two stars won during the round are paid at game over, two coins each, which the
            // coins check relies on.
            round.AwardStar();
            round.AwardStar();
            int coins = PDSaveManager.Coins;
            Assert.True(game.WaitUntil(() => round.isGameOver, 180));
            float time = Mathf.Floor(round.timer), death = Time.time;
            // 2.2 s of game time from the death lets the board be cleared of fireballs.
            Assert.True(game.WaitUntil(() => Time.time >= death + 2.2f, 10));
            Assert.Empty(round.dodgers);
            // Twelve more seconds let the game-over screen finish before the coins and texts are
            // read.
            game.Run("wait 12");
            Assert.DoesNotContain("ERROR", game.Output);
            Assert.Equal(coins + 2 * 2, PDSaveManager.Coins);
            string screen = game.Screen();
            // The counter shows the four coins that the two stars paid.
            Assert.Contains("GameOverCounterCounter \"4\"", screen);
            Assert.DoesNotContain("WinAPrizeFirstPriceInButton", screen);
            Assert.Equal(time, PDSaveManager.topTimeMapSunset);
            Assert.Equal(2, PDSaveManager.map1Stars);
            Assert.Equal((long)time, GooglePlayGames.PlayGamesPlatform.Instance.Load().Scores[Leaderboards.GetLeaderboardIdByMapName(MapController.MAP_NAME.SUNSET, false)]);

            // The popups over the game-over screen are closed before the restart reloads to the
            // main menu, and the coins must not be paid a second time.
            game.Run("call PopupUI.Continue", "call PopupShare.Close", "wait 1", "call EndlessDodge.RestartGameButton", "wait 1");
            Assert.Contains("MainMenuUI/StartButton", game.Screen());
            Assert.Equal(time, game.Get<MapController>().GetTopTime(MapController.MAP_NAME.SUNSET));
            Assert.Equal(coins + 4, PDSaveManager.Coins);
            // After the reload no ActiveHolder object is left, and the round's object stays
            // inactive until the next tap.
            Assert.Null(GameObject.Find("ActiveHolder"));
            Assert.False(game.Get<EndlessDodge>().gameObject.activeSelf);

            // The round after the reload starts as the first did
            game.Run("call MainMenuUI.TapToStart", "wait 3");
            screen = game.Screen();
            Assert.Contains("PixelDodgeUI/game_ui/Heart3 <heart_full>", screen);
            Assert.DoesNotContain("main_title_ui", screen);
            // Checked against all output since the Game began, so an exception in the first round
            // fails this too.
            Assert.DoesNotContain("EXCEPTION", game.Output);
        }

        [Fact]
        public void ALockedWorldDoesNotStart()
        {
            using var game = new Game();
            game.Run("call MainMenuUI.NextMap", "wait 1", "call MainMenuUI.TapToStart", "wait 1");
            // A tap on a locked world keeps the state at Main and never activates the round.
            Assert.Equal(PDGameState.Main, PixelDodgeManager.Instance.gameState);
            Assert.False(game.Get<EndlessDodge>().gameObject.activeSelf);
        }

        [Fact]
        public void AControllersAxisMovesTheCharacter()
        {
            using var game = new Game();
            // After the pad connects, 5.5 s of game time pass before the menu has a selected
            // button for the axis to move from.
            game.Run("pad on", "wait 5.5");
            Assert.True(CoreServices.Instance.HasController());
            Assert.NotNull(EventSystem.current.currentSelectedGameObject);

            // On a locked world the start button is gone: the failsafe moves past it
            game.Run("call MainMenuUI.NextMap", "wait 1");
            // The selection is set by hand so each axis check starts from the same button.
            EventSystem.current.SetSelectedGameObject(GameObject.Find("NextButton"));
            // The axis is set and then released, so only one navigation step is taken.
            game.Run("axis Horizontal -1", "wait 0.2", "axis Horizontal 0", "wait 0.2");
            Assert.Equal("PreviousButton", EventSystem.current.currentSelectedGameObject.name);
            game.Run("call MainMenuUI.PreviousMap", "wait 1");
            EventSystem.current.SetSelectedGameObject(GameObject.Find("NextButton"));
            game.Run("axis Vertical -1", "wait 0.2", "axis Vertical 0", "wait 0.2");
            // With the start button back on an unlocked world, down from NextButton reaches
            // LeaderboardButton.
            Assert.Equal("LeaderboardButton", EventSystem.current.currentSelectedGameObject.name);

            var round = game.Play();
            // A positive Vertical axis moves up, from (2,2) to (2,1).
            game.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.5");
            Assert.Equal(new Vector2(2, 1), round.currentSquare);
        }

        [Fact]
        public void AQuintupleSpawnSendsMoreThanOneFireball()
        {
            using var game = new Game();
            var round = game.Play(3, true);
            // Every spawn is forced to be a quintuple with no other effect, one second apart.
            round.levelDifficulty.ChanceQuintupleSpawn = 100;
            round.levelDifficulty.ChanceSpawnMiscEffect = 0;
            round.levelDifficulty.TimeBetweenSpawns = 1;
            Assert.True(game.WaitUntil(() => round.dodgers.Count > 0, 3));
            Assert.InRange(round.dodgers.Count, 4, 5);
        }

        /// <summary>
        /// Touches at the screen centre and moves 30 pixels per frame in the direction, one frame
        /// per "wait 0". After 15 frames the finger is 450 pixels away, and one more frame ends the
        /// gesture.
        /// </summary>
        static void Gesture(Game game, Vector2 direction, int frames)
        {
            Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
            Input.SimulateTouch(new Touch { phase = TouchPhase.Began, position = start });
            for (int i = 1; i <= frames; i++)
            {
                game.Run("wait 0");
                Input.SimulateTouch(new Touch { phase = TouchPhase.Moved, position = start + direction * 30 * i });
            }
            game.Run("wait 0");
        }

        [Fact]
        public void ASwipeMovesOnceAndOneMadeDuringAMoveWaitsForIt()
        {
            using var game = new Game();
            var round = game.Play(3, true);
            game.Run("key LeftArrow", "wait 1");
            // From (1,2) a long right swipe moves only one square, to (2,2).
            Gesture(game, Vector2.right, 15);
            game.Run("wait 1");
            Assert.Equal(new Vector2(2, 2), round.currentSquare);

            // A one-frame right swipe starts a move. The up swipe made during that move is kept
            // and runs afterwards, ending at (3,1).
            Gesture(game, Vector2.right, 1);
            Gesture(game, Vector2.up, 12);
            game.Run("wait 1");
            Assert.Equal(new Vector2(3, 1), round.currentSquare);
        }

        [Fact]
        public void AFrozenCharacterDoesNotMove()
        {
            using var game = new Game();
            var round = game.Play();
            // Cold is given after the round starts, so the right key leaves the character on the
            // start square.
            round.AwardCold();
            game.Run("key RightArrow", "wait 1");
            Assert.Equal(new Vector2(2, 2), round.currentSquare);
        }
    }
}
