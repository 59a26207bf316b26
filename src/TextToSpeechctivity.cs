/*
 * Reads typed text aloud through the TextToSpeech engine. OnCreate inflates the layout, wires the
 * Speak button and creates the engine with this activity as its init listener, and OnDestroy shuts
 * the engine down. Back and Up both go through OnBackBtnClick. Each step catches its own
 * exceptions and hands the exception text, message, stack trace and source, joined by HTML breaks,
 * to SendError. SendError reports them only while a network is active.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Speech.Tts;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using RenviTo.Common;

namespace RenviTo
{
    /// <summary>
    /// Reads typed text aloud with Android's TextToSpeech. Back and Up return to a new main
    /// screen.
    /// </summary>
    [Activity(Label = "Text to Speech")]
    public class TextToSpeechctivity : AppCompatActivity, TextToSpeech.IOnInitListener
    {
        /// <summary>
        /// Set in OnCreate. If OnCreate throws early, the fields stay null and later uses throw
        /// into their method's own catch.
        /// </summary>
        EditText etTextToSpeak;
        RelativeLayout mainLayout;
        TextToSpeech textToSpeech;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.text_to_speech);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                mainLayout = FindViewById<RelativeLayout>(Resource.Id.mainLayout);
                etTextToSpeak = FindViewById<EditText>(Resource.Id.etTextToSpeak);
                Button btnSpeak = FindViewById<Button>(Resource.Id.btnSpeak);
                btnSpeak.Click += delegate
                {
                    BtnSpeak_Click();
                };
                // The engine is created last, so a failure while finding the views leaves
                // textToSpeech null. That is why OnDestroy checks it.
                textToSpeech = new TextToSpeech(this, this);
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        /// <summary>
        /// The status is not looked at, so a failed engine start is neither reported nor shown to
        /// the user.
        /// </summary>
        public void OnInit(OperationResult status)
        {
            // Nothing to prepare: Speak uses the engine's default voice.
        }

        void BtnSpeak_Click()
        {
            try
            {
                // Whitespace-only text counts as empty, as on the other screens.
                if (!string.IsNullOrWhiteSpace(etTextToSpeak.Text))
                {
                    // QueueMode.Flush drops anything still being spoken, so a second tap restarts
                    // speech with the new text. The two nulls pass no parameters bundle and no
                    // utterance id.
                    textToSpeech.Speak(etTextToSpeak.Text, QueueMode.Flush, null, null);
                }
                else
                {
                    ShowSnackBar("There is no text to Speak.");
                }
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        public void ShowSnackBar(string msg)
        {
            try
            {
                // The OK action has an empty handler. Tapping it only dismisses the snackbar,
                // which otherwise disappears after the long duration.
                Snackbar.Make(mainLayout, msg, Snackbar.LengthLong)
                    .SetAction("OK", (v) => { })
                    .Show();
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                // The base call runs first, so the engine is shut down after the activity's own
                // teardown. Any failure in either step goes to the report instead of escaping.
                base.OnDestroy();
                if (textToSpeech != null)
                {
                    textToSpeech.Shutdown();
                }
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // The base call finishes this screen. OnBackBtnClick then starts the main screen,
                // so Back and Up end in the same place.
                base.OnBackPressed();
                OnBackBtnClick();
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        void OnBackBtnClick()
        {
            try
            {
                // Finish only marks this activity to end, so the StartActivity call below still
                // runs from it.
                this.Finish();
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                string errorBody = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the id of the action bar's Up arrow enabled in OnCreate. Other items go to
            // the base handler.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackBtnClick();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Reports only when a connectivity service exists and has an active network. Any failure
        /// here is swallowed, so reporting never throws back into the catch blocks that call it.
        /// </summary>
        private void SendError(string errorBody)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                if (connectivityManager != null && connectivityManager.ActiveNetworkInfo != null)
                {
                    ReportError.SendError("Error SpeechToText", errorBody);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
