/*
 * Runs the locale controller through whole runs of the player. One test switches the language from
 * the settings screen, then reads the translated labels off the printed screen and restarts on the
 * same data folder to see the choice kept. The other forces a language through PlayerPrefs before
 * a restart and calls Translate directly.
 */
using UnityEngine;
using Xunit;

namespace PixelDodgers.Tests
{
    // Localisation: the dictionaries, TranslateText and the language kept for later runs.
    public class LocaleTests
    {
        [Fact]
        public void SpanishChangesTheSettingsAndStoreTextsAndStaysForTheNextRun()
        {
            using var game = new Game();
            game.Run("call PixelDodgeManager.ShowSettings", "wait 1");
            // Three presses of the language toggle go from the starting language to Spanish, so a
            // change to the toggle's order of languages changes the count this needs.
            for (int i = 0; i < 3; i++) game.Run("call SettingsButtonLanguage.Toggle", "wait 0.5");
            Assert.Equal(SystemLanguage.Spanish, MyboxLocaleController.Instance.Language);
            string screen = game.Screen();
            Assert.Contains("SettingsButtonSound/Text \"sonido sí\"", screen);
            Assert.Contains("SettingsButtonLanguage/Icon <img_spa>", screen);
            Assert.Contains("SettingsUI/ButtonClose/Text \"cerrar\"", screen);
            game.Run("call PixelDodgeManager.HideSettings", "wait 1");
            Assert.Contains("MainMenuUI/StartButton/Text \"toca para empezar\"", game.Screen());
            game.Run("call PixelDodgeManager.ShowStore", "wait 1");
            screen = game.Screen();
            Assert.Contains("StoreUINew/TextLevel \"nivel 1\"", screen);
            Assert.Contains("PowerupBox1/NameText \"encantador\"", screen);
            Assert.Contains("PowerupBox1/ButtonPurchase/Text \"mejorar\"", screen);
            game.Run("call StoreUINew.NextCharacterRight", "wait 1");
            Assert.Contains("StoreUINew/TextUnlocked \"bloqueado\"", game.Screen());

            // Restart saves PlayerPrefs and starts a new program on the same data folder, so this
            // checks that the language comes back after that save and new start.
            game.Restart();
            Assert.Equal(SystemLanguage.Spanish, MyboxLocaleController.Instance.Language);
            Assert.Contains("MainMenuUI/StartButton/Text \"toca para empezar\"", game.Screen());
        }

        [Fact]
        public void AMissingKeyIsShownAsItself()
        {
            using var game = new Game();
            // Set before Restart so that the new program start reads the forced language.
            PlayerPrefs.SetString("FORCE_LANGUAGE", "German");
            game.Restart();
            Assert.Equal("kaufen", MyboxLocaleController.Instance.Translate("buy"));
            Assert.Equal("no such text", MyboxLocaleController.Instance.Translate("no such text"));
        }
    }
}
