using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Gms.Ads;
using Android.Speech;
using RenviTo.Common;
using StandIn;
using Xunit;

namespace RenviTo.Tests
{
    public class MainRulesTests : AppTest
    {
        /// <summary>
        /// Only an English code leads to a capital first letter: "hello world" with en-IN becomes
        /// "Hello world", while a French or null code leaves the text unchanged, and a lone space
        /// stays a space even with en-US.
        /// </summary>
        [Theory]
        [InlineData("hello world", "en-IN", "Hello world")]
        [InlineData("bonjour", "fr-FR", "bonjour")]
        [InlineData(" ", "en-US", " ")]
        [InlineData("hello", null, "hello")]
        public void TextUpdateCapitalisesOnlyTextWithAnEnglishCode(string text, string code, string expected)
        {
            Assert.Equal(expected, TextUpdate.Update(text, code));
        }

        [Fact]
        public void SaveOnLeaveSkipsATextEqualAfterTrimmingAndLowerCasing()
        {
            // The stored row differs from the dictated phrase only in surrounding spaces and case,
            // so leaving the screen must not add a second row, and the stored text keeps its own
            // spacing.
            DbOperations.InsertMyConversions(new MyConversions { Text = "  HELLO world " });
            Launch();
            Dictate("hello world");
            // Leaving the main screen through the drawer's Help item is the point at which the
            // dictated text would be saved.
            Phone.OpenDrawer();
            Phone.Tap("nav_help");

            Assert.Equal("  HELLO world ", Assert.Single(DbOperations.GetOldConversions()).Text);
        }

        [Fact]
        public void LanguageDetailsKeepOnlySupportedCodesWithNamesInTheInfosOrder()
        {
            // Four codes are offered in this order; the expected result drops xx-YY and lists the
            // rest in the order of the app's own language infos, not in the offered order, with
            // names paired one to one.
            Phone.SupportedLanguages = new List<string> { "ja-JP", "xx-YY", "fr-FR", "de-DE" };
            Launch();

            Assert.Equal(new[] { "de-DE", "fr-FR", "ja-JP" }, Constants.LanguageInfos.Select(x => x.LanguageCode));
            Assert.Equal(new[] { "German (Germany)", "French (France)", "Japanese (Japan)" }, Constants.LanguageNames);
        }

        [Fact]
        public void DbOperationsInsertListAndDeleteById()
        {
            var first = new MyConversions { Text = "first" };
            DbOperations.InsertMyConversions(first);
            DbOperations.InsertMyConversions(new MyConversions { Text = "second" });
            Assert.Equal(new[] { "first", "second" }, DbOperations.GetOldConversions().Select(x => x.Text));

            // Deletion goes by Id, so this relies on the insert having given first its Id.
            DbOperations.DeleteOldConversions(first.Id);
            Assert.Equal("second", Assert.Single(DbOperations.GetOldConversions()).Text);
        }

        [Fact]
        public void DbOperationsGiveNullAndReportWhenTheFileCannotBeRead()
        {
            Launch();
            DbOperations.InsertMyConversions(new MyConversions { Text = "first" });
            // Damaging storage after a good insert makes the next read fail; the read then gives
            // null rather than throwing. The outbox line keeps only the first 200 characters of
            // the report body, so the class name has to appear within them.
            Phone.DamageStorage();

            Assert.Null(DbOperations.GetOldConversions());
            Assert.Contains(Phone.Outbox, s => s.StartsWith("error report \"Error SpeechToText\"") && s.Contains("DbOperations"));
        }

        [Fact]
        public void AdIsShownWhenTheCountReachesTenAndTheCountRestarts()
        {
            Launch();
            // Each trip home counts one action here: from 8 the first trip reaches 9 with no ad,
            // and the second reaches ten, shows the ad and restarts the count at 0.
            Constants.clickCount = 8;
            GoHome();
            Assert.DoesNotContain(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));

            GoHome();
            Assert.Single(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));
            Assert.Equal(0, Constants.clickCount);
        }

        [Fact]
        public void AdNotLoadedAtTenIsShownByTheNextCountedActionOnceLoaded()
        {
            Launch();
            var ad = new InterstitialAd(Phone.Current);
            // Swaps in, through reflection, an ad that has not loaded, so reaching ten finds
            // nothing ready to show.
            typeof(MainActivity).GetField("mInterstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Phone.Current, ad);
            Constants.clickCount = 9;
            // Opening the menu and tapping Copy moves the count from 9 to 11; with no ad loaded,
            // the count passes ten without restarting.
            Menu("btnCopy");
            Assert.DoesNotContain(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));
            Assert.Equal(11, Constants.clickCount);

            ad.LoadAd(new AdRequest.Builder().Build());
            // Once the ad is loaded, the next counted action shows it even though the count is
            // already past ten, then the count restarts at 0.
            Menu("btnCopy");
            Assert.Single(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));
            Assert.Equal(0, Constants.clickCount);
        }

        /// <summary>
        /// Network, network timeout, server and client errors share the generic message.
        /// </summary>
        [Theory]
        [InlineData(SpeechRecognizerError.Audio, "Audio is not clear. Try speaking again.")]
        [InlineData(SpeechRecognizerError.InsufficientPermissions, "Permission required to record voice")]
        [InlineData(SpeechRecognizerError.RecognizerBusy, "Recognizer is Busy")]
        [InlineData(SpeechRecognizerError.NoMatch, "Speech is not clear. Try speaking again.")]
        [InlineData(SpeechRecognizerError.SpeechTimeout, "Speech Timeout. Try speaking again.")]
        [InlineData(SpeechRecognizerError.Network, "Unknown Error")]
        [InlineData(SpeechRecognizerError.NetworkTimeout, "Unknown Error")]
        [InlineData(SpeechRecognizerError.Server, "Unknown Error")]
        [InlineData(SpeechRecognizerError.Client, "Unknown Error")]
        public void ListenersShowTheErrorMessageAndOnlyTheContinuousOneListensAgain(SpeechRecognizerError error, string message)
        {
            Launch();
            var main = (MainActivity)Phone.Current;
            Phone.Tap("Button01");
            Phone.Answer(true);
            // After the one-shot listener's error, listening has stopped and the button is back to
            // Start Recording.
            Phone.Do(() => new MySpeechRecognitionListener(main, "en-US").OnError(error));
            Assert.Equal(message, Phone.Snackbar);
            Assert.Null(Phone.Listening);
            Assert.Equal("Start Recording", Phone.Text("Button01"));

            Phone.Snackbar = null;
            // The continuous listener shows the same message; whether it starts a new listening
            // cycle is then checked against the two errors that stop it.
            Phone.Do(() => new MySpeechRecognitionListener_Conti(main, "en-US").OnError(error));
            Assert.Equal(message, Phone.Snackbar);
            // A missing permission or a client fault would only fail again: no new cycle.
            Assert.Equal(error != SpeechRecognizerError.InsufficientPermissions && error != SpeechRecognizerError.Client, Phone.Listening != null);
        }

        /// <summary>
        /// Returns to the main screen through the drawer's Home item, which the ad test counts as
        /// one action per trip.
        /// </summary>
        static void GoHome()
        {
            Phone.OpenDrawer();
            Phone.Tap("nav_home");
        }
    }
}
