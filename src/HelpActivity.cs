/*
 * Shows the help screen and routes its three buttons. Two buttons close this screen and open
 * another activity. The third opens a Play Store link, taken from a string resource, through a
 * view intent. Both the hardware back key and the action bar's up arrow close the screen and start
 * the main activity. Most methods catch any exception and pass text built from it to SendError,
 * which forwards the report only while a network is active.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using RenviTo.Common;

namespace RenviTo
{
    [Activity(Label = "Help")]
    public class HelpActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Helps_Layout);
                // Turns on the up arrow in the action bar. Its taps arrive in
                // OnOptionsItemSelected with the Android.Resource.Id.Home id.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                //Install Google As Text To Speech Engine
                Button btnGo_to_google_TTS = FindViewById<Button>(Resource.Id.btnInstall_Google);
                btnGo_to_google_TTS.Click += delegate { Btn_install_google_Click(); };

                //Run Off-line Line Mode
                Button btnOfflineMode = FindViewById<Button>(Resource.Id.btn_offline_mode);
                btnOfflineMode.Click += delegate { Btn_offline_mode_Click(); };

                //Go To Voice Commands Help
                Button btnGo_to_help_voice_commands = FindViewById<Button>(Resource.Id.btnGoToVoiceCommands);
                btnGo_to_help_voice_commands.Click += delegate { Btn_goto_voice_commands_Click(); };
            }
            catch (Exception ex)
            {
                // Joins four views of the exception with HTML line breaks so the report reads as
                // separate blocks. ex.ToString() already contains the message and stack trace, so
                // those parts appear twice.
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // The base call runs the default back handling first. OnBackBtnClick then adds the
                // jump to the main activity.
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

        /// <summary>
        ///  Handle Back Button
        /// </summary>
        private void OnBackBtnClick()
        {
            try
            {
                // Finish only marks this activity to close after the method returns, so
                // StartActivity below still runs. This screen leaves the back stack, so pressing
                // back on the main activity does not return here.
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

        /// <summary>
        /// Btn Go To Voice Commands Click 
        /// </summary>
        private void Btn_goto_voice_commands_Click()
        {

            try
            {
                // Same pattern as OnBackBtnClick: this screen closes, so backing out of the voice
                // commands screen skips the help page.
                Finish();
                Intent newIntent = new Intent(this, typeof(VoiceCommandsActivity));
                StartActivity(newIntent);
            }
            catch (Exception ex)
            {
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }


        /// <summary>
        /// Btn Offline Mode Click 
        /// </summary>
        private void Btn_offline_mode_Click()
        {

            try
            {
                // Same pattern: this screen closes before the offline guide opens.
                Finish();
                Intent newIntent = new Intent(this, typeof(OfflineGuideActivity));
                StartActivity(newIntent);
            }
            catch (Exception ex)
            {
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        private void Btn_install_google_Click()
        {
            try
            {
                // The target link lives in string resources, so changing it needs no code change
                // here.
                BtnGoToURL_Click(this.Resources.GetString(Resource.String.GooglePlayLinkSpeechApp));
            }
            catch (Exception ex)
            {
                string error = Convert.ToString(ex.ToString()) + "<br /><br />" + Convert.ToString(ex.Message)
                                + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(error);
            }
        }

        private void BtnGoToURL_Click(string URL)
        {
            try
            {
                // With ActionView the system picks an app that can handle the URI. If no app
                // matches, StartActivity throws, and the catch below reports it.
                var uri = Android.Net.Uri.Parse(URL);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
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
            switch (item.ItemId)
            {
                // Only the up arrow is handled here. Any other item falls through to the base
                // implementation.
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
                //check Internet Connection
                ConnectivityManager cm = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                // If the connectivity service or the active network is missing, the report is
                // dropped, not queued. The empty catch below keeps a reporting failure from
                // reaching the handler that called SendError.
                if (cm != null)
                {
                    if (cm.ActiveNetworkInfo != null)
                    {
                        // Every report carries the same fixed subject, whichever handler raised
                        // it.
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
