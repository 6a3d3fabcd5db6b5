/*
 * Puts pickups and world hazards into mostly calm rounds, moves the character onto them with arrow
 * keys and checks the round's state afterwards. Board squares and world positions convert through
 * a grid of 195-unit squares centred on square (2,2). A pickup that is not in play rests at a
 * fixed spot far off the board, and the tests compare with that spot to tell whether it is out.
 * Tests either wait for the manager to place a pickup or place one next to the character with
 * StepAtPosition, so a single step reaches it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace PixelDodgers.Tests
{
    // PickupsManager: what it puts on the board, and the effects that stepping on it reaches.
    public class PickupsTests
    {
        /// <summary>
        /// Where a pickup rests while it is not on the board; a position equal to this one means
        /// the pickup is not placed.
        /// </summary>
        static readonly Vector3 OffBoard = new Vector3(2000, 2000, 0);

        /// <summary>
        /// Turns a world position into a square, with x growing to the right and y growing
        /// downward. For example (195, -195) gives (195/195 + 2, 195/195 + 2) = (3, 3).
        /// </summary>
        static Vector2 SquareOf(Vector3 position) => new Vector2(Mathf.Round(position.x / 195) + 2, Mathf.Round(-position.y / 195) + 2);

        /// <summary>
        /// Each key is followed by 0.4 s of game time so that the move completes and currentSquare
        /// updates before the next comparison.
        /// </summary>
        static void MoveTo(Game game, EndlessDodge round, Vector2 square)
        {
            while (round.currentSquare.x != square.x) game.Run(round.currentSquare.x < square.x ? "key RightArrow" : "key LeftArrow", "wait 0.4");
            while (round.currentSquare.y != square.y) game.Run(round.currentSquare.y < square.y ? "key DownArrow" : "key UpArrow", "wait 0.4");
        }

        /// <summary>
        /// Single throws unless the manager holds exactly one object of the type.
        /// </summary>
        static LandObject Pickup(LandObject.LAND_OBJECT_TYPE type) => PickupsManager.Instance.LandObjects.Single(l => l.Type == type);

        [Fact]
        public void AStarIsPutOutAtFifteenSecondsAndWonWhenSteppedOn()
        {
            using var game = new Game();
            var round = game.Play(3, true);
            var star = Pickup(LandObject.LAND_OBJECT_TYPE.STAR);
            // Thirteen seconds in, the star is still off the board; it must then appear within the
            // next three seconds.
            game.Run("wait 13");
            Assert.Equal(OffBoard, star.transform.position);
            Assert.True(game.WaitUntil(() => star.transform.position != OffBoard, 3));
            // The star's first appearance brings up its tutorial page.
            Assert.Contains("TUTORIAL_STARS", game.Screen());
            MoveTo(game, round, SquareOf(star.transform.position));
            Assert.Equal(1, round.CurrentlyWonStars);
            Assert.Equal(OffBoard, star.transform.position);
        }

        [Fact]
        public void PickupsReachTheirEffects()
        {
            using var game = new Game();
            var round = game.Play(3, true);
            void StepOn(LandObject.LAND_OBJECT_TYPE type)
            {
                // Alternates between (1,2) and (2,2) so the pickup always goes on a square next to
                // the character.
                Vector2 next = round.currentSquare.x == 1 ? new Vector2(2, 2) : new Vector2(1, 2);
                Pickup(type).StepAtPosition(round.GetRealPosFromSquarePos(next));
                MoveTo(game, round, next);
            }
            int coins = PDSaveManager.Coins;
            StepOn(LandObject.LAND_OBJECT_TYPE.CHEST);
            game.Run("wait 1");
            // The check uses >=, so any chest pay of five coins or more passes.
            Assert.True(PDSaveManager.Coins >= coins + 5);

            // Lives are lowered first so the heart's gain shows; three is the full count in these
            // tests.
            round.CharacterCurrentLives = 2;
            StepOn(LandObject.LAND_OBJECT_TYPE.HEART);
            Assert.Equal(3, round.CharacterCurrentLives);

            StepOn(LandObject.LAND_OBJECT_TYPE.COLD);
            Assert.True(round.gotCold);
            Vector2 frozen = round.currentSquare;
            game.Run("key UpArrow", "wait 0.5");
            Assert.Equal(frozen, round.currentSquare);

            // Three seconds let the cold wear off so the next step can move.
            game.Run("wait 3");
            StepOn(LandObject.LAND_OBJECT_TYPE.SHIELD);
            // The shield sets gotStar, the same flag the portal test sets by hand to keep the
            // character from harm.
            Assert.True(round.gotStar);
            Assert.True(round.Shield.gameObject.activeSelf);

            StepOn(LandObject.LAND_OBJECT_TYPE.POISON_SHROOM);
            Assert.True(round.gotPoison);
        }

        [Fact]
        public void APickupBlinksThenGoesWhenNotTaken()
        {
            using var game = new Game();
            game.Play(3, true);
            LandObject pickup = null;
            // The first placed non-star pickup is captured through the assignment inside the
            // condition.
            Assert.True(game.WaitUntil(() => (pickup = PickupsManager.Instance.LandObjects.FirstOrDefault(l => l.Type != LandObject.LAND_OBJECT_TYPE.STAR && l.transform.position != OffBoard)) != null, 10));
            // Times count from when WaitUntil first saw the pickup, within 0.1 s of its placing:
            // it is blinking by 4.5 s and gone by 6.5 s.
            game.Run("wait 4.5");
            Assert.True(pickup.BlinkSprite.material.color.a < 1);
            game.Run("wait 2");
            Assert.Equal(OffBoard, pickup.transform.position);
            Assert.Contains("reset", pickup.GetComponent<Animator>().Triggers);
        }

        [Fact]
        public void TheForestLavaKillsACharacterWhoStepsIntoIt()
        {
            using var game = new Game();
            // The forest is three NextMap steps from the first world, and the locks up to it are
            // cleared so the round can start.
            PDSaveManager.isMap2Locked = PDSaveManager.isMap3Locked = PDSaveManager.isMap4Locked = false;
            for (int i = 0; i < 3; i++) game.Run("call MainMenuUI.NextMap", "wait 1");
            Assert.Equal(MapController.MAP_NAME.FOREST, MapController.Instance.CurrentMap);
            var round = game.Play(1, true);
            Assert.True(game.WaitUntil(() => PickupsManager.Instance.IsForestLavaOpen, 10));
            // currentSquareForestLavaOpen is the square of the open lava, and walking onto it ends
            // the round.
            MoveTo(game, round, PickupsManager.Instance.currentSquareForestLavaOpen);
            Assert.True(round.isGameOver);
        }

        [Fact]
        public void TheJungleIvyExplodesUnderACharacterWhoStepsOnIt()
        {
            using var game = new Game();
            PDSaveManager.isMap9Locked = false;
            // The jungle is eight NextMap steps from the first world.
            for (int i = 0; i < 8; i++) game.Run("call MainMenuUI.NextMap", "wait 1");
            Assert.Equal(MapController.MAP_NAME.JUNGLE, MapController.Instance.CurrentMap);
            var round = game.Play(1, true);
            var ivy = PickupsManager.Instance.JungleIvy.gameObject;
            Assert.True(game.WaitUntil(() => PickupsManager.Instance.IsJungleIvyOpen, 10));
            MoveTo(game, round, PickupsManager.Instance.currentSquareJungleIvy);
            Assert.Equal("explode", ivy.GetComponent<Animator>().Triggers.Last());
            Assert.True(ivy.activeSelf);
            Assert.False(PickupsManager.Instance.IsJungleIvyOpen);
            // The explosion may take a life or poison the character instead, so the check accepts
            // either.
            Assert.True(round.CharacterCurrentLives < 3 || round.gotPoison);
            // The ivy object stays active for its explosion and is hidden within a second.
            Assert.True(game.WaitUntil(() => !ivy.activeSelf, 1));
        }

        [Fact]
        public void ThePortalWarpsToAnotherWorldInTheUniversalModeOnly()
        {
            using var game = new Game();
            var round = game.Play(3, true);
            // Outside the universal mode, 25 s of a calm round never show the portal.
            game.Run("wait 25");
            Assert.False(PickupsManager.Instance.Portal.gameObject.activeSelf);

            PDSaveManager.isMapUniversalLocked = false;
            PDSaveManager.IsPlayingEndless = true;
            // The data is saved before Restart so the new start reads the unlocked universal mode
            // and the endless flag; the universal mode then opens on SPACE.
            PDSaveManager.SaveData();
            game.Restart();
            Assert.Equal(MapController.MAP_NAME.SPACE, MapController.Instance.CurrentMap);
            round = game.Play(1);
            round.gotStar = true; // kept safe from the space laser and the fireballs meanwhile
            var portal = PickupsManager.Instance.Portal;
            Assert.True(game.WaitUntil(() => portal.gameObject.activeSelf, 25));
            MoveTo(game, round, SquareOf(portal.transform.position));
            Assert.True(round.isWarping);
            game.Run("wait 1");
            // A second into the warp the pixelation filter is raised and the fireballs are
            // cleared.
            Assert.True(CameraFilterPack_Pixel_Pixelisation.ChangePixel > 10);
            Assert.Empty(round.dodgers);
            Assert.True(game.WaitUntil(() => !round.isWarping, 10));
            Assert.NotEqual(MapController.MAP_NAME.SPACE, MapController.Instance.CurrentMap);
            Assert.Equal(1, EventTracker.PortalsUsedTotal);
        }

        [Fact]
        public void CharmerMakesAGoodPickupStayLonger()
        {
            using var game = new Game();
            game.Play(3, true);
            // Charmer is added to the running round's character before any good pickup is caught.
            PowerupsController.Instance.PowerupsForCurrentCharacter.Add(PowerupsController.POWERUPS.CHARMER);
            var good = new[] { LandObject.LAND_OBJECT_TYPE.HEART, LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM, LandObject.LAND_OBJECT_TYPE.SHIELD, LandObject.LAND_OBJECT_TYPE.CHEST, LandObject.LAND_OBJECT_TYPE.BOOST };
            LandObject pickup = null;
            Assert.True(game.WaitUntil(() => (pickup = PickupsManager.Instance.LandObjects.FirstOrDefault(l => good.Contains(l.Type) && l.transform.position != OffBoard)) != null, 60));
            // With Charmer the pickup is still out 7 s after it appears, past the 6.5 s by which a
            // pickup is gone in the blink test, and it is gone by 9.5 s.
            game.Run("wait 7");
            Assert.NotEqual(OffBoard, pickup.transform.position);
            game.Run("wait 2.5");
            Assert.Equal(OffBoard, pickup.transform.position);
        }
    }
}
