/*
 * Lets the user edit a piece of text and act on it through a popup menu: clear, copy to the
 * clipboard, save to the local store, send it back for re-recording, or share it. Text comes in
 * through the static Common.Utility.myConversionEdit, which OnCreate consumes and clears. An
 * interstitial ad is loaded on resume and shown by ShowInterstitialAd once the shared
 * Constants.clickCount reaches 10, and isRedirectReqAd decides whether closing or skipping the ad
 * returns to MainActivity. Sharing uses a custom chooser started for result 555 when a package
 * whose name contains "facebook" accepts text; OnActivityResult then opens a Facebook share dialog
 * or launches the picked target. Errors are reported through SendError only when CheckInternet
 * finds a network.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Support.V7.App;
using Android.Content;
using Android.Support.Design.Widget;
using RenviTo.Common;
using Android.Graphics.Drawables;
using Android.Graphics;
using static Android.Widget.PopupMenu;
using Android.Net;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Xamarin.Facebook;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Widget;
using Android.Gms.Ads;
using Xamarin.Facebook.Share.Model;

namespace RenviTo
{
    /// <summary>
    /// Registered as an activity titled "Edit Text".
    /// </summary>
    [Activity(Label = "Edit Text")]
    public class EditTextActivity : AppCompatActivity
    {
        /// <summary>
        /// The text being edited; every menu action reads or writes it.
        /// </summary>
        EditText editText;
        /// <summary>
        /// Anchor view for every snackbar shown by ShowSnackBar.
        /// </summary>
        RelativeLayout mainLayout;
        /// <summary>
        /// Created in OnCreate, loaded in OnResume and after each close, and shown by
        /// ShowInterstitialAd; the nested listener classes reach it through their owner reference.
        /// </summary>
        protected InterstitialAd mInterstitialAd;
        /// <summary>
        /// Set only by BtnRecord_Click. BeginSecondActivity acts only when it is true and clears it
        /// first, so an ad shown for any other action never triggers navigation.
        /// </summary>
        private bool isRedirectReqAd = false;
        /// <summary>
        /// Registered on each ShareDialog that OnActivityResult creates.
        /// </summary>
        private IFacebookCallback shareCallback;
        /// <summary>
        /// Created once in OnCreate and passed with shareCallback when a ShareDialog registers its
        /// callback.
        /// </summary>
        private ICallbackManager callbackManager;

        /// <summary>
        /// Order matters: the layout must be set before editText and mainLayout are looked up, and
        /// the ad object needs the publisher id initialised first. As in the other handlers, a
        /// failure at any step skips the rest and is only reported.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.layoutedittext);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                shareCallback = new MySharedDialogCallback<SharerResult>(this);
                callbackManager = CallbackManagerFactory.Create();
                editText = FindViewById<EditText>(Resource.Id.editText);
                // Takes over pending text only when it is non-blank, then clears the static holder
                // so a later visit to this screen starts fresh; a blank pending item is left in
                // place.
                if (Common.Utility.myConversionEdit != null && !(string.IsNullOrWhiteSpace(Common.Utility.myConversionEdit.Text)))
                {
                    editText.Text = Common.Utility.myConversionEdit.Text;
                    Common.Utility.myConversionEdit = null;
                }
                mainLayout = FindViewById<RelativeLayout>(Resource.Id.mainLayout);
                Button btnPopupMenu = FindViewById<Button>(Resource.Id.btnPopupMenu);
                btnPopupMenu.Click += (e, i) =>
                {
                    // Passes the button as the popup's anchor so the menu opens next to it.
                    BtnPopupMenu_Click(btnPopupMenu);
                };
                // Initialises the mobile ads SDK with the publisher id, then creates the
                // interstitial with its unit id and the nested AdListener, which reacts when the
                // ad is closed.
                string myPublisherID = this.Resources.GetString(Resource.String.myPublisherID);
                MobileAds.Initialize(this, myPublisherID);
                mInterstitialAd = new InterstitialAd(this);
                mInterstitialAd.AdUnitId = GetString(Resource.String.myAdUnitID);
                mInterstitialAd.AdListener = new AdListener(this);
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
        /// Starts an asynchronous load with a default request; IsLoaded stays false until the load
        /// completes, so a show attempt right after this call falls through to BeginSecondActivity.
        /// </summary>
        protected void RequestNewInterstitial()
        {
            try
            {
                AdRequest adRequest = new AdRequest.Builder().Build();
                mInterstitialAd.LoadAd(adRequest);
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
        /// Counts one action on the shared static counter and shows the ad only from the tenth
        /// count on. Example: clickCount is 9, the increment makes it 10; if the ad is loaded the
        /// counter goes back to 0 and the ad is shown, and navigation waits for
        /// AdListener.OnAdClosed. If the ad is not loaded the counter stays at 10 or more, so each
        /// later call tries again, and BeginSecondActivity runs at once.
        /// </summary>
        protected void ShowInterstitialAd()
        {
            try
            {
                Constants.clickCount++;
                if (mInterstitialAd != null && Constants.clickCount >= 10)
                {
                    if (mInterstitialAd.IsLoaded)
                    {
                        Constants.clickCount = 0;
                        mInterstitialAd.Show();
                    }
                    else
                    {
                        BeginSecondActivity();
                    }
                }
                else
                {
                    BeginSecondActivity();
                }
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
        /// Navigation after the ad flow, run only when isRedirectReqAd was set by BtnRecord_Click;
        /// it finishes this screen and starts MainActivity.
        /// </summary>
        protected void BeginSecondActivity()
        {
            try
            {
                if (isRedirectReqAd)
                {
                    isRedirectReqAd = false;
                    this.Finish();
                    Intent intent = new Intent(this, typeof(MainActivity));
                    StartActivity(intent);
                }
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
        /// Shows a long snackbar on mainLayout; the "OK" action has an empty handler, so tapping it
        /// only dismisses the bar.
        /// </summary>
        public void ShowSnackBar(string msg)
        {
            try
            {
                Snackbar.Make(mainLayout, msg, Snackbar.LengthLong)
                    .SetAction("OK", (v) => { })
                    .Show();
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
        /// The base call finishes the activity; OnBackBtnClick then finishes it again and starts
        /// MainActivity.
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
        /// Shared by the back key and the up arrow, and unlike BeginSecondActivity it does not
        /// depend on isRedirectReqAd.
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
        /// Runs on every return to this screen, including after the share chooser or dialog closes.
        /// It requests an ad if none is loaded, counts the resume itself as one action in
        /// ShowInterstitialAd, and refreshes the global Constants.IsInternetOn flag from
        /// CheckInternet.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                if (mInterstitialAd != null && !mInterstitialAd.IsLoaded)
                {
                    RequestNewInterstitial();
                }
                ShowInterstitialAd();
                if (!CheckInternet())
                {
                    Common.Constants.IsInternetOn = false;
                }
                else
                {
                    Common.Constants.IsInternetOn = true;
                }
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
        /// Counts an action before checking the text, so copying empty text still moves the ad
        /// counter. Non-blank text goes to the primary clip as plain text labelled "Copy".
        /// </summary>
        private void CopyText()
        {
            try
            {
                ShowInterstitialAd();
                if (!string.IsNullOrWhiteSpace(editText.Text))
                {
                    ClipboardManager clipboard = (ClipboardManager)GetSystemService(ClipboardService);
                    ClipData clip = ClipData.NewPlainText("Copy", editText.Text);
                    clipboard.PrimaryClip = clip;
                    ShowSnackBar("Text copied");
                }
                else
                {
                    ShowSnackBar("There is no text to Copy.");
                }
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
        /// Sets isRedirectReqAd before ShowInterstitialAd so both outcomes, the ad closing or no ad
        /// being shown, end in BeginSecondActivity returning to MainActivity. The current text,
        /// which may be empty, is handed over through the static Utility.RecordAgain.
        /// </summary>
        private void BtnRecord_Click()
        {
            try
            {
                isRedirectReqAd = true;
                ShowInterstitialAd();
                MyConversions myConversions = new MyConversions();
                myConversions.Text = editText.Text;
                Utility.RecordAgain = myConversions;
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
        /// Opening the menu also increments clickCount, so picking Copy, Save or Record adds two
        /// counts in total while Clear and Share add one. A new PopupMenu with fresh handlers is
        /// built on every click, so handlers do not pile up on one menu.
        /// </summary>
        private void BtnPopupMenu_Click(Button btnPopupMenu)
        {
            try
            {
                Constants.clickCount++;
                PopupMenu menu = new PopupMenu(this, btnPopupMenu);
                menu.Inflate(Resource.Layout.popup_menu);
                menu.MenuItemClick += (s1, arg1) =>
                {
                    switch (arg1.Item.ItemId)
                    {
                        case Resource.Id.mnuClear:
                            // Clearing shows no ad and asks for no confirmation.
                            editText.Text = string.Empty;
                            break;
                        case Resource.Id.mnuShare:
                            BtnShare_Click();
                            break;
                        case Resource.Id.mnuCopy:
                            CopyText();
                            break;
                        case Resource.Id.mnuSave:
                            BtnSave_Click();
                            break;
                        case Resource.Id.mnuRecord:
                            BtnRecord_Click();
                            break;
                    }
                };
                // The dismiss handler is empty; nothing happens when the menu closes without a
                // choice.
                menu.DismissEvent += (s2, arg2) =>
                {
                };
                menu.Show();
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
        /// Writes a new MyConversions row holding only the text through Common.DbOperations; saving
        /// the same text twice makes two rows. Blank text is not saved.
        /// </summary>
        private void BtnSave_Click()
        {
            try
            {
                ShowInterstitialAd();
                if (!string.IsNullOrWhiteSpace(editText.Text))
                {
                    MyConversions myConversions = new MyConversions();
                    myConversions.Text = editText.Text;
                    Common.DbOperations.InsertMyConversions(myConversions);
                    ShowSnackBar("Saved in MyConversions");
                }
                else
                {
                    ShowSnackBar("There is no text to Save.");
                }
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
        /// Handles only request 555 from BtnShare_Click. With ACTION_PICK_ACTIVITY the chooser
        /// returns the intent for the chosen app instead of launching it, so data carries that
        /// app's component. A cancelled chooser gives null data, and nothing happens.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == 555 && data != null)
                {
                    var selectedComponent = string.Empty;
                    try
                    {
                        if (data.Component != null)
                        {
                            // FlattenToShortString gives "package/class" text; the enclosing catch
                            // leaves selectedComponent empty if this fails, which sends the flow
                            // to the plain StartActivity branch.
                            selectedComponent = data.Component.FlattenToShortString();
                        }
                    }
                    catch
                    {
                        //No Exception needed
                    }
                    // Matches "facebook" anywhere in the flattened component, ignoring case, so
                    // any package or class name containing it takes the share-dialog path.
                    if (!string.IsNullOrWhiteSpace(selectedComponent) && selectedComponent.ToLower().Contains("facebook"))
                    {
                        if (CheckInternet())
                        {
                            // Builds link content with a fixed store address as the link and the
                            // edited text as the quote, then shows it in automatic mode, leaving
                            // the dialog to pick how the share is presented.
                            ShareLinkContent.Builder contentBuilder = new ShareLinkContent.Builder();
                            contentBuilder.SetContentUrl(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.ObtaVia.SpeechToText"));
                            contentBuilder.SetQuote(editText.Text);
                            ShareContent content = contentBuilder.Build();

                            ShareDialog shareDialog = new ShareDialog(this);
                            shareDialog.RegisterCallback(callbackManager, shareCallback);
                            shareDialog.Show(content, ShareDialog.Mode.Automatic);
                        }
                        else
                        {
                            // Without a network, only an alert is shown and nothing is shared; the
                            // OK button disposes the builder.
                            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                            alert.SetTitle("No Internet");
                            alert.SetMessage("Internet is required to share on Facebook. Turn on internet and try again.");
                            alert.SetPositiveButton("Ok", (senderAlert, args) =>
                            {
                                alert.Dispose();
                            });
                            var dialog = alert.Create();
                            dialog.Show();
                        }
                    }
                    else
                    {
                        // Launches the app the user picked, using the intent the chooser returned.
                        StartActivity(data);
                    }
                }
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
        /// Fallback share through a standard text chooser titled "Share using..."; unlike
        /// BtnShare_Click it does not check for empty text, so its callers must check first.
        /// </summary>
        private void NormalShare()
        {
            try
            {
                Intent shareIntent = new Intent();
                shareIntent.SetAction(Intent.ActionSend);
                shareIntent.SetType("text/plain");
                shareIntent.PutExtra(Intent.ExtraText, editText.Text);
                shareIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
                shareIntent.SetFlags(ActivityFlags.ClearTop);
                shareIntent.SetFlags(ActivityFlags.NewTask);
                StartActivity(Intent.CreateChooser(shareIntent, "Share using..."));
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
        /// Asks the package manager for every activity that accepts a plain-text send. Example:
        /// three handlers, one in a package whose name contains "facebook", give three targeted
        /// intents and isFBPresent true, so the pick-activity chooser is started for result 555.
        /// With no such package, or no handlers at all, NormalShare is used instead.
        /// </summary>
        private void BtnShare_Click()
        {
            try
            {
                bool isFBPresent = false;
                if (!string.IsNullOrWhiteSpace(editText.Text))
                {
                    Intent intent = new Intent(Intent.ActionSend);
                    intent.SetType("text/plain");
                    intent.PutExtra(Intent.ExtraText, editText.Text);

                    IList<ResolveInfo> listres = this.PackageManager.QueryIntentActivities(intent, 0);
                    if (listres != null && listres.Count > 0)
                    {
                        List<Intent> targetShareIntents = new List<Intent>();
                        for (int i = 0; i < listres.Count; i++)
                        {
                            ResolveInfo info = listres[i];
                            if (info != null)
                            {
                                // Assumes each resolved entry has ActivityInfo; the targeted
                                // intent is pinned to its package so the chooser lists one entry
                                // per handler.
                                string packageName = info.ActivityInfo.PackageName;
                                if (!string.IsNullOrWhiteSpace(packageName) && packageName.ToLower().Contains("facebook"))
                                {
                                    isFBPresent = true;
                                }
                                Intent targetIntent = new Intent(Intent.ActionSend);
                                targetIntent.SetType("text/plain");
                                targetIntent.PutExtra(Intent.ExtraText, editText.Text);
                                targetIntent.SetPackage(packageName);
                                targetShareIntents.Add(targetIntent);
                            }
                        }
                        // ACTION_PICK_ACTIVITY returns the chosen intent to OnActivityResult
                        // rather than starting it, which lets Facebook targets be diverted to the
                        // share dialog.
                        Intent chooserIntent = new Intent();
                        chooserIntent.SetAction(Intent.ActionPickActivity);
                        chooserIntent.PutExtra(Intent.ExtraText, editText.Text);
                        chooserIntent.PutExtra(Intent.ExtraIntent, intent);
                        chooserIntent.PutExtra(Intent.ExtraInitialIntents, targetShareIntents.ToArray());
                        if (isFBPresent)
                        {
                            StartActivityForResult(chooserIntent, 555);
                        }
                        else
                        {
                            NormalShare();
                        }
                    }
                    else
                    {
                        NormalShare();
                    }
                }
                else
                {
                    ShowSnackBar("There is no text to Share.");
                }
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
        /// Returns true for the up arrow after running the same exit path as the back key; other
        /// items go to the base class.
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
        /// Returns true only when a ConnectivityManager is available and reports an active network;
        /// this shows that a network is present, not that it can reach the internet. Any exception
        /// is treated as offline.
        /// </summary>
        protected bool CheckInternet()
        {
            try
            {
                var connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
                if (connectivityManager != null)
                {
                    var activeConnection = connectivityManager.ActiveNetworkInfo;
                    if ((activeConnection != null))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reports only when CheckInternet is true, and swallows every failure because it is called
        /// from catch blocks.
        /// </summary>
        private void SendError(string errorBody)
        {
            try
            {
                if (CheckInternet())
                {
                    Common.ReportError.SendError("Error SpeechToText", errorBody);
                }
            }
            catch
            {
                //No Exception needed
            }
        }

        /// <summary>
        /// Holds the owning activity so it can reach its protected members. When an ad closes it
        /// starts loading the next one and then runs BeginSecondActivity, which navigates only if
        /// Record started the flow.
        /// </summary>
        class AdListener : Android.Gms.Ads.AdListener
        {
            EditTextActivity that;
            public AdListener(EditTextActivity t)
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
        /// Click handler that shows the owner's interstitial when loaded and otherwise goes
        /// straight to BeginSecondActivity.
        /// </summary>
        class OnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            EditTextActivity that;
            public OnClickListener(EditTextActivity t)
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

        /// <summary>
        /// The type parameter named SharerResult is a generic placeholder limited to Java objects,
        /// not the Facebook result type. All callback bodies are empty, so success, cancel and
        /// error of a share are ignored.
        /// </summary>
        class MySharedDialogCallback<SharerResult> : Java.Lang.Object, IFacebookCallback where SharerResult : Java.Lang.Object
        {
            EditTextActivity owner;
            public MySharedDialogCallback(EditTextActivity owner)
            {
                this.owner = owner;
            }

            public void OnCancel()
            {
            }

            public void OnError(FacebookException error)
            {
            }

            public void OnSuccess(object obj)
            {
            }

            public void OnSuccess(Java.Lang.Object result)
            {
            }

            void ShowResult(string title, string alertMessage)
            {

            }
        }
    }
}
