// Stand-in for Android.App and Android.Content (activities, context, intents, dialogs,
// preferences, clipboard, package manager) on the stand-in phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        public static Context Context => Phone.AppContext;
    }

    public class Activity : Context
    {
        internal bool Resumed, Finishing;
        internal View Content;

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void SetContentView(int layoutResID)
        {
            Content = StandIn.AppResources.Inflate(this, layoutResID);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content?.FindViewById<T>(id);
        }

        public void Finish()
        {
            Finishing = true;
        }

        public void FinishAffinity()
        {
            Phone.FinishAll();
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.StartActivity(this, intent, requestCode);
        }

        /// <summary>
        /// Here the action always runs at once on the calling thread. Android runs it at once only
        /// when called on the UI thread and otherwise posts it to the UI thread's queue.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            action();
        }

        internal void PerformCreate() => OnCreate(null);

        internal void PerformResume()
        {
            Resumed = true;
            OnResume();
        }

        internal void PerformPause()
        {
            Resumed = false;
            OnPause();
        }

        internal void PerformDestroy() => OnDestroy();

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Dialog : Java.Lang.Object
    {
        internal Context Owner;
        public string Title;
        public string Message;
        public View View;
        public bool Cancelable = true;
        public readonly List<(string label, EventHandler<DialogClickEventArgs> handler)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        public bool IsShowing { get; private set; }
        public Window Window { get; } = new Window();
        public event EventHandler DismissEvent;

        public void Show()
        {
            IsShowing = true;
            if (!Phone.Dialogs.Contains(this))
            {
                Phone.Dialogs.Add(this);
            }
        }

        public void Dismiss()
        {
            IsShowing = false;
            Phone.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            // Here Hide dismisses the dialog and raises DismissEvent. Android's Hide only hides
            // the window and does not dismiss it.
            Dismiss();
        }

        internal void Press(string label)
        {
            var button = Buttons.FirstOrDefault(b => b.label == label);
            if (button.handler != null)
            {
                // Here the dialog is dismissed before the button's handler runs. Android's
                // AlertDialog calls the handler first and dismisses afterwards.
                Dismiss();
                button.handler(this, new DialogClickEventArgs());
            }
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string ConnectivityService = "connectivity";
        public const string ClipboardService = "clipboard";

        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => AppResources.PackageName;

        public Java.Lang.Object GetSystemService(string name)
        {
            return Phone.GetSystemService(name);
        }

        public string GetString(int resId)
        {
            return AppResources.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            Phone.StartActivity(this, intent, -1);
        }

        public void SendOrderedBroadcast(Intent intent, string receiverPermission, BroadcastReceiver resultReceiver, object scheduler, Android.App.Result initialCode, string initialData, Bundle initialExtras)
        {
            // The permission, scheduler and initial code, data and extras are ignored here.
            // Android applies all of them, including the initial result extras the receiver would
            // read.
            Phone.SendOrderedBroadcast(this, intent, resultReceiver);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal Bundle ResultExtras;

        public abstract void OnReceive(Context context, Intent intent);

        public Bundle GetResultExtras(bool makeMap)
        {
            return ResultExtras ?? (makeMap ? new Bundle() : null);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }
        public string ClassName { get; }

        public string FlattenToShortString()
        {
            return PackageName + "/" + (ClassName.StartsWith(PackageName + ".") ? ClassName.Substring(PackageName.Length) : ClassName);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPickActivity = "android.intent.action.PICK_ACTIVITY";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal Type TargetType;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            TargetType = type;
            Component = new ComponentName(packageContext.PackageName, type.FullName);
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Package = other.Package;
            Component = other.Component;
            TargetType = other.TargetType;
            Flags = other.Flags;
            foreach (var e in other.Extras)
            {
                Extras[e.Key] = e.Value;
            }
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public ComponentName Component { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object[] value) { Extras[name] = value; return this; }

        public string GetStringExtra(string name)
        {
            return Extras.TryGetValue(name, out var v) ? v as string : null;
        }

        public object GetExtra(string name)
        {
            return Extras.TryGetValue(name, out var v) ? v : null;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }

    /// <summary>The phone's one preferences file; edits are written on Apply.</summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly Dictionary<string, object> pending = new Dictionary<string, object>();

        public string GetString(string key, string defValue) => Phone.Preferences.TryGetValue(key, out var v) ? (string)v : defValue;
        public bool GetBoolean(string key, bool defValue) => Phone.Preferences.TryGetValue(key, out var v) ? (bool)v : defValue;
        /// <summary>
        /// Each Edit call returns this same object, so edits from separate editors share one
        /// pending set. Android returns a new editor from each Edit call.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutString(string key, string value) { pending[key] = value; return this; }
        public ISharedPreferencesEditor PutBoolean(string key, bool value) { pending[key] = value; return this; }

        public void Apply()
        {
            foreach (var p in pending)
            {
                Phone.Preferences[p.Key] = p.Value;
            }
            pending.Clear();
        }
    }

    public class ClipData : Java.Lang.Object
    {
        public string Text { get; private set; }

        public static ClipData NewPlainText(string label, string text)
        {
            // The label is dropped here. Android's ClipData keeps it as the clip's description.
            return new ClipData { Text = text };
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip
        {
            get { return Phone.Clipboard == null ? null : ClipData.NewPlainText("", Phone.Clipboard); }
            set
            {
                Phone.Clipboard = value.Text;
                Phone.Record("clipboard: " + value.Text);
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public string GetString(int id)
        {
            return AppResources.GetString(id);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; internal set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public bool Enabled { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Only SEND intents resolve here, to the phone's package list, and the flags are ignored.
        /// Android resolves any intent against all installed activities.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags)
        {
            if (intent.Action != Intent.ActionSend)
            {
                return new List<ResolveInfo>();
            }
            return Phone.Packages().Select(p => new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = p } }).ToList();
        }

        /// <summary>The phone has a microphone.</summary>
        public bool HasSystemFeature(string name)
        {
            return name == "android.hardware.microphone";
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != AppResources.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo { VersionName = AppResources.VersionName };
        }

        /// <summary>The Google app is installed; the phone's setting says whether it is enabled.</summary>
        public ApplicationInfo GetApplicationInfo(string packageName, int flags)
        {
            if (packageName != Phone.GooglePackage)
            {
                throw new NameNotFoundException(packageName);
            }
            return new ApplicationInfo { Enabled = Phone.GoogleAppEnabled };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, IList<string>> lists = new Dictionary<string, IList<string>>();

        public IList<string> GetStringArrayList(string key)
        {
            return lists.TryGetValue(key, out var v) ? v : null;
        }

        public void PutStringArrayList(string key, IList<string> value)
        {
            lists[key] = value;
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        P = 28
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Stand-in phone";

        public static class VERSION
        {
            /// <summary>
            /// The SDK level, release, manufacturer and model are fixed here. Android reports the
            /// running device's values.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }
}
