/*
 * Guides the user through getting offline speech files using two buttons. One button opens a link
 * read from resources through an ActionView intent. The other starts a specific activity inside a
 * Google app by package and class name, and if that launch throws, it shows an alert with step
 * text from resources instead. ShowAlert allows one dialog at a time through isAlertVisible. Back
 * and the Home arrow finish the screen and open MainActivity, and errors are reported only when a
 * network is active.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Net;
using Android.Provider;
using Android.Content.PM;
using Android.Support.V7.App;
using Xamarin.Facebook.Share.Model;
using RenviTo.Common;

namespace RenviTo
{
    [Activity(Label = "Offline Mode")]
    public class OfflineGuideActivity : Android.Support.V7.App.AppCompatActivity
    {
        /// <summary>
        /// Together these form an explicit ComponentName, so only that one activity can receive the
        /// intent. StartActivity throws when no such activity exists.
        /// </summary>
        public string PACKAGE_NAME_GOOGLE_NOW = "com.google.android.googlequicksearchbox";
        public string ACTIVITY_INSTALL_OFFLINE_FILES = "com.google.android.voicesearch.greco3.languagepack.InstallActivity";

        /// <summary>
        /// Set true in OnCreate; ShowAlert shows nothing unless it is true.
        /// </summary>
        private bool isFocusOnActivity;
        /// <summary>
        /// These two flags stop alerts from stacking.
        /// </summary>
        private bool isAlertVisible;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.OfflineGuide);
                isFocusOnActivity = true;
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);


                Button btn_install_google = FindViewById<Button>(Resource.Id.btn_install_google);
                // Each click handler only calls its matching method, which catches its own errors.
                btn_install_google.Click += delegate
                {
                    Btn_install_google_Click();
                };
                Button btn_download_lang = FindViewById<Button>(Resource.Id.btn_download_lang);
                btn_download_lang.Click += delegate
                {
                    Btn_download_lang_Click();
                };

            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Back always finishes this screen and opens MainActivity, whatever screen was
                // below it.
                base.OnBackPressed();
                OnBackBtnClick();
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }
        void OnBackBtnClick()
        {
            try
            {
                this.Finish();
                Intent i = new Intent(this, typeof(MainActivity));
                this.StartActivity(i);
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        // Install Offline Files
        private void ShowAlert(string alertTitle, string alertMsg)
        {
            try
            {
                // At most one alert is shown at a time. Closing it, by Ok or otherwise, clears
                // the flag again.
                if (isFocusOnActivity && !isAlertVisible)
                {
                    // This is an AlertDialog Builder.
                    var alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                    alert.SetTitle(alertTitle);
                    alert.SetMessage(alertMsg);
                    alert.SetNegativeButton("Ok", (senderAlert, args) =>
                    {
                        alert.Dispose();
                        isAlertVisible = false;
                    });


                    Dialog dialog = alert.Create();
                    dialog.DismissEvent += (sender, e) => isAlertVisible = false;
                    dialog.Show();
                    // Set after Show returns. Dismiss handlers run later on the UI thread, so they
                    // clear the flag after this assignment.
                    isAlertVisible = true;
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }

        }



        /// <summary>
        /// Returns true once the launch succeeds and false after any failure; the button handler
        /// ignores the result.
        /// </summary>
        public bool ShowInstallOfflineVoiceFiles()
        {
            try
            {
                var intent = new Intent();
                intent.SetComponent(new ComponentName(PACKAGE_NAME_GOOGLE_NOW, ACTIVITY_INSTALL_OFFLINE_FILES));
                // The inner catch turns a failed launch into instructions. The outer catch only
                // reports errors from building the intent or reading the step text.
                try
                {
                    StartActivity(intent);
                    return true;
                }
                catch (Exception)
                {
                    ShowAlert("Go on below location", this.Resources.GetString(Resource.String.imgOfflineFileStep2));
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
                return false;
            }

        }










        private void Btn_download_lang_Click()
        {
            try
            {
                ShowInstallOfflineVoiceFiles();
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        private void Btn_install_google_Click()
        {
            try
            {
                BtnGoToURL_Click(this.Resources.GetString(Resource.String.imgGetGooglePackageLink));
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        /// <summary>
        /// Opens whatever URI the string parses to, in any app that handles ActionView. A failed
        /// launch is only reported and is never shown to the user.
        /// </summary>
        private void BtnGoToURL_Click(string URL)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(URL);
                Intent intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }


        /// <summary>
        /// The Up arrow behaves like Back. On an exception it returns false, which leaves the
        /// selection unhandled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    OnBackBtnClick();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
                return false;
            }
        }



        /// <summary>
        /// The same connectivity test as elsewhere, written inline: it reports only when an active
        /// network exists and swallows its own failures, so the callers' catch blocks cannot throw
        /// again.
        /// </summary>
        private void SendError(string errorBody)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
                if (connectivityManager != null)
                {
                    NetworkInfo netInfo = connectivityManager.ActiveNetworkInfo;
                    if (netInfo != null)
                    {
                        ReportError.SendError("Error SpeechToText", errorBody);
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
        }

    }
}
