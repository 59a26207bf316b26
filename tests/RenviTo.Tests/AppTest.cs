using RenviTo.Common;
using StandIn;
using Xunit;

// The stand-in phone is shared state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenviTo.Tests
{
    /// <summary>
    /// Gives each test a fresh phone with the app launched on it, and the app's process-wide
    /// values as on a first start.
    /// </summary>
    public abstract class AppTest
    {
        protected AppTest()
        {
            Phone.Reset();
            Constants.clickCount = 0;
            Constants.IsInternetOn = false;
            Constants.ShowOfflineModePopup = true;
            Constants.LanguageInfos = null;
            Constants.LanguageNames = null;
            Utility.myConversionEdit = null;
            Utility.RecordAgain = null;
        }

        protected static void Launch()
        {
            Phone.Launch(typeof(MainActivity).Assembly);
        }

        /// <summary>Start Recording, allow the microphone if asked, say the phrase.</summary>
        protected static void Dictate(string phrase)
        {
            Phone.Tap("Button01");
            Phone.Answer(true);
            Phone.Say(phrase);
        }

        /// <summary>Opens the main screen's menu and taps one of its items.</summary>
        protected static void Menu(string item)
        {
            Phone.Tap("btnPopupMenu");
            Phone.Tap(item);
        }
    }
}
