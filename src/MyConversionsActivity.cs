/*
 * Shows saved conversions from DbOperations in a list, highest Id first, and lets an entry's text
 * be copied to the clipboard or shared as plain text. Sharing first queries the apps that accept
 * text. When one of them has "facebook" in its package name, an activity picker is started for a
 * result, so OnActivityResult can send a Facebook choice to a ShareDialog link post quoting
 * textToShare and launch any other choice directly. Copying and resuming both count toward an
 * interstitial ad through the static Constants.clickCount, and closing that ad loads the next one
 * and runs a pending redirect to EditTextActivity. Back and Home finish the screen and open
 * MainActivity, and each handler passes caught exceptions to SendError.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Gms.Ads;
using RenviTo.Common;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.App;

using Android.Content.PM;
using Android.Content;
using Xamarin.Facebook.Share.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook;
using Xamarin.Facebook.Share;
using Android.Net;

namespace RenviTo
{
    [Activity(Label = "MyConversions")]
    public class MyConversionsActivity : Android.Support.V7.App.AppCompatActivity
    {
        ListView listView;
        TextView tvNoConversions;
        /// <summary>
        /// Created in OnCreate after the list is bound. It stays null if an earlier step there
        /// throws, which is why OnResume and ShowInterstitialAd test it before use.
        /// </summary>
        protected InterstitialAd mInterstitialAd;
        /// <summary>
        /// When true, the next BeginSecondActivity call clears it, finishes this screen and opens
        /// EditTextActivity. While it is false, that call does nothing.
        /// </summary>
        public bool isRedirectReqAd;
        LinearLayout mainLayout;

        /// <summary>
        /// Passed together with callbackManager to each ShareDialog built in OnActivityResult.
        /// </summary>
        IFacebookCallback shareCallback;
        ICallbackManager callbackManager;

        /// <summary>
        /// Set by BtnShare_Click before the picker opens and read back in OnActivityResult, because
        /// the Facebook share is built from this field and not from the returned intent.
        /// </summary>
        string textToShare = string.Empty;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MyConversions);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // The callback and the callback manager are created once here and reused for every
                // Facebook share from this screen.
                shareCallback = new MySharedDialogCallback<SharerResult>(this);

                callbackManager = Xamarin.Facebook.CallbackManagerFactory.Create();


                mainLayout = FindViewById<LinearLayout>(Resource.Id.mainLayout);
                tvNoConversions = FindViewById<TextView>(Resource.Id.tvNoConversions);
                listView = FindViewById<ListView>(Resource.Id.listView);

                // The list is bound before the ad setup, so it is already on screen if
                // initialising the ads throws afterwards.
                BindListOldConversions();

                var appId = Resources.GetString(Resource.String.AdmobAppId); ;
                // Only configures the interstitial here. The first load is requested in OnResume,
                // which runs after OnCreate and sees that no ad is loaded yet.
                Android.Gms.Ads.MobileAds.Initialize(this, appId);
                mInterstitialAd = new InterstitialAd(this);
                mInterstitialAd.AdUnitId = GetString(Resource.String.interstitialAdUnitId);
                // The nested AdListener loads the next ad after each close and then continues any
                // pending redirect.
                mInterstitialAd.AdListener = new AdListener(this);
            }
            catch (System.Exception ex)
            {
                // Joins the exception text, message, stack trace and source with HTML line breaks;
                // a null part adds nothing instead of throwing. Every catch block in this class
                // builds the same body.
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }


        public void CopyText(string text)
        {
            try
            {
                // Counted before the text check, so even an empty copy moves the ad counter
                // forward.
                ShowInterstitialAd();

                if (!string.IsNullOrWhiteSpace(text))
                {

                    ClipboardManager clipboard = (ClipboardManager)GetSystemService(Android.Content.Context.ClipboardService);
                    // A plain-text clip labelled "Copy". Assigning it as PrimaryClip replaces
                    // whatever the clipboard held before.
                    var ClipData = Android.Content.ClipData.NewPlainText("Copy", text);
                    clipboard.PrimaryClip = ClipData;
                    ShowSnackBar("Text copied");
                }
                else
                {
                    ShowSnackBar("There is no text to Copy.");
                }



            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }



        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Only the picker started by BtnShare_Click uses 555. Data is null when the picker
                // closes without a choice, so nothing happens then; resultCode is not checked.
                if (requestCode == 555 && data != null)
                {
                    string cn = string.Empty;
                    // Reading the component is guarded on its own. If it fails, cn stays empty and
                    // the choice is handled as a non-Facebook app below.
                    try
                    {
                        if (data.Component != null)
                        {
                            cn = data.Component.FlattenToShortString();
                        }
                    }
                    catch { }

                    // FlattenToShortString gives the package and class of the chosen activity. A
                    // match on "facebook" in either one, in any letter case, takes the Facebook
                    // path.
                    if (!string.IsNullOrWhiteSpace(cn) && cn.ToLower().Contains("facebook"))
                    {
                        if (CheckInternet())
                        {
                            // With an empty textToShare, nothing is shared and no message is
                            // shown.
                            if (!string.IsNullOrWhiteSpace(textToShare))
                            {
                                // A link share: the fixed store URL is the content and the saved
                                // text is its quote.
                                ShareLinkContent.Builder shareBuilder = new ShareLinkContent.Builder();
                                shareBuilder.SetContentUrl(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.ObtaVia.SpeechToText"));
                                shareBuilder.SetQuote(textToShare);
                                ShareContent shareContent = shareBuilder.Build();

                                ShareDialog shareDialog = new ShareDialog(this);


                                shareDialog.RegisterCallback(callbackManager, shareCallback);
                                shareDialog.Show(shareContent, ShareDialog.Mode.Automatic);
                            }

                        }
                        else
                        {
                            // When offline, the Facebook share is dropped and only this alert
                            // appears, so the user has to start the share again after
                            // reconnecting.
                            var alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                            alert.SetTitle("No Internet");
                            alert.SetMessage("Internet is required to share on Facebook. Turn on internet and try again.");
                            alert.SetPositiveButton("Ok", (senderAlert, args) =>
                            {
                                alert.Dispose();
                            });


                            Dialog dialog = alert.Create();
                            dialog.Show();
                        }

                    }
                    else
                    {
                        // Any target that is not Facebook gets the picked intent launched
                        // directly, with the text it was built with.
                        this.StartActivity(data);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        private void NormalShare(string text)
        {
            try
            {
                // Fallback share: sends the text through the system chooser. No result comes back
                // to this activity, so the Facebook branch in OnActivityResult never runs for it.
                var sharingIntent = new Intent();
                sharingIntent.SetAction(Intent.ActionSend);
                sharingIntent.SetType("text/plain");
                sharingIntent.PutExtra(Intent.ExtraText, text);
                sharingIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
                sharingIntent.SetFlags(ActivityFlags.ClearTop);
                sharingIntent.SetFlags(ActivityFlags.NewTask);
                StartActivity(Intent.CreateChooser(sharingIntent, "Share using..."));
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }
        /// <summary>
        /// Whitespace or empty text only shows a snackbar. Otherwise the share path depends on
        /// which installed apps accept plain text.
        /// </summary>
        public void BtnShare_Click(string text)
        {
            try
            {
                // Set when any app that accepts text/plain has "facebook" in its package name,
                // compared in lower case.
                bool isFacebot = false;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    textToShare = text;
                    var sendIntent = new Intent(Intent.ActionSend);
                    sendIntent.SetType("text/plain");
                    sendIntent.PutExtra(Intent.ExtraText, text);
                    // Lists every activity that can take this plain-text send intent; flags 0
                    // applies no extra filtering.
                    var resInfo = PackageManager.QueryIntentActivities(sendIntent, 0);
                    if (resInfo != null && resInfo.Count > 0)
                    {
                        // One intent per package found, each pinned to that package with
                        // SetPackage.
                        var intents = new List<Intent>();
                        for (int i = 0; i < resInfo.Count; i++)
                        {
                            var info = resInfo[i];
                            if (info != null)
                            {

                                var packageName = info.ActivityInfo.PackageName;
                                if (!string.IsNullOrWhiteSpace(packageName) && packageName.ToLower().Contains("facebook"))
                                {
                                    isFacebot = true;
                                }
                                var intent = new Intent(Intent.ActionSend);
                                intent.SetType("text/plain");
                                // The per-package intents carry the text too, since the picker
                                // hands back the chosen one as it is.
                                intent.PutExtra(Intent.ExtraText, text);
                                intent.SetPackage(packageName);
                                intents.Add(intent);
                            }
                        }

                        // ActionPickActivity returns the chosen intent instead of launching it.
                        // EXTRA_INTENT is the query it resolves, and EXTRA_INITIAL_INTENTS adds
                        // the per-package intents as extra choices.
                        var chooserIntent = new Intent();
                        chooserIntent.SetAction(Intent.ActionPickActivity);
                        chooserIntent.PutExtra(Intent.ExtraText, text);
                        chooserIntent.PutExtra(Intent.ExtraIntent, sendIntent);
                        chooserIntent.PutExtra(Intent.ExtraInitialIntents, intents.ToArray());


                        // The picker is used only when a Facebook app exists, so that choice can
                        // be intercepted in OnActivityResult. Example: three matching apps with no
                        // "facebook" in any package name lead to NormalShare, and the built list
                        // goes unused.
                        if (isFacebot)
                        {
                            this.StartActivityForResult(chooserIntent, 555);
                        }
                        else
                        {
                            NormalShare(text);
                        }
                    }
                    else
                    {
                        // No activities were found, or the query returned null: this also falls
                        // back to the system chooser.
                        NormalShare(text);
                    }
                }
                else
                {
                    ShowSnackBar("There is no text to Share.");
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }

        }





        public void ShowSnackBar(string msg)
        {
            try
            {
                // Anchored to mainLayout. The OK action has an empty handler, so tapping it only
                // dismisses the bar.
                Android.Support.Design.Widget.Snackbar.Make(mainLayout, msg, Android.Support.Design.Widget.Snackbar.LengthLong).SetAction("OK", (v) =>
                {
                }).Show();
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }

        }



        //AdMob
        protected void RequestNewInterstitial()
        {
            try
            {
                // Loads a default request into the single interstitial instance. The result
                // arrives later, so IsLoaded can still be false right after this call.
                AdRequest adRequest;
                AdRequest.Builder builder = new AdRequest.Builder();
                adRequest = builder.Build();
                mInterstitialAd.LoadAd(adRequest);
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }

        public void ShowInterstitialAd()
        {
            try
            {

                // The counter is static in Constants, so it survives this screen being finished.
                // Example: a call that raises it from 9 to 10 with an ad loaded resets it to 0 and
                // shows the ad. Without a loaded ad it stays at 10, the next call makes 11, and
                // the ad shows on the first call after one has loaded.
                Constants.clickCount = Constants.clickCount + 1;
                if (mInterstitialAd != null && Constants.clickCount >= 10)
                {
                    if (mInterstitialAd.IsLoaded)
                    {
                        Constants.clickCount = 0;
                        mInterstitialAd.Show();
                    }
                    else
                    {
                        // No ad is shown, so the code continues straight to any pending redirect.
                        BeginSecondActivity();
                    }
                }
                else
                {
                    BeginSecondActivity();
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }


        protected void BeginSecondActivity()
        {
            try
            {
                // The flag is cleared before navigating, so each setting causes only one redirect.
                if (isRedirectReqAd)
                {
                    isRedirectReqAd = false;
                    this.Finish();
                    Intent i = new Intent(this, typeof(EditTextActivity));
                    this.StartActivity(i);
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }
        /// <summary>
        /// Keeps the activity it calls back into. After an ad closes, it requests the next ad and
        /// then runs BeginSecondActivity, so a redirect that waited on the ad continues.
        /// </summary>
        class AdListener : Android.Gms.Ads.AdListener
        {
            MyConversionsActivity that;
            public AdListener(MyConversionsActivity t)
            {
                that = t;
            }
            public override void OnAdClosed()
            {
                that.RequestNewInterstitial();
                that.BeginSecondActivity();
            }
        }

        /// <summary>
        /// Shows the loaded interstitial on a click and otherwise goes to BeginSecondActivity.
        /// Unlike ShowInterstitialAd, it does not use the click counter.
        /// </summary>
        class OnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            MyConversionsActivity that;
            public OnClickListener(MyConversionsActivity t)
            {
                that = t;
            }

            public void OnClick(View v)
            {
                if (that.mInterstitialAd.IsLoaded)
                {
                    that.mInterstitialAd.Show();
                }
                else
                {
                    that.BeginSecondActivity();
                }
            }
        }


        //OnBackPressed
        public override void OnBackPressed()
        {
            try
            {
                // After the base handler runs, the screen is finished and MainActivity is started,
                // so Back always lands on a newly started MainActivity.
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

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // An ad is requested on each resume when none is loaded, including the first
                // resume after OnCreate.
                if (mInterstitialAd != null && !mInterstitialAd.IsLoaded)
                {
                    RequestNewInterstitial();
                }

                // Each resume counts as a click toward the interstitial threshold.
                ShowInterstitialAd();

                // Publishes the connectivity result in the static Constants.IsInternetOn.
                if (CheckInternet() == false)
                {
                    Constants.IsInternetOn = false;
                }
                else
                {
                    Constants.IsInternetOn = true;

                }


            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }



        public void BindListOldConversions()
        {
            try
            {
                // A null result leaves the list and the message untouched. An empty result still
                // sets an adapter, so any earlier rows are cleared.
                List<MyConversions> objLst = DbOperations.GetOldConversions();
                if (objLst != null)
                {
                    if (objLst.Count > 0)
                    {
                        tvNoConversions.Visibility = ViewStates.Gone;
                        // Highest Id first. The adapter receives this activity both as the context
                        // and as a separate argument.
                        List<MyConversions> objLstSorted = objLst.OrderByDescending(o => o.Id).ToList();
                        listView.Adapter = new MyConversionsAdapter(this, objLstSorted, this);
                    }
                    else
                    {
                        tvNoConversions.Visibility = ViewStates.Visible;
                        listView.Adapter = new MyConversionsAdapter(this, objLst, this);
                        tvNoConversions.Text = "There is no old conversions. Please convert speech into text and then click save.";
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorBody = Convert.ToString(ex) + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorBody);
            }
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // The action-bar Up arrow acts like Back.
            if (id == Android.Resource.Id.Home)
            {
                OnBackBtnClick();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }







        /// <summary>
        /// True whenever the connectivity service reports non-null ActiveNetworkInfo. Any exception
        /// counts as offline, so callers never see a throw from here.
        /// </summary>
        protected bool CheckInternet()
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
                if (connectivityManager != null)
                {
                    NetworkInfo netInfo = connectivityManager.ActiveNetworkInfo;
                    if (netInfo != null)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }




        /// <summary>
        /// Reports only while online and swallows its own failures, so calling it from a catch
        /// block cannot throw again.
        /// </summary>
        private void SendError(string errorBody)
        {
            try
            {
                if (CheckInternet())
                {
                    ReportError.SendError("Error SpeechToText", errorBody);
                }
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Registered with each ShareDialog together with callbackManager; it keeps a reference to
        /// the owning activity.
        /// </summary>
        class MySharedDialogCallback<SharerResult> : Java.Lang.Object, IFacebookCallback where SharerResult : Java.Lang.Object
        {
            MyConversionsActivity owner;
            public MySharedDialogCallback(MyConversionsActivity owner)
            {
                this.owner = owner;
            }

            void IFacebookCallback.OnCancel()
            {

            }

            void IFacebookCallback.OnError(FacebookException error)
            {

            }

            void IFacebookCallback.OnSuccess(Java.Lang.Object result)
            {

            }

            public void OnSuccess(object obj)
            {

            }
            private void ShowResult(String title, String alertMessage)
            {

            }
        }
    }
}
