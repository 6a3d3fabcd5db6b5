/*
 * Drives the game through a Game harness whose Run takes script lines such as "call Type.Method
 * arg" and "wait seconds", then checks the results in Screen(), in Output and in static save state
 * such as PDSaveManager.Coins. Most tests start from OpenStore, which builds a Game, sets the coin
 * balance and opens the store. The tests cover browsing and unlocking characters, powerup prices
 * and order, paid purchases that fail until UnityPurchasing.PayForTests(true), the gumball prize,
 * timed free gifts, and missions through to the last one. Every test that builds a Game disposes
 * it with a using declaration.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace PixelDodgers.Tests
{
    // The store, purchases, the gumball machine, gifts and missions.
    public class StoreTests
    {
        /// <summary>
        /// Builds a Game, sets the coin balance to the given amount (0 by default) and opens the
        /// store, then waits one second before handing the Game back. The caller owns it and must
        /// dispose it.
        /// </summary>
        static Game OpenStore(int coins = 0)
        {
            var game = new Game();
            PDSaveManager.Coins = coins;
            game.Run("call PixelDodgeManager.ShowStore", "wait 1");
            return game;
        }

        [Fact]
        public void TheStoreGoesRoundTheCharactersAndPlaysWithAnUnlockedOne()
        {
            using var game = OpenStore();
            string screen = game.Screen();
            Assert.Contains("StoreUINew/TextName \"Jerry\"", screen);
            Assert.Contains("StoreUINew/ButtonPlay", screen);
            game.Run("call StoreUINew.NextCharacterRight", "wait 1");
            Assert.Equal(CharacterControl.CHARACTERS.ZOMBIE, CharacterControl.Instance.CurrentCharacter.Type);
            screen = game.Screen();
            Assert.Contains("StoreUINew/ButtonPurchase/TextButtonPurchase \"buy\"", screen);
            Assert.DoesNotContain("StoreUINew/ButtonPlay", screen);
            // Assert.Same checks reference identity, so the locked character's sprite must use the
            // store's own grayscale material object, not a copy.
            Assert.Same(game.Get<StoreUINew>().GrayScaleCharacterShader, CharacterControl.Instance.CurrentCharacter.GetComponentInChildren<SpriteRenderer>().material);
            game.Run("call StoreUINew.GoBack", "wait 1");
            Assert.Equal(CharacterControl.CHARACTERS.JERRY, CharacterControl.Instance.CurrentCharacter.Type);

            game.Run("call PixelDodgeManager.ShowStore", "wait 1");
            // The loop stops after 40 steps so that a character list without JERI fails at the
            // next assert instead of looping forever.
            for (int i = 0; i < 40 && CharacterControl.Instance.CurrentCharacter.Type != CharacterControl.CHARACTERS.JERI; i++) game.Run("call StoreUINew.NextCharacterRight", "wait 0.5");
            Assert.Equal(CharacterControl.CHARACTERS.JERI, CharacterControl.Instance.CurrentCharacter.Type);
            game.Run("call StoreUINew.Play", "wait 1");
            Assert.Contains("MainMenuUI/StartButton", game.Screen());
            // Playing with a character stores it as PDSaveManager.LastPlayer.
            Assert.Equal(CharacterControl.CHARACTERS.JERI, PDSaveManager.LastPlayer);
        }

        [Fact]
        public void PowerupsAreBoughtInOrderAndRefusedWithoutCoins()
        {
            using var game = OpenStore(400);
            // Slot 2 is refused while slot 1 is still unbought, so the balance stays at 400.
            game.Run("call StoreUINew.PurchasePowerup 2", "wait 0.5");
            Assert.Equal(400, PDSaveManager.Coins);
            game.Run("call StoreUINew.PurchasePowerup 1", "wait 0.5");
            // Slot 1 costs 125: 400 - 125 = 275, and the level label moves to "level 2".
            Assert.Equal(275, PDSaveManager.Coins);
            Assert.Contains("StoreUINew/TextLevel \"level 2\"", game.Screen());
            game.Run("call StoreUINew.PurchasePowerup 2", "wait 0.5");
            // Slot 2 costs 250: 275 - 250 = 25, too little for slot 3, which then opens the
            // buy-coins screen instead.
            Assert.Equal(25, PDSaveManager.Coins);
            game.Run("call StoreUINew.PurchasePowerup 3", "wait 1");
            Assert.Equal(25, PDSaveManager.Coins);
            Assert.Contains("StorePurchaseCoinsUI/Content", game.Screen());
            Assert.Equal(2, PowerupsController.Instance.GetPowerupsPurchasedCount(CharacterControl.CHARACTERS.JERRY));

            // The fifth slot: the full-upgrade share image and its popup
            PDSaveManager.Coins = 2725;
            // After Cancel closes the coins screen, 2725 coins pay for slots 3, 4 and 5 together
            // and leave exactly 0.
            game.Run("call StorePurchaseCoinsUI.Cancel", "wait 1", "call StoreUINew.PurchasePowerup 3", "call StoreUINew.PurchasePowerup 4", "call StoreUINew.PurchasePowerup 5", "wait 1");
            Assert.Equal(0, PDSaveManager.Coins);
            Assert.Contains("PopupShare/Content", game.Screen());
            Assert.Contains("(exists)", game.Run("call PopupShare.Share", "wait 1"));
            // Sharing is expected to write PixelDodgersShare2.png into a "share" folder under
            // game.Data.
            Assert.True(File.Exists(Path.Combine(game.Data, "share", "PixelDodgersShare2.png")));
        }

        [Fact]
        public void PurchasesAreRefusedUnpaidAndGoThroughWhenPaid()
        {
            using var game = OpenStore();
            game.Run("call StoreUINew.NextCharacterRight", "wait 1");
            // Before PayForTests(true), buying a character logs PurchaseFailed, clears
            // IsCurrentlyPurchasing and leaves ZOMBIE locked; buying coins also gives nothing.
            Assert.Contains("PurchaseFailed", game.Run("call StoreUINew.PurchaseCharacter", "wait 1"));
            Assert.False(PurchaseManager.Instance.IsCurrentlyPurchasing);
            Assert.False(CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.CHARACTERS.ZOMBIE));
            game.Run("call PixelDodgeManager.ShowPurchaseCoinsUI", "wait 1", "call StorePurchaseCoinsUI.PurchaseOption 2", "wait 1");
            Assert.Equal(0, PDSaveManager.Coins);

            // From here on purchases succeed, so the same calls now unlock ZOMBIE and buy coin
            // option 2 for 1000 coins.
            UnityPurchasing.PayForTests(true);
            game.Run("call StoreUINew.PurchaseCharacter", "wait 2");
            Assert.True(CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.CHARACTERS.ZOMBIE));
            Assert.Contains("PopupShare/Content", game.Screen());
            // Copies the share screenshot references right after the first paid unlock; the check
            // at the end of the test is made on these copies, not on later values.
            var (shot, sprite) = (ShareImage.Instance.SavedScreenshot, ShareImage.Instance.SavedScreenshotSprite);
            game.Run("call StorePurchaseCoinsUI.PurchaseOption 2", "wait 1");
            Assert.Equal(1000, PDSaveManager.Coins);
            var offer = game.Get<StoreLimitedOfferPopup_IAP>();
            // Roll must report that the limited offer is on before it is bought; every product id
            // in OfferStoreIds is then mapped to a character through IsProductIdValidCharacter and
            // must be unlocked.
            Assert.True(offer.Roll());
            game.Run("call StoreUINew.PurchaseLimitedTimeOffer_IAP", "wait 1");
            foreach (string id in offer.OfferStoreIds)
                Assert.True(CharacterControl.Instance.IsCharacterUNLocked(PurchaseManager.Instance.IsProductIdValidCharacter(id)));
            game.Run("call PopupShare.Close", "wait 1", "call StoreUINew.NextCharacterRight", "wait 1", "call StoreUINew.PurchaseCharacter", "wait 2");
            Assert.True(shot == null && sprite == null);
            game.Get<SettingsButtonRestore>().RestorePurchases();
            // On Android, restoring purchases only logs that it is not supported.
            Assert.Contains("Not supported on this platform. Current = Android", game.Output);
        }

        [Fact]
        public void TheGumballMachineTakesCoinsAndGivesANewCharacter()
        {
            using var game = OpenStore(100);
            // With 100 coins the gumball machine gives no prize and opens the buy-coins screen.
            game.Run("call PixelDodgeManager.ShowWinPrizeFromStore", "wait 1", "call WinAPrizeUI.OpenPrizeFromGumballMachine", "wait 1");
            Assert.Equal(0, PDSaveManager.prizedUnlocked);
            Assert.Contains("StorePurchaseCoinsUI", game.Screen());
            PDSaveManager.Coins = 600;
            // With 600 coins a prize costs 500 and leaves 100; the six-second wait covers the
            // whole prize sequence.
            game.Run("call StorePurchaseCoinsUI.Cancel", "wait 1", "call WinAPrizeUI.OpenPrizeFromGumballMachine", "wait 6");
            Assert.Equal(100, PDSaveManager.Coins);
            Assert.Equal(1, PDSaveManager.prizedUnlocked);
            // Single fails on zero or several matches, so exactly one character other than JERRY
            // and JERI may be unlocked, and that one is the prize.
            var prize = CharacterControl.Instance.Characters.Select(c => c.GetComponent<DodgerPlayer>().Type)
                .Single(t => t != CharacterControl.CHARACTERS.JERRY && t != CharacterControl.CHARACTERS.JERI && CharacterControl.Instance.IsCharacterUNLocked(t));
            string screen = game.Screen();
            Assert.Contains("new character!", screen);
            // The trailing newline limits the check to a line that ends right after the Ball4
            // path, with no text and no child path after it.
            Assert.DoesNotContain("WinAPrizeUI/Ball4\n", screen);
            game.Run("call WinAPrizeUI.StartWithPlayer", "wait 1");
            Assert.Equal(prize, CharacterControl.Instance.CurrentCharacter.Type);
            // Starting with the prize character sets it as the current character and returns to
            // the store.
            Assert.True(PixelDodgeManager.Instance.StoreUI.gameObject.activeInHierarchy);
        }

        [Fact]
        public void AFreeGiftGivesCoinsAndTellsTheNextGiftsTime()
        {
            using var game = new Game();
            // A fresh game has no gift available until dateLastFreeGift is moved two days back.
            Assert.True(PixelDodgeManager.Instance.isGiftAvailable() == false);
            PDSaveManager.dateLastFreeGift = DateTime.Now.AddDays(-2);
            game.Die();
            game.Run("call PixelDodgeUI.ContinueFromGameOverMessage", "wait 1");
            Assert.Contains("BannerMiddleGift", game.Screen());
            game.Run("call BannerSystem.BannerFreeGiftClick", "wait 1", "call GiftBoxUI.OpenBox", "wait 1");
            // The first gift pays a random amount in the inclusive range 40 to 99 and counts one
            // gift awarded.
            Assert.InRange(PDSaveManager.Coins, 40, 99);
            Assert.Equal(1, PDSaveManager.giftsAwarded);
            game.Run("call GiftBoxUI.Exit", "wait 1");
            Assert.Contains("GiftTimeText \"free gift in", game.Screen());
            Assert.False(PixelDodgeManager.Instance.isGiftAvailable());
            // Moving the last gift four minutes back passes the 3 returned here, so the next gift
            // becomes available.
            Assert.Equal(3, PixelDodgeManager.Instance.GetNextGiftTime());

            // The second gift, three minutes on: 40 coins, and the next one's notification
            PDSaveManager.dateLastFreeGift = DateTime.Now.AddMinutes(-4);
            Assert.True(PixelDodgeManager.Instance.isGiftAvailable());
            int coins = PDSaveManager.Coins;
            string log = game.Run("call BannerSystem.BannerFreeGiftClick", "wait 1", "call GiftBoxUI.OpenBox", "wait 1");
            Assert.Equal(coins + 40, PDSaveManager.Coins);
            // Opening the second gift pays exactly 40 coins and logs the notification for the one
            // after it.
            Assert.Contains("ONESIGNAL notification send_after", log);
        }

        [Fact]
        public void AMissionIsCountedDoneAndCollected()
        {
            using var game = new Game();
            // With one gift already awarded, the current mission is expected to be a COINS
            // mission.
            PDSaveManager.giftsAwarded = 1;
            var mission = MissionManager.Instance.CurrentMission;
            Assert.Equal(MissionV2.MISSION_TYPE.COINS, mission.MissionType);
            var round = game.Play(3, true);
            // Awards one coin at a time up to MissionGold (5 here, as the "5/5 coins" text shows);
            // the wait lets the count reach the saved total.
            for (int i = 0; i < mission.MissionGold; i++) round.AwardCoin(1);
            game.Run("wait 1");
            Assert.Equal(mission.MissionGold, PDSaveManager.currentMissionGoldCount);
            round.AwardLaser();
            // After the laser hit, the eight-second wait comes before ContinueFromGameOverMessage,
            // which then shows the mission banner crossed out.
            game.Run("wait 8", "call PixelDodgeUI.ContinueFromGameOverMessage", "wait 1");
            string screen = game.Screen();
            Assert.Contains("MissionText \"5/5 coins\"", screen);
            Assert.Contains("BannerMiddleMission/MissionCrossLine", screen);
            Assert.DoesNotContain("GameOverMessage", screen);
            game.Run("call BannerSystem.HandleMissionReceived"); // shown again before it is collected: its count is not the next one's
            Assert.False(MissionManager.Instance.AvailableMissions[1].IsCompleted);
            game.Run("call BannerSystem.BannerMissionGiftClick", "wait 1", "call GiftBoxUI.OpenBox", "wait 1");
            Assert.True(mission.IsCompleted);
            Assert.True(mission.WasRewardCollected);
            // Collecting the reward marks the mission completed and collected and moves
            // CurrentMission on to another mission.
            Assert.NotSame(mission, MissionManager.Instance.CurrentMission);

            // The last mission pays once; then no mission is current and pickups count for none
            var missions = MissionManager.Instance.AvailableMissions;
            // The chained assignment sets both flags true for every mission except index 18, which
            // gets both false; each one is saved so that Restart reloads this state.
            foreach (var m in missions) { m.IsCompleted = m.WasRewardCollected = m != missions[18]; m.SaveMissionData(); }
            game.Restart();
            mission = MissionManager.Instance.CurrentMission;
            round = game.Play(0, true);
            for (int i = 0; i < mission.MissionGold; i++) round.AwardCoin(1);
            round.AwardLaser();
            game.Run("wait 8", "call PixelDodgeUI.ContinueFromGameOverMessage", "wait 1", "call BannerSystem.HandleMissionReceived");
            // The last mission needs 15 coins; after its reward is collected no mission is
            // current.
            Assert.Contains("MissionText \"15/15 coins\"", game.Screen());
            game.Run("call BannerSystem.BannerMissionGiftClick", "wait 1", "call GiftBoxUI.OpenBox", "wait 1");
            Assert.True(mission.WasRewardCollected);
            Assert.Null(MissionManager.Instance.CurrentMission);
            game.Restart();
            game.Play(0, true).AwardCoin(1);
            // In a later run a coin pickup makes no mission available to show, and the run must
            // log no exception.
            Assert.False(MissionManager.Instance.IsMissionAvailableToShow());
            Assert.DoesNotContain("EXCEPTION", game.Output);
        }

        [Fact]
        public void APDMissionCompletesInOneRun()
        {
            // A PDMissionCoins on a bare GameObject is driven directly, without a Game.
            var mission = new GameObject("mission").AddComponent<PDMissionCoins>();
            mission.requiredLines = 10;
            mission.inOneRun = true;
            mission.UpdateMission(6);
            Assert.False(mission.IsComplete());
            Assert.Equal("6/10", mission.MissionStatus());
            // With inOneRun set, 6 and then 4 add up to the required 10, so the mission completes
            // and reads "10/10", while MissionData is expected to return 0.
            mission.UpdateMission(4);
            Assert.True(mission.IsComplete());
            Assert.Equal("10/10", mission.MissionStatus());
            Assert.Equal(0, mission.MissionData());
        }
    }
}
