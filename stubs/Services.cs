// Stand-in for the outside services the app talks to: Google's ads (Android.Gms.Ads),
// Facebook's SDK (Xamarin.Facebook) and the error-report web service. Nothing is sent
// anywhere: the phone records each in its outbox.
using System;
using Android.Content;
using Android.Views;
using StandIn;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        /// <summary>
        /// Empty: the real call starts the Mobile Ads SDK with the given code.
        /// </summary>
        public static void Initialize(Context context, string applicationCode)
        {
        }
    }

    public class AdRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdListener : Java.Lang.Object
    {
        public virtual void OnAdClosed()
        {
        }
    }

    public class AdView : View
    {
        public bool Loaded { get; private set; }

        /// <summary>
        /// Marks the banner loaded at once; the real view fetches an ad over the network and can
        /// fail, reporting through its listener.
        /// </summary>
        public void LoadAd(AdRequest request) => Loaded = true;

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Destroy()
        {
        }
    }

    /// <summary>Loads at once; showing it records the ad and closes it, which calls OnAdClosed.</summary>
    public class InterstitialAd : Java.Lang.Object
    {
        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            Phone.Record("interstitial ad shown (" + AdUnitId + ")");
            Phone.Post(() => AdListener?.OnAdClosed());
        }
    }
}

namespace Xamarin.Facebook
{
    public class FacebookException : Exception
    {
    }

    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager
    {
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create()
        {
            return new CallbackManager();
        }

        class CallbackManager : Java.Lang.Object, ICallbackManager
        {
        }
    }
}

namespace Xamarin.Facebook.Share
{
    public class SharerResult : Java.Lang.Object
    {
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public class ShareContent : Java.Lang.Object
    {
        internal Android.Net.Uri ContentUrl;
        internal string Quote;
    }

    public class ShareLinkContent : ShareContent
    {
        public class Builder : Java.Lang.Object
        {
            readonly ShareLinkContent content = new ShareLinkContent();

            public Builder SetContentUrl(Android.Net.Uri contentUrl) { content.ContentUrl = contentUrl; return this; }
            public Builder SetQuote(string quote) { content.Quote = quote; return this; }

            public ShareLinkContent Build()
            {
                return content;
            }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    /// <summary>Facebook's share screen: the phone records the quote and link that were shared.</summary>
    public class ShareDialog : Java.Lang.Object
    {
        public enum Mode
        {
            Automatic
        }

        public ShareDialog(Android.App.Activity activity)
        {
        }

        /// <summary>
        /// Ignores the callback, so success, cancel or error is never reported; Facebook's dialog
        /// reports the outcome to it through the callback manager.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
        }

        public void Show(ShareContent content, Mode mode)
        {
            Phone.Record("Facebook share: quote \"" + content.Quote + "\", link " + content.ContentUrl);
        }
    }
}

namespace net.azurewebsites.wcftxttospeech
{
    /// <summary>The error-report web service: each report goes to the outbox and to standard error.</summary>
    public class BasicHttpsBinding_IService3_Reminder : IDisposable
    {
        public void DoWork(string subject, string body)
        {
            string flat = body.Replace("<br />", " ").Replace("\n", " ");
            Phone.Record("error report \"" + subject + "\": " + (flat.Length > 200 ? flat.Substring(0, 200) + "..." : flat));
            Console.Error.WriteLine("error report \"" + subject + "\": " + body);
        }

        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }
}
