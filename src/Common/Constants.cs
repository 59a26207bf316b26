using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace RenviTo.Common
{
    /// <summary>
    /// Values shared by every screen for as long as the app's process lives.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Actions counted towards the next interstitial ad; see ShowInterstitialAd.
        /// </summary>
        public static int clickCount;
        /// <summary>
        /// Refreshed on each resume; error reports are sent only while it is true.
        /// </summary>
        public static bool IsInternetOn;
        /// <summary>
        /// The offline popup shows once per run; MainActivity clears this after showing it.
        /// </summary>
        public static bool ShowOfflineModePopup = true;
        /// <summary>
        /// Filled by LanguageDetailsReceiver with the languages the Google app supports; the
        /// names are in the same order as the infos, so a list position picks both.
        /// </summary>
        public static List<LanguageInfo> LanguageInfos;
        public static List<string> LanguageNames;

        /// <summary>
        /// Read from the PackageManager each time, so installing or enabling the Google app is
        /// seen on the next check.
        /// </summary>
        public static bool IsGoogleAppWorking
        {
            get
            {
                try
                {
                    return Application.Context.PackageManager.GetApplicationInfo("com.google.android.googlequicksearchbox", 0).Enabled;
                }
                catch (Exception)
                {
                    // Not installed.
                    return false;
                }
            }
        }

        /// <summary>
        /// Device details for error reports, separated with HTML line breaks like the report body.
        /// </summary>
        public static string DeviceInfo
        {
            get
            {
                return "Manufacturer- " + Build.Manufacturer + "<br />Model- " + Build.Model + "<br />Android Version- " + Build.VERSION.Release;
            }
        }

        /// <summary>
        /// The manifest's versionName, or an empty string when it can't be read.
        /// </summary>
        public static string AppVersion
        {
            get
            {
                try
                {
                    var context = Application.Context;
                    return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }
    }
}
