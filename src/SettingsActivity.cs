/*
 * Shows the settings layout with an up arrow in the action bar. Tapping up closes this screen and
 * opens MainActivity. If setup throws, the error text is sent through ReportError, but only when a
 * network connection is active.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;


namespace RenviTo
{
    [Activity(Label = "Settings")]
    public class SettingsActivity : Android.Support.V7.App.AppCompatActivity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Settings);

                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
            catch (Exception ee)
            {
                // Joins the exception, its message, stack trace and source with "<br /><br />"
                // separators into one report body.
                string error = ee + "<br /><br />" + Convert.ToString(ee.Message) + "<br /><br />" + Convert.ToString(ee.StackTrace) + "<br /><br />" + Convert.ToString(ee.Source);
                SendError(error);
            }
            

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                // Closes this screen and starts a new MainActivity rather than returning to
                // whatever is below it on the back stack.
                Finish();
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void SendError(string errorBody)
        {
            // Any failure while reporting is swallowed, so reporting can never crash the activity.
            try
            {
                Android.Net.ConnectivityManager Connection = (Android.Net.ConnectivityManager)this.GetSystemService(Android.Content.Context.ConnectivityService);
                if (Connection != null)
                {
                    Android.Net.NetworkInfo activeNetworkInfo = Connection.ActiveNetworkInfo;
                    // With no active network the report is dropped, not queued.
                    if (activeNetworkInfo != null)
                    {
                        RenviTo.Common.ReportError.SendError("Error SpeechToText", errorBody);
                    }
                }
            }
            catch (Exception) { }

        }
    }
}
