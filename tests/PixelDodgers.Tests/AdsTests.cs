/*
 * Each test builds a Game, brings about a death or opens a menu, then runs scripted "call" and
 * "wait" steps and checks the round, the saved coins, the EventTracker counters and the text of
 * Game.Screen. The last test first turns every video off with
 * Advertisement.SetReadyForTests(false).
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace PixelDodgers.Tests
{
    // AdsController: rewarded videos on the Unity Ads stand-in, and what the game gives for them.
    public class AdsTests
    {
        [Fact]
        public void AContinueVideoGoesOnWithOneHeartOnce()
        {
            using var game = new Game();
            var round = game.Die();
            Assert.True(round.isGameOver);
            // Three seconds into the video the round is still over. The heart comes after six, and
            // the round only goes on once the continue timer has had another 3.5 seconds.
            game.Run("call EndlessDodge.ShowContinueVideo", "wait 3");
            Assert.True(round.isGameOver);
            game.Run("wait 3");
            Assert.Equal(1, round.CharacterCurrentLives);
            Assert.Contains("InGameUI/continueTimer", game.Screen());
            game.Run("wait 3.5");
            Assert.False(round.isGameOver);
            Assert.False(round.canContinue);
            Assert.Equal(1, EventTracker.VideosPlayedTotal);

            // The second death's screenshot takes the place of the first
            var shot = ShareService.Instance.SavedScreenshot;
            round.AwardLaser();
            game.Run("wait 8");
            Assert.True(round.isGameOver);
            Assert.NotSame(shot, ShareService.Instance.SavedScreenshot);
            // This uses == rather than Assert.Null so that UnityEngine.Object's equality operator
            // decides the result; in Unity that operator counts a destroyed object as null.
            Assert.True(shot == null);
        }

        [Fact]
        public void AnEarnCoinsVideoOpensAVideoGift()
        {
            using var game = new Game();
            game.Die();
            // The earn-coins banner is shown by hand so that its button can be seen going away
            // after the video.
            BannerSystem.Instance.ShowTrackEarnCoins();
            Assert.Contains("BannerTopEarnCoins/EarnCoinsButton", game.Screen());
            game.Run("call BannerSystem.ShowVideoEarnCoins", "wait 6");
            var gift = game.Get<GiftBoxUI>();
            Assert.True(gift.gameObject.activeInHierarchy);
            Assert.Equal(GiftBoxUI.GIFT_TYPE.VIDEO, gift.Source);
            Assert.Equal(1, EventTracker.VideosPlayedForCoins);
            Assert.DoesNotContain("EarnCoinsButton", game.Screen());
        }

        [Fact]
        public void AVideoTriplesAGift()
        {
            using var game = new Game();
            game.Die();
            int coins = PDSaveManager.Coins;
            game.Run("call BannerSystem.BannerFreeGiftClick", "wait 1", "call GiftBoxUI.OpenBox", "wait 1");
            int prize = PDSaveManager.Coins - coins;
            // The free gift pays 40 to 99 coins, and that amount is the base the tripling is
            // measured against.
            Assert.InRange(prize, 40, 99);
            Assert.Contains("GiftBoxUI/doubleGiftButton", game.Screen());
            int counted = EventTracker.TotalCoinsPickedUp;
            game.Run("call GiftBoxUI.DuplicateGift", "wait 6");
            // With a prize of 50, the coins rise by 150 in all: 50 from opening the box and 100
            // after the video. That is why the picked-up counter rises by only twice the prize.
            Assert.Equal(coins + 3 * prize, PDSaveManager.Coins);
            Assert.Equal(counted + 2 * prize, EventTracker.TotalCoinsPickedUp);
            Assert.Equal(1, EventTracker.VideosPlayedForDoubleCoinFreeGift);
            Assert.DoesNotContain("GiftBoxUI/doubleGiftButton", game.Screen());
        }

        [Fact]
        public void TheLimitedTimeOfferUpgradesTheCharacterForTenMinutes()
        {
            using var game = new Game();
            game.Run("call PixelDodgeManager.ShowStore", "wait 1", "call StoreUINew.PlayLimitedTimeOffer", "wait 6");
            Assert.Equal(5, PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.CHARACTERS.JERRY));
            Assert.False(PixelDodgeManager.Instance.Check30MinBenefitsEnded());
            // Pushing the stored start ticks eleven minutes back puts the offer past its ten
            // minutes, so the check ends it and takes Jerry's five powerups away.
            PlayerPrefs.SetString("LIMITED_OFFER_30MIN_RUNNING_TIME_START", DateTime.Now.AddMinutes(-11).Ticks.ToString());
            Assert.True(PixelDodgeManager.Instance.Check30MinBenefitsEnded());
            Assert.Equal(0, PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.CHARACTERS.JERRY));

            // An offer that ends while another character is chosen leaves that one's powerups in play
            PDSaveManager.Coins = 125;
            game.Run("call StoreUINew.PurchasePowerup 1", "call StoreUINew.PlayLimitedTimeOffer", "wait 6");
            // This turns right until JERI is chosen, capped at 40 turns so the loop ends even if
            // JERI never comes up.
            for (int i = 0; i < 40 && CharacterControl.Instance.CurrentCharacter.Type != CharacterControl.CHARACTERS.JERI; i++) game.Run("call StoreUINew.NextCharacterRight", "wait 0.5");
            game.Run("call StoreUINew.Play", "wait 1");
            PlayerPrefs.SetString("LIMITED_OFFER_30MIN_RUNNING_TIME_START", DateTime.Now.AddMinutes(-11).Ticks.ToString());
            Assert.True(PixelDodgeManager.Instance.Check30MinBenefitsEnded());
            Assert.Equal(1, PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.CHARACTERS.JERRY));
            // Once the offer's powerups are taken back, Jerry is left with the single bought one,
            // and the chosen Jeri has none.
            Assert.Empty(PowerupsController.Instance.PowerupsForCurrentCharacter);
        }

        [Fact]
        public void WithNoVideoReadyNoVideoIsOffered()
        {
            using var game = new Game();
            Advertisement.SetReadyForTests(false);
            PDSaveManager.giftsAwarded = 1;
            var round = game.Die();
            Assert.False(AdsController.Instance.IsAdAvailable());
            string screen = game.Screen();
            Assert.DoesNotContain("BannerTopContinue", screen);
            Assert.DoesNotContain("BannerTopEarnCoins", screen);
            // Asking for the continue video anyway changes nothing, and seven seconds on the round
            // is still over.
            game.Run("call EndlessDodge.ShowContinueVideo", "wait 7");
            Assert.True(round.isGameOver);
            PixelDodgeManager.Instance.ShowVideoGift();
            game.Run("call GiftBoxUI.OpenBox", "wait 1");
            // A gift opened while no video is ready offers no doubling button.
            Assert.DoesNotContain("GiftBoxUI/doubleGiftButton", game.Screen());
        }
    }
}
