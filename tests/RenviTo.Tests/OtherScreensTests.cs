/*
 * Covers the screens reached from the main screen and the rules that tie them to the stored
 * conversions and to the main screen's text. These are the saved-conversion list, the editor,
 * help, the offline guide, contact links, voice commands, text-to-speech and settings. Static
 * helpers seed rows through DbOperations, before or after Launch, and open drawer items. Two
 * readers check state: Rows reads the list in screen order, and Saved reads the store sorted by
 * text. Comparing the two shows whether the list and the database agree.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using RenviTo.Common;
using StandIn;
using Xunit;

namespace RenviTo.Tests
{
    /// <summary>Jobs 13-20 (JOBS.md): the screens reached from the main screen, and the rules they rest on.</summary>
    public class OtherScreensTests : AppTest
    {
        /// <summary>
        /// The store page that both Help and the offline guide open.
        /// </summary>
        const string StorePage = "https://play.google.com/store/apps/details?id=com.google.android.googlequicksearchbox";

        static void Save(string text)
        {
            // Writes to the store directly, skipping the UI. Rows saved before Launch are there
            // when the list is first opened.
            DbOperations.InsertMyConversions(new MyConversions { Text = text });
        }

        /// <summary>
        /// Opens the drawer and then taps the given item in it.
        /// </summary>
        static void FromDrawer(string item)
        {
            Phone.OpenDrawer();
            Phone.Tap(item);
        }

        static string[] Rows()
        {
            // Reads the tvheader text of each row of listView, top to bottom.
            return ((ListView)Phone.FindView("listView")).Rows.Select(r => r.FindViewById<TextView>(Resource.Id.tvheader).Text).ToArray();
        }

        static string[] Saved()
        {
            // Sorts by text, so the result does not depend on the order the store returns rows in.
            return DbOperations.GetOldConversions().Select(c => c.Text).OrderBy(t => t).ToArray();
        }

        // Job 13
        [Fact]
        public void MyConversionsRowsCopyShareDeleteAndEdit()
        {
            Save("Buy milk");
            Save("Call mom");
            Launch();
            FromDrawer("nav_my_conversions");
            Assert.IsType<MyConversionsActivity>(Phone.Current);

            // Row 0 is "Call mom", the row saved last, because the list shows the newest first.
            Phone.Row(0, "btnCopy");
            Assert.Equal("Call mom", Phone.Clipboard);
            Assert.Equal("Text copied", Phone.Snackbar);

            Phone.Row(0, "btnShare");
            Phone.Choose(Phone.FacebookPackage);
            Assert.Contains(Phone.Outbox, l => l.StartsWith("Facebook share: quote \"Call mom\", link https://play.google.com/store/apps/details?id=com.ObtaVia.SpeechToText"));
            Phone.Row(0, "btnShare");
            Phone.Choose(Phone.MessagingPackage);
            Assert.Contains("sent to " + Phone.MessagingPackage + ": Call mom", Phone.Outbox);

            Phone.Row(0, "btnDelete");
            // Delete asks for confirmation first; Yes removes the row and leaves "Buy milk".
            Assert.Equal("Are you sure you want to delete?", Phone.TopDialog.Message);
            Phone.Button("Yes");
            Assert.Equal(new[] { "Buy milk" }, Rows());

            Phone.Row(0, "btnEdit");
            Assert.IsType<EditTextActivity>(Phone.Current);
            Assert.Equal("Buy milk", Phone.Text("editText"));
            // Up from the editor goes to the main screen, not back to the list.
            Phone.Up();
            Assert.IsType<MainActivity>(Phone.Current);
        }

        // Job 14
        [Fact]
        public void EditorClearsCopiesSavesSharesAndRecords()
        {
            Save("Buy milk");
            Launch();
            FromDrawer("nav_my_conversions");
            Phone.Row(0, "btnEdit");

            Menu("mnuClear");
            Assert.Equal("", Phone.Text("editText"));
            Phone.Type("editText", "Buy bread");
            Menu("mnuCopy");
            Assert.Equal("Buy bread", Phone.Clipboard);
            Menu("mnuSave");
            Assert.Equal("Saved in MyConversions", Phone.Snackbar);
            // Saving from the editor adds a new row; the original "Buy milk" stays stored.
            Assert.Equal(new[] { "Buy bread", "Buy milk" }, Saved());
            Menu("mnuShare");
            Phone.Choose(Phone.MessagingPackage);
            Assert.Contains("sent to " + Phone.MessagingPackage + ": Buy bread", Phone.Outbox);
            Phone.FacebookInstalled = false;
            // With FacebookInstalled off, the share goes to the "Share using..." chooser.
            Menu("mnuShare");
            Assert.Contains("chooser \"Share using...\": Buy bread", Phone.Outbox);

            Menu("mnuRecord");
            Assert.IsType<MainActivity>(Phone.Current);
            // Record carries the editor's text to the main screen.
            Assert.Equal("Buy bread", Phone.Text("textview"));
        }

        // Job 15
        [Fact]
        public void HelpOpensTheStoreTheOfflineGuideAndVoiceCommands()
        {
            Launch();
            FromDrawer("nav_help");
            Phone.Tap("btnInstall_Google");
            Assert.Contains("opened " + StorePage, Phone.Outbox);
            // Up from Help returns to the main screen.
            Phone.Up();
            Assert.IsType<MainActivity>(Phone.Current);

            FromDrawer("nav_help");
            Phone.Tap("btn_offline_mode");
            Assert.IsType<OfflineGuideActivity>(Phone.Current);

            Phone.Back();
            FromDrawer("nav_help");
            Phone.Tap("btnGoToVoiceCommands");
            Assert.IsType<VoiceCommandsActivity>(Phone.Current);
            // Opening voice commands from Help removes Help from the activity stack.
            Assert.DoesNotContain(Phone.Stack, a => a is HelpActivity);
        }

        // Job 16
        [Fact]
        public void OfflineGuideOpensTheStoreAndTheLanguagePackInstaller()
        {
            // With the installer available, btn_download_lang starts it and shows no dialog.
            Phone.LanguagePackInstaller = true;
            Launch();
            FromDrawer("nav_offline_guide");
            Assert.IsType<OfflineGuideActivity>(Phone.Current);

            Phone.Tap("btn_install_google");
            Assert.Contains("opened " + StorePage, Phone.Outbox);
            Phone.Tap("btn_download_lang");
            Assert.Contains("started Google's language-pack installer", Phone.Outbox);
            Assert.Null(Phone.TopDialog);

            Phone.Back();
            Assert.IsType<MainActivity>(Phone.Current);
        }

        // Job 17
        [Fact]
        public void ContactUsOpensAndSharesItsLinks()
        {
            Launch();
            FromDrawer("nav_contact_us");
            // The Outbox is cleared so it holds exactly the eight entries below, in tap order.
            Phone.Outbox.Clear();
            foreach (var button in new[] { "btnPrivacyPolicy", "btnTermsAndConditions", "btnCheck", "btnCheckPaid", "btnCheckTownWorld", "btnShareFree", "btnSharePaid", "btnShareTownWorld" })
            {
                Phone.Tap(button);
            }

            Assert.Equal(new[]
            {
                "opened https://example.com/renvito/privacy",
                "opened https://example.com/renvito/terms",
                "opened https://example.com/renvito/free",
                "opened https://example.com/renvito/paid",
                "opened https://example.com/renvito/townworld",
                "chooser \"Share Via\": https://example.com/renvito/free",
                "chooser \"Share Via\": https://example.com/renvito/paid",
                "chooser \"Share Via\": https://example.com/renvito/townworld",
            }, Phone.Outbox);
            Phone.Up();
            Assert.IsType<MainActivity>(Phone.Current);
        }

        // Job 18
        [Fact]
        public void VoiceCommandsListsTheSpokenCommands()
        {
            Launch();
            FromDrawer("nav_voice_commands");
            // Reads the TextViews directly inside the screen's first child; there are seven
            // command lines.
            var lines = ((ViewGroup)((ViewGroup)Phone.Screen).Children[0]).Children.OfType<TextView>().Select(t => t.Text).ToList();
            Assert.Contains("Say \"period\" for .", lines);
            Assert.Contains("Say \"new paragraph\" to start a new paragraph", lines);
            Assert.Equal(7, lines.Count);

            Phone.Back();
            Assert.IsType<MainActivity>(Phone.Current);
        }

        // Job 19
        [Fact]
        public void TextToSpeechSpeaksTheTypedText()
        {
            Launch();
            FromDrawer("nav_text_speech");
            Phone.Tap("btnSpeak");
            // An empty field gets a snackbar and nothing is spoken.
            Assert.Equal("There is no text to Speak.", Phone.Snackbar);
            Phone.Type("etTextToSpeak", "Good morning");
            Phone.Tap("btnSpeak");
            Assert.Contains("spoken: Good morning", Phone.Outbox);

            Phone.Up();
            Assert.IsType<MainActivity>(Phone.Current);
        }

        // Job 20
        [Fact]
        public void SettingsOpensByClassNameAndUpStartsTheMainScreen()
        {
            Launch();
            // The app is closed first, so Settings is opened with nothing else on the stack.
            Phone.Back();
            Phone.Button("Yes");
            Assert.True(Phone.Closed);

            // Started alone by the phone's activity launcher: Up has to start the main screen itself.
            Phone.Open("SettingsActivity");
            Assert.IsType<SettingsActivity>(Phone.Current);
            Assert.Equal("Settings", Phone.Title);
            Phone.Up();
            Assert.IsType<MainActivity>(Phone.Current);
            // After Up, the main screen is the only activity left.
            Assert.Single(Phone.Stack);
        }

        // Rules

        [Fact]
        public void MyConversionsSaysThereAreNoneUntilTextsAreSavedThenListsThemNewestFirst()
        {
            Launch();
            FromDrawer("nav_my_conversions");
            // With nothing saved, the list is empty and the no-conversions text is visible.
            Assert.Equal("There is no old conversions. Please convert speech into text and then click save.", Phone.Text("tvNoConversions"));
            Assert.Equal(ViewStates.Visible, Phone.FindView("tvNoConversions").Visibility);
            Assert.Empty(Rows());

            Phone.Back();
            Assert.IsType<MainActivity>(Phone.Current);
            Save("oldest");
            Save("middle");
            Save("newest");
            FromDrawer("nav_my_conversions");
            Assert.Equal(new[] { "newest", "middle", "oldest" }, Rows());
            // Once rows exist, the no-conversions text is Gone rather than just hidden.
            Assert.Equal(ViewStates.Gone, Phone.FindView("tvNoConversions").Visibility);
        }

        [Fact]
        public void DeletingARowKeepsTheListAndTheDatabaseInStep()
        {
            Save("a");
            Save("b");
            Save("c");
            Launch();
            FromDrawer("nav_my_conversions");

            Phone.Row(1, "btnDelete");
            // No keeps all three rows, both on screen and in the store.
            Phone.Button("No");
            Assert.Null(Phone.TopDialog);
            Assert.Equal(new[] { "c", "b", "a" }, Rows());
            Assert.Equal(new[] { "a", "b", "c" }, Saved());

            Phone.Row(1, "btnDelete");
            Phone.Button("Yes");
            // Index 1 of c, b, a is "b", so Yes removes it from both.
            Assert.Equal(new[] { "c", "a" }, Rows());
            Assert.Equal(new[] { "a", "c" }, Saved());

            // The row that moved up into position 1 is the one deleted next.
            Phone.Row(1, "btnDelete");
            Phone.Button("Yes");
            Assert.Equal(new[] { "c" }, Rows());
            Assert.Equal(new[] { "c" }, Saved());
        }

        [Fact]
        public void TextGoesFromMainScreenToEditorAndBackAndDictationAppendsToIt()
        {
            Launch();
            Phone.Tap("Button01");
            Phone.Answer(true);
            Phone.Say("hello world");
            Menu("btnEdit");
            Assert.IsType<EditTextActivity>(Phone.Current);
            Assert.Equal("Hello world", Phone.Text("editText"));

            // Typing replaces the editor's text. Record then carries the edited text back to the
            // main screen.
            Phone.Type("editText", "Hello there");
            Menu("mnuRecord");
            Assert.IsType<MainActivity>(Phone.Current);
            Assert.Equal("Hello there", Phone.Text("textview"));

            Phone.Tap("Button01");
            // Dictation appends to the carried text after a space. No Answer is needed here, since
            // the permission was granted earlier in this test.
            Phone.Say("again");
            Assert.Equal("Hello there again", Phone.Text("textview"));
        }

        [Fact]
        public void WithoutTheInstallerTheOfflineGuideShowsTheManualStepsEachTime()
        {
            Launch();
            FromDrawer("nav_offline_guide");

            // Two passes show that the manual-steps dialog appears on each tap, not just the
            // first.
            for (int i = 0; i < 2; i++)
            {
                Phone.Tap("btn_download_lang");
                Assert.Equal("Go on below location", Phone.TopDialog.Title);
                Assert.Equal("Settings > System > Languages & input > Virtual keyboard > Google voice typing > Offline speech recognition > All, then download your language", Phone.TopDialog.Message);
                Phone.Button("Ok");
                Assert.Null(Phone.TopDialog);
            }
            // Without the installer, it is never started.
            Assert.DoesNotContain("started Google's language-pack installer", Phone.Outbox);
        }
    }
}
