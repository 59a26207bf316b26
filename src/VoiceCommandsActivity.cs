/*
 * Shows a fixed help screen of voice commands with the Up arrow enabled. Back and Up both go
 * through OnBackBtnClick, which finishes this screen and starts a new MainActivity. Each method
 * catches its own exceptions and sends the details as an HTML-separated error report, and only
 * while a network is active.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using System;
using RenviTo.Common;

namespace RenviTo
{
    /// <summary>
    /// Lists the spoken commands the recogniser understands. Back and Up return to a new main
    /// screen, like the other help screens.
    /// </summary>
    [Activity(Label = "Voice Commands")]
    public class VoiceCommandsActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.voice_commands);
                // This enables the Up arrow whose Home id is handled in OnOptionsItemSelected.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
            catch (Exception ex)
            {
                // The report body is the exception text, message, stack trace and source,
                // separated by HTML double line breaks.
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // The base call finishes the activity. OnBackBtnClick then finishes it again and
                // starts the main screen.
                base.OnBackPressed();
                OnBackBtnClick();
            }
            catch (Exception ex)
            {
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        private void OnBackBtnClick()
        {
            try
            {
                Finish();
                Intent newIntent = new Intent(this, typeof(MainActivity));
                StartActivity(newIntent);
            }
            catch (Exception ex)
            {
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only Home is handled here. Any other item falls through to the base handler.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackBtnClick();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void SendError(string errorBody)
        {
            try
            {
                // The report is sent only when the connectivity service exists and reports an
                // active network. Errors while reporting are swallowed so they cannot escape the
                // callers' catch blocks.
                ConnectivityManager cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                if (cm != null)
                {
                    if (cm.ActiveNetworkInfo != null)
                    {
                        ReportError.SendError("Error SpeechToText", errorBody);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
