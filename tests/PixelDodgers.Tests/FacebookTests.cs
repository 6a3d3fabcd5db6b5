/*
 * Profile writes facebook.json into the game's data folder, with a "me" entry of id 1 and one
 * friend of id 2, both pointing at a blank 64 by 64 PNG. Connect opens the settings and toggles
 * the Facebook button. Without that file there is no login. The tests check coins, the button text
 * and the friend boxes in Game.Screen, the ScoresTable rows under each id, and the login state
 * across Game.Restart.
 */
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace PixelDodgers.Tests
{
    // Facebook friends on the sign-in stand-in, AWSManager's scores table and the banners' Facebook track.
    public class FacebookTests
    {
        static void Profile(Game game, string friend = "Bob Friend")
        {
            string picture = Path.Combine(game.Data, "picture.png");
            File.WriteAllBytes(picture, new Texture2D(64, 64).EncodeToPNG());
            File.WriteAllText(Path.Combine(game.Data, "facebook.json"),
                "{\"me\": {\"id\": \"1\", \"name\": \"Ana Dodger\", \"picture\": \"" + picture + "\"}," +
                " \"friends\": [{\"id\": \"2\", \"name\": \"" + friend + "\", \"picture\": \"" + picture + "\"}]}");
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
            // The hundred coins are paid, but no "+100" label is left on screen.
            Assert.DoesNotContain("+100", screen);
            Assert.Equal(42, ScoresTable.Get("1")["SUNSET"]);
            Assert.Equal(0, ScoresTable.Get("1")["JUMPER"]);

            game.Run("call SettingsButtonFacebook.Toggle", "wait 1");
            Assert.Null(FacebookController.Instance.MyProfile);
            Assert.Contains("SettingsButtonFacebook/Text \"connect\"", game.Screen());
            // A login followed at once by a logout, with a second for any late callback to land,
            // must leave no exception in the output.
            FacebookController.Instance.CallLogin();
            FacebookController.Instance.CallLogout();
            game.Run("wait 1");
            Assert.DoesNotContain("EXCEPTION", game.Output);
            // After a logout, a restarted game comes up logged out, and connecting again pays no
            // second hundred.
            game.Restart();
            Assert.False(FB.IsLoggedIn);
            int coins = PDSaveManager.Coins;
            Connect(game);
            Assert.True(FB.IsLoggedIn);
            Assert.Equal(coins, PDSaveManager.Coins);
        }

        [Fact]
        public void AConnectFromTheTrackShowsTheFriendsTimesAndTheNextRunIsLoggedInWithItsLeader()
        {
            using var game = new Game();
            Profile(game, "Bartholomewsonnyboy Friend");
            ScoresTable.Put("2", new Dictionary<string, int> { ["SUNSET"] = 77, ["JUMPER"] = 5 });
            game.Die();
            var track = game.Get<FacebookBannerTrack>();
            // This box is forced on so the connect can be seen hiding a box beyond the two
            // players.
            track.FriendBoxes[4].gameObject.SetActive(true);
            BannerSystem.Instance.BannerBottomFacebook.gameObject.SetActive(true);
            Assert.Contains("ConnectContainer/ConnectPriceInButton/ConnectPriceInButtonAmount \"+100\"", game.Screen());
            game.Run("call FacebookBannerTrack.Connect", "wait 3");
            string screen = game.Screen();
            // The long friend name shows only as "Bartholomewsonnyboy " with a trailing space,
            // while "Ana Dodger" shows whole.
            Assert.Contains("FriendBox2/Name \"Bartholomewsonnyboy \"", screen);
            Assert.Contains("FriendBox2/Score \"77\"", screen);
            Assert.Contains("FriendBox1/Name \"Ana Dodger\"", screen);
            Assert.DoesNotContain("FriendBox5", screen);
            var picture = track.FriendBoxes[0].GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;
            track.gameObject.SetActive(false);
            track.gameObject.SetActive(true);
            game.Run("wait 0");
            // The first box's sprite was taken before the track went off and on. One frame later
            // it must count as destroyed, and == lets UnityEngine.Object's operator decide that.
            Assert.True(picture == null);
            // These two checks read the screen text captured right after the connect.
            Assert.DoesNotContain("Loader", screen);
            Assert.DoesNotContain("+100", screen);

            game.Restart();
            // No logout came before this restart, so the login carries over.
            Assert.True(FB.IsLoggedIn);
            game.Run("wait 2");
            Assert.Equal(77, FacebookController.Instance.FacebookFriends[0].Scores["SUNSET"]);
            Assert.Contains("MainMenuUI/FacebookLeader/FacebookLeaderAvatar", game.Screen());
        }

        [Fact]
        public void WithNoProfileThereIsNoLogin()
        {
            using var game = new Game();
            // No facebook.json is written here, so the connect fails and gives neither coins nor
            // the SocialDodger achievement.
            Connect(game);
            Assert.False(FacebookController.Instance.IsLoggedIn());
            Assert.Equal(0, PDSaveManager.Coins);
            Assert.Contains("SettingsButtonFacebook/Text \"connect\"", game.Screen());
            Assert.DoesNotContain(Achievements.SocialDodger, GooglePlayGames.PlayGamesPlatform.Instance.Load().Achievements);
        }
    }
}
