/*
 * Shows a screen of link buttons that either open an address from the string resources or hand it
 * to the system share sheet. Each button handler reads one resource string and passes it to one of
 * two helpers: BtnGoToURL_Click opens it with an ACTION_VIEW intent, and ShareURLViaAndroid wraps
 * it in a plain-text ACTION_SEND chooser. Leaving the screen by the back key or the action bar's
 * up arrow finishes this activity and starts MainActivity. Every method except
 * OnOptionsItemSelected catches its own exceptions, turns the exception into one text block and
 * passes it to SendError, which forwards it to Common.ReportError only while the device reports an
 * active network.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Support.V7.App;
using Android.Net;
using Android.Views;
using RenviTo.Common;

namespace RenviTo
{
    /// <summary>
    /// Registered as an Android activity with the title "Contact Us"; it keeps no fields, so every
    /// handler works only from resources and the intent it builds.
    /// </summary>
    [Activity(Label = "Contact Us")]
    public class ContactUsctivity : AppCompatActivity
    {
        /// <summary>
        /// Inflates the contactus layout and wires eight buttons, each through a lambda that
        /// ignores sender and arguments and calls one private handler. All wiring sits in one try
        /// block, so if any FindViewById returns null the exception is reported and every button
        /// after it stays unwired.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.contactus);
                // Shows the up arrow; its clicks arrive in OnOptionsItemSelected as
                // Android.Resource.Id.Home. If the theme gives no support action bar this property
                // is null, the call throws, and no button gets wired.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                Button btnPrivacyPolicy = FindViewById<Button>(Resource.Id.btnPrivacyPolicy);
                btnPrivacyPolicy.Click += (e, i) =>
                {
                    BtnPrivacyPolicy_Click();
                };
                Button btnTermsAndConditions = FindViewById<Button>(Resource.Id.btnTermsAndConditions);
                btnTermsAndConditions.Click += (e, i) =>
                {
                    BtnTermsAndConditions_Click();
                };
                Button btnCheck = FindViewById<Button>(Resource.Id.btnCheck);
                btnCheck.Click += (e, i) =>
                {
                    BtnCheck_Click();
                };
                Button btnCheckPaid = FindViewById<Button>(Resource.Id.btnCheckPaid);
                btnCheckPaid.Click += (e, i) =>
                {
                    BtnCheckPaid_Click();
                };
                Button btnShareFree = FindViewById<Button>(Resource.Id.btnShareFree);
                btnShareFree.Click += (e, i) =>
                {
                    BtnShareFree_Click();
                };
                Button btnSharePaid = FindViewById<Button>(Resource.Id.btnSharePaid);
                btnSharePaid.Click += (e, i) =>
                {
                    BtnSharePaid_Click();
                };
                Button btnCheckTownWorld = FindViewById<Button>(Resource.Id.btnCheckTownWorld);
                btnCheckTownWorld.Click += (e, i) =>
                {
                    BtnCheckTownWorld_Click();
                };
                Button btnShareTownWorld = FindViewById<Button>(Resource.Id.btnShareTownWorld);
                btnShareTownWorld.Click += (e, i) =>
                {
                    BtnShareTownWorld_Click();
                };
            }
            catch (Exception ex)
            {
                // Joins the exception text, message, stack trace and source with "<br /><br />" so
                // the report reads as HTML line breaks; string concatenation treats any null part
                // as empty, so building this text does not throw.
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// The base call finishes this activity, and OnBackBtnClick then finishes it again and
        /// starts MainActivity, so back always leads to a MainActivity launch.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                OnBackBtnClick();
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Shared by the back key and the up arrow. Finish only marks the activity to close, so the
        /// StartActivity call after it still runs from this context.
        /// </summary>
        private void OnBackBtnClick()
        {
            try
            {
                this.Finish();
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Shares the ShareTownWorldURL resource through the system chooser instead of opening it.
        /// </summary>
        private void BtnShareTownWorld_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.ShareTownWorldURL);
                ShareURLViaAndroid(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Opens the ShareTownWorldURL resource in whatever app handles ACTION_VIEW for it.
        /// </summary>
        private void BtnCheckTownWorld_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.ShareTownWorldURL);
                BtnGoToURL_Click(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Builds a plain-text ACTION_SEND intent whose only extra is the address, and wraps it in
        /// a chooser titled "Share Via" so the user picks the target each time rather than a saved
        /// default being used.
        /// </summary>
        public void ShareURLViaAndroid(string url)
        {
            try
            {
                Intent intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraText, url);
                intent.SetType("text/plain");
                StartActivity(Intent.CreateChooser(intent, "Share Via"));
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Shares the YourFreeURL resource through the system chooser.
        /// </summary>
        private void BtnShareFree_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.YourFreeURL);
                ShareURLViaAndroid(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Shares the YourPaidURL resource through the system chooser.
        /// </summary>
        private void BtnSharePaid_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.YourPaidURL);
                ShareURLViaAndroid(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Opens the YourPaidURL resource with ACTION_VIEW.
        /// </summary>
        private void BtnCheckPaid_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.YourPaidURL);
                BtnGoToURL_Click(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Opens the YourFreeURL resource with ACTION_VIEW.
        /// </summary>
        private void BtnCheck_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.YourFreeURL);
                BtnGoToURL_Click(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                     Convert.ToString(ex.Message) + "<br /><br />" +
                                     Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                     Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Opens the TermsAndConditionsURL resource with ACTION_VIEW.
        /// </summary>
        private void BtnTermsAndConditions_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.TermsAndConditionsURL);
                BtnGoToURL_Click(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Opens the PrivacyPolicyURL resource with ACTION_VIEW.
        /// </summary>
        private void BtnPrivacyPolicy_Click()
        {
            try
            {
                string url = this.Resources.GetString(Resource.String.PrivacyPolicyURL);
                BtnGoToURL_Click(url);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Uri.Parse does not validate the text, so a malformed or scheme-less value only fails at
        /// StartActivity. If no installed app accepts the VIEW intent, Android throws
        /// ActivityNotFoundException, which lands in the catch below and is reported.
        /// </summary>
        private void BtnGoToURL_Click(string URL)
        {
            try
            {
                var uri = Android.Net.Uri.Parse(URL);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                string errorBodys = ex.ToString() + "<br /><br />" +
                                      Convert.ToString(ex.Message) + "<br /><br />" +
                                      Convert.ToString(ex.StackTrace) + "<br /><br />" +
                                      Convert.ToString(ex.Source);
                SendError(errorBodys);
            }
        }

        /// <summary>
        /// Returns true for the up arrow so the event counts as handled and runs the same exit path
        /// as the back key; every other item goes to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                OnBackBtnClick();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Sends the report only when ConnectivityManager exists and ActiveNetworkInfo is non-null;
        /// with no network the report is dropped, not queued. The bare catch swallows every
        /// failure, because this method is called from catch blocks and must not throw again.
        /// </summary>
        private void SendError(string errorBody)
        {
            try
            {
                var connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                if (connectivityManager != null)
                {
                    var activeConnection = connectivityManager.ActiveNetworkInfo;
                    if ((activeConnection != null))
                    {
                        Common.ReportError.SendError("Error SpeechToText", errorBody);
                    }
                }
            }
            catch
            {
                //No Exception needed
            }
        }
    }
}
