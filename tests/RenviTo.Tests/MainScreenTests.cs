/*
 * Drives the main screen through the Phone object and checks what the user sees and what the app
 * stores or sends. It covers the startup views, dictation with its permission prompt, continuous
 * recording, a language kept across a restart, the text menu, the drawer, back-to-exit, the
 * offline and missing-app start dialogs, the ad counter and error reports. Each test starts with
 * Launch, then taps, answers, speaks or waits. It reads results back from the views, the Snackbar,
 * the Outbox log, the top dialog and DbOperations. Steps within a test build on earlier ones, so
 * their order matters.
 */
using System.Linq;
using Android.Speech;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using RenviTo.Common;
using StandIn;
using Xunit;

namespace RenviTo.Tests
{
    public class MainScreenTests : AppTest
    {
        [Fact]
        public void StartShowsTheMainScreenFromItsLayout()
        {
            Launch();

            Assert.IsType<MainActivity>(Phone.Current);
            // On a first start the saved-language label holds English (United States) and the
            // dictation text is empty.
            Assert.Equal("English (United States)", Phone.Text("tvSelectedSavedLang"));
            Assert.Equal("", Phone.Text("textview"));
            Assert.Equal("Start Recording", Phone.Text("Button01"));
            Assert.Equal("Continuous recording", Phone.Text("cb_continuous_recording"));
        }

        [Fact]
        public void DictationAsksForTheMicrophoneOnceAndAppendsCapitalisedText()
        {
            Launch();
            Phone.Tap("Button01");
            // Refusing the microphone shows the settings hint and leaves Listening null, so no
            // recognizer is started.
            Phone.Answer(false);
            Assert.Equal("You can anytime grant permission from phone settings > apps > permissions", Phone.Snackbar);
            Assert.Null(Phone.Listening);

            // A second tap asks for the permission again, because it was refused before.
            Phone.Tap("Button01");
            Phone.Answer(true);
            Assert.Equal("Permission has been granted. Speak Now.", Phone.Snackbar);
            Assert.NotNull(Phone.Listening);
            Assert.Equal(ViewStates.Visible, Phone.FindView("llspeaknow").Visibility);
            Assert.Equal("End Recording", Phone.Text("Button01"));
            // Music volume is 0 while the recognizer listens.
            Assert.Equal(0, Phone.MusicVolume);

            Phone.Say("hello world");
            // The first phrase gets a capital first letter: "hello world" becomes "Hello world".
            // The button then reads Start Recording again and the speak-now panel is hidden.
            Assert.Equal("Hello world", Phone.Text("textview"));
            Assert.Equal("Start Recording", Phone.Text("Button01"));
            Assert.NotEqual(ViewStates.Visible, Phone.FindView("llspeaknow").Visibility);

            Phone.Tap("Button01");
            // With the permission already granted, a new tap starts listening without asking.
            Assert.Null(Phone.PermissionQuestion);
            Phone.Say("this works");
            // Later phrases are appended after a space without a capital: "Hello world" plus "this
            // works" gives "Hello world this works".
            Assert.Equal("Hello world this works", Phone.Text("textview"));

            Phone.Tap("Button01");
            // An empty result leaves the text as it was and only shows a snackbar.
            Phone.Say("");
            Assert.Equal("Hello world this works", Phone.Text("textview"));
            Assert.Equal("No speech was recognised", Phone.Snackbar);

            Phone.Tap("Button01");
            // On a timeout the volume stays at 0 until Wait lets time pass; only then is it back
            // at 7.
            Phone.Silence();
            Assert.Equal("Speech Timeout. Try speaking again.", Phone.Snackbar);
            Assert.Equal(0, Phone.MusicVolume);
            Phone.Wait();
            Assert.Equal(7, Phone.MusicVolume);
        }

        [Fact]
        public void ContinuousDictationListensAgainAfterEachPhraseUntilUnticked()
        {
            Launch();
            // Ticking the box asks for the permission and starts listening. Button01 stays
            // disabled for as long as continuous mode runs.
            Phone.Tap("cb_continuous_recording");
            Phone.Answer(true);
            Assert.False(Phone.FindView("Button01").Enabled);

            Phone.Say("one");
            Phone.Say("two");
            // An empty phrase does not end continuous mode: listening is still active afterwards
            // and the text holds only "One two".
            Phone.Say("");
            Assert.Equal("One two", Phone.Text("textview"));
            Assert.NotNull(Phone.Listening);

            // Unticking stops listening and enables Button01 again.
            Phone.Tap("cb_continuous_recording");
            Assert.Null(Phone.Listening);
            Assert.True(Phone.FindView("Button01").Enabled);
        }

        [Fact]
        public void PickedLanguageIsShownKeptAfterRestartAndListenedFor()
        {
            Launch();
            Phone.Tap("tvSelectedSavedLang");
            var names = ((ListView)Phone.FindView("lvlanguages")).Rows.Select(r => ((TextView)r).Text);
            // German comes before English, so the list is not sorted by display name.
            Assert.Equal(new[] { "German (Germany)", "English (United Kingdom)", "English (United States)", "French (France)", "Hindi (India)" }, names);

            // Item takes a zero-based index, so 3 picks the fourth row, French (France).
            Phone.Item(3);
            Assert.Equal("French (France)", Phone.Text("tvSelectedSavedLang"));
            Phone.Tap("Button01");
            Phone.Answer(true);
            // The picked language reaches the recognizer intent as the tag "fr-FR".
            Assert.Equal("fr-FR", Phone.ListeningIntent.GetExtra(RecognizerIntent.ExtraLanguage));

            // Exiting with Yes closes the app. The next Launch shows French again, and the tap
            // listens in fr-FR with no Answer, since the permission is already held.
            Phone.Back();
            Phone.Button("Yes");
            Assert.True(Phone.Closed);
            Launch();
            Assert.Equal("French (France)", Phone.Text("tvSelectedSavedLang"));
            Phone.Tap("Button01");
            Assert.Equal("fr-FR", Phone.ListeningIntent.GetExtra(RecognizerIntent.ExtraLanguage));
        }

        [Fact]
        public void MenuCopiesSavesSharesDeletesAndEditsTheText()
        {
            Launch();
            Dictate("hello world");
            // Delete first empties the text, so the loop hits the empty-text branch of each
            // action.
            Menu("btnDelete");
            Assert.Equal("", Phone.Text("textview"));
            foreach (var action in new[] { "Copy", "Save", "Edit", "Share" })
            {
                Menu("btn" + action);
                // The message is built from the action name, for example "There is no text to
                // Save."
                Assert.Equal("There is no text to " + action + ".", Phone.Snackbar);
            }
            // Nothing is stored while the text is empty.
            Assert.Empty(DbOperations.GetOldConversions());

            Dictate("hello world");
            Menu("btnCopy");
            Assert.Equal("Hello world", Phone.Clipboard);
            Assert.Equal("Text copied", Phone.Snackbar);
            Menu("btnSave");
            // Save writes one row holding the capitalised text.
            Assert.Equal("Hello world", Assert.Single(DbOperations.GetOldConversions()).Text);
            Assert.Equal("Saved in MyConversions", Phone.Snackbar);

            // Shares go to the FacebookPackage target, then the messaging target, and then, with
            // FacebookInstalled off, to a plain chooser. The three Outbox checks match those three
            // cases.
            Menu("btnShare");
            Phone.Choose(Phone.FacebookPackage);
            Menu("btnShare");
            Phone.Choose(Phone.MessagingPackage);
            Phone.FacebookInstalled = false;
            Menu("btnShare");
            Assert.Contains("Facebook share: quote \"Hello world\", link https://play.google.com/store/apps/details?id=com.ObtaVia.SpeechToText", Phone.Outbox);
            Assert.Contains("sent to " + Phone.MessagingPackage + ": Hello world", Phone.Outbox);
            Assert.Contains("chooser \"Share using...\": Hello world", Phone.Outbox);

            Menu("btnEdit");
            Assert.IsType<EditTextActivity>(Phone.Current);
            // Edit opens the editor screen filled with the current text.
            Assert.Equal("Hello world", Phone.Text("editText"));
        }

        [Fact]
        public void LeavingTheMainScreenSavesItsTextOnlyOnce()
        {
            Launch();
            Dictate("hello world");
            Phone.OpenDrawer();
            Phone.Tap("nav_help");
            // Leaving the main screen through the drawer stores its text.
            Assert.Equal("Hello world", Assert.Single(DbOperations.GetOldConversions()).Text);

            Phone.Open("MainActivity");
            Dictate("hello world");
            Phone.OpenDrawer();
            Phone.Tap("nav_help");
            // After the same phrase is dictated and the screen is left again, there is still only
            // one stored row.
            Assert.Single(DbOperations.GetOldConversions());
        }

        [Fact]
        public void DrawerOpensEachScreenAndSharesTheApp()
        {
            Launch();
            // Each drawer item id is paired with the screen type it should open.
            var screens = new (string item, System.Type screen)[]
            {
                ("nav_home", typeof(MainActivity)), ("nav_my_conversions", typeof(MyConversionsActivity)),
                ("nav_text_speech", typeof(TextToSpeechctivity)), ("nav_offline_guide", typeof(OfflineGuideActivity)),
                ("nav_voice_commands", typeof(VoiceCommandsActivity)), ("nav_help", typeof(HelpActivity)),
                ("nav_contact_us", typeof(ContactUsctivity)),
            };
            foreach (var (item, screen) in screens)
            {
                // Each pass reopens the main screen, so every drawer tap starts from there.
                Phone.Open("MainActivity");
                var main = Phone.Current;
                Phone.OpenDrawer();
                Phone.Tap(item);
                Assert.IsType(screen, Phone.Current);
                // NotSame shows that even nav_home brings up a different MainActivity object.
                Assert.NotSame(main, Phone.Current);
            }

            Phone.Open("MainActivity");
            Phone.OpenDrawer();
            // The drawer's share button sends the AppTryText string through a "Share Via" chooser,
            // checked against the last Outbox entry.
            Phone.Tap("btnShare");
            string tryText = Phone.Current.Resources.GetString(Resource.String.AppTryText);
            Assert.Equal("chooser \"Share Via\": " + tryText, Phone.Outbox.Last());
        }

        [Fact]
        public void BackAsksBeforeExitingAndFirstClosesAnOpenDrawer()
        {
            Launch();
            Phone.OpenDrawer();
            // With the drawer open, Back only closes it and shows no dialog.
            Phone.Back();
            Assert.False(((DrawerLayout)Phone.FindView("drawer_layout")).IsOpen);
            Assert.Null(Phone.TopDialog);

            Phone.Back();
            Assert.Equal("Exit", Phone.TopDialog.Title);
            Assert.Equal("Are you sure you want to Exit?", Phone.TopDialog.Message);
            // No dismisses the exit dialog and stays on the main screen.
            Phone.Button("No");
            Assert.IsType<MainActivity>(Phone.Current);
            Assert.Null(Phone.TopDialog);

            Phone.Back();
            // Yes on the exit dialog closes the app.
            Phone.Button("Yes");
            Assert.True(Phone.Closed);
        }

        [Fact]
        public void OfflineStartOffersTheOfflineGuideOnceAndRecordsOffline()
        {
            Phone.NetworkOn = false;
            Launch();
            // With no network at launch, a dialog offers the offline mode.
            Assert.Equal("No Internet | Supports Offline", Phone.TopDialog.Title);
            Phone.Button("Offline Mode");
            Assert.IsType<OfflineGuideActivity>(Phone.Current);

            Phone.Open("MainActivity");
            // The offline dialog does not come back when the main screen is opened again.
            Assert.Null(Phone.TopDialog);
            Phone.Tap("Button01");
            Phone.Answer(true);
            // Offline recording sets ExtraPreferOffline to true on the recognizer intent.
            Assert.Equal(true, Phone.ListeningIntent.GetExtra(RecognizerIntent.ExtraPreferOffline));
        }

        [Fact]
        public void WithoutTheGoogleAppTheAppAsksToInstallItAndDoesNotRecord()
        {
            Phone.GoogleAppEnabled = false;
            Launch();
            Assert.Equal("Required", Phone.TopDialog.Title);
            // While GoogleAppEnabled is false, launch shows a mandatory-install dialog, and
            // tapping Button01 starts no listening.
            Assert.Equal("It is mandatory to install/enable Google App from Play Store.", Phone.TopDialog.Message);
            Phone.Tap("Button01");
            Assert.Null(Phone.Listening);

            // The install button closes the app and opens the store page.
            Phone.Button("Install/Enable");
            Assert.True(Phone.Closed);
            Assert.Equal("opened https://play.google.com/store/apps/details?id=com.google.android.googlequicksearchbox", Phone.Outbox.Last());
        }

        [Fact]
        public void TenthCountedActionShowsAnAdAndThePendingEditFollowsItsClose()
        {
            Launch();                                   // 1: the resume
            Dictate("hello world");                     // 2: Start Recording
            // Each Menu call counts twice, once for opening the menu and once for the item, so
            // three copies take the count from 2 to 8.
            for (int i = 0; i < 3; i++)
            {
                Menu("btnCopy");                        // 3-8: menu and Copy
            }
            Assert.DoesNotContain(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));

            Menu("btnEdit");                            // 9: menu, 10: Edit
            // The tenth counted action shows exactly one ad. The editor still opens with the text
            // once the ad has closed.
            Assert.Single(Phone.Outbox, s => s.StartsWith("interstitial ad shown"));
            Assert.IsType<EditTextActivity>(Phone.Current);
            Assert.Equal("Hello world", Phone.Text("editText"));
        }

        [Fact]
        public void CaughtFailureIsReportedWithDeviceAndVersion()
        {
            Launch();
            Dictate("hello world");
            Menu("btnSave");
            // The first save works. After DamageStorage the second save fails with an
            // SQLiteException, and the app reports it with the device, Android and app versions
            // and the database file name.
            Phone.DamageStorage();
            Menu("btnSave");

            Assert.StartsWith("error report \"Error SpeechToText\": Manufacturer- StandIn Model- Stand-in phone Android Version- 9  App Version- 1.0  Database Filename: DbOperations SQLite.SQLiteException",
                Assert.Single(Phone.Outbox, s => s.StartsWith("error report")));
        }
    }
}
