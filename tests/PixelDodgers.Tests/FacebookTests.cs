using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace PixelDodgers.Tests
{
    // Facebook friends on the sign-in stand-in, AWSManager's scores table and the banners' Facebook track.
    public class FacebookTests
    {
        static void Profile(Game game)
        {
            string picture = Path.Combine(game.Data, "picture.png");
            File.WriteAllBytes(picture, new Texture2D(64, 64).EncodeToPNG());
            File.WriteAllText(Path.Combine(game.Data, "facebook.json"),
                "{\"me\": {\"id\": \"1\", \"name\": \"Ana Dodger\", \"picture\": \"" + picture + "\"}," +
                " \"friends\": [{\"id\": \"2\", \"name\": \"Bob Friend\", \"picture\": \"" + picture + "\"}]}");
        }

        static void Connect(Game game) =>
            game.Run("call PixelDodgeManager.ShowSettings", "wait 1", "call SettingsButtonFacebook.Toggle", "wait 1");

        [Fact]
        public void ConnectingGivesOneHundredCoinsOnceAndUploadsMyScores()
        {
            using var game = new Game();
            Profile(game);
            PDSaveManager.topTimeMapSunset = 42;
            Connect(game);
            Assert.Equal(100, PDSaveManager.Coins);
            string screen = game.Screen();
            Assert.Contains("SettingsButtonFacebook/Text \"logout\"", screen);
            Assert.DoesNotContain("+100", screen);
            Assert.Equal(42, ScoresTable.Get("1")["SUNSET"]);
            Assert.Equal(0, ScoresTable.Get("1")["JUMPER"]);

            game.Run("call SettingsButtonFacebook.Toggle", "wait 1");
            Assert.Null(FacebookController.Instance.MyProfile);
            Assert.Contains("SettingsButtonFacebook/Text \"connect\"", game.Screen());
            game.Run("call SettingsButtonFacebook.Toggle", "wait 1");
            Assert.Equal(100, PDSaveManager.Coins);
        }

        [Fact]
        public void AFriendsScoreIsShownInTheTrackAndAsTheLeader()
        {
            using var game = new Game();
            Profile(game);
            ScoresTable.Put("2", new Dictionary<string, int> { ["SUNSET"] = 77, ["JUMPER"] = 5 });
            Connect(game);
            Assert.Equal(77, FacebookController.Instance.FacebookFriends[0].Scores["SUNSET"]);
            game.Run("call PixelDodgeManager.HideSettings", "wait 1", "call MainMenuUI.NextMap", "wait 1", "call MainMenuUI.PreviousMap", "wait 1");
            Assert.Contains("MainMenuUI/FacebookLeader/FacebookLeaderAvatar", game.Screen());

            game.Die();
            BannerSystem.Instance.BannerBottomFacebook.gameObject.SetActive(true);
            string screen = game.Screen();
            Assert.Contains("FriendBox2/Name \"Bob Friend\"", screen);
            Assert.Contains("FriendBox2/Score \"77\"", screen);
            Assert.Contains("FriendBox1/Name \"Ana Dodger\"", screen);
        }

        [Fact]
        public void WithNoProfileThereIsNoLogin()
        {
            using var game = new Game();
            Connect(game);
            Assert.False(FacebookController.Instance.IsLoggedIn());
            Assert.Equal(0, PDSaveManager.Coins);
            Assert.Contains("SettingsButtonFacebook/Text \"connect\"", game.Screen());
        }
    }
}
