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
            Assert.Equal("English (United States)", Phone.Text("tvSelectedSavedLang"));
            Assert.Equal("", Phone.Text("textview"));
            Assert.Equal("Start Recording", Phone.Text("Button01"));
            Assert.Equal("Continuous recording", Phone.Text("cb_continuous_recording"));
        }
    }
}
