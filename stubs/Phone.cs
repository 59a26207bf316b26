// Stand-in for the phone itself: it loads the app, keeps its screens, runs its main thread,
// takes the user's input and records what leaves the app (the outbox). Not Android code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Speech;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Phone
    {
        public const string GooglePackage = "com.google.android.googlequicksearchbox";
        public const string LanguagePackActivity = "com.google.android.voicesearch.greco3.languagepack.InstallActivity";
        public const string MessagingPackage = "com.android.messaging";
        public const string FacebookPackage = "com.facebook.katana";

        // The phone's settings.
        public static bool NetworkOn, GoogleAppEnabled, FacebookInstalled, LanguagePackInstaller;
        public static List<string> SupportedLanguages;
        public static int MusicVolume;
        public static string DataDir;

        // What the user sees and what left the app.
        public static readonly List<string> Outbox = new List<string>();
        public static readonly List<Activity> Stack = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static PopupMenu Popup;
        public static string Snackbar;
        public static string Clipboard;
        public static string[] PermissionQuestion;
        public static Intent Picker;
        public static SpeechRecognizer Listening;
        public static Intent ListeningIntent;

        internal static Assembly App;
        internal static Context AppContext = new Application();
        internal static readonly Dictionary<string, object> Preferences = new Dictionary<string, object>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly Queue<Action> mainThread = new Queue<Action>();
        static Activity permissionAsker, pickerAsker;
        static int permissionCode, pickerCode;

        static Phone()
        {
            Reset();
        }

        public static Activity Current => Stack.LastOrDefault();
        public static bool Closed => Stack.Count == 0;
        public static View Screen => Current?.Content;
        public static Dialog TopDialog => Dialogs.LastOrDefault(d => d.Owner == Current);

        /// <summary>A phone as it comes: nothing running, defaults set, empty storage for the app.</summary>
        public static void Reset()
        {
            foreach (var a in Stack.ToList())
            {
                a.Finishing = true;
            }
            Settle();
            NetworkOn = GoogleAppEnabled = FacebookInstalled = true;
            LanguagePackInstaller = false;
            SupportedLanguages = new List<string> { "fr-FR", "en-US", "de-DE", "en-GB", "hi-IN" };
            MusicVolume = 7;
            Outbox.Clear();
            Dialogs.Clear();
            Preferences.Clear();
            granted.Clear();
            mainThread.Clear();
            Popup = null;
            Snackbar = Clipboard = null;
            PermissionQuestion = null;
            Picker = null;
            Listening = null;
            ListeningIntent = null;
            // The app's personal folder lives in the phone's storage; .NET finds it as HOME/Documents.
            if (DataDir != null)
            {
                Directory.Delete(Path.GetDirectoryName(DataDir), true);
            }
            string home = Path.Combine(Path.GetTempPath(), "renvito-phone-" + Guid.NewGuid().ToString("N"));
            DataDir = Path.Combine(home, "Documents");
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("HOME", home);
        }

        /// <summary>Starts the app's launcher activity, as tapping its icon does.</summary>
        public static void Launch(Assembly app)
        {
            App = app;
            AppResources.Load(app);
            var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Do(() => Start(main));
        }

        /// <summary>Starts one of the app's screens by its class name, as the phone's activity launcher can.</summary>
        public static void Open(string className)
        {
            var type = App.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Activity).IsAssignableFrom(t));
            if (type == null)
            {
                Record("no such screen: " + className);
                return;
            }
            Do(() => Start(type));
        }

        /// <summary>Runs one piece of input, then everything it queued on the main thread.</summary>
        public static void Do(Action action)
        {
            try
            {
                action();
                while (mainThread.Count > 0)
                {
                    mainThread.Dequeue()();
                }
                Settle();
            }
            catch (Exception e)
            {
                // An exception the app did not catch ends it, as on a phone.
                Record("app crashed: " + e.GetType().Name + ": " + e.Message);
                // On Android an uncaught exception kills the process without running onPause or
                // onDestroy; here every screen is marked finishing and torn down through Settle,
                // so those callbacks still run.
                mainThread.Clear();
                foreach (var a in Stack.ToList())
                {
                    a.Finishing = true;
                }
                Settle();
            }
        }

        internal static void Post(Action action)
        {
            mainThread.Enqueue(action);
        }

        public static void Record(string line)
        {
            Outbox.Add(line);
        }

        static void Start(Type type)
        {
            var front = Current;
            if (front != null && front.Resumed)
            {
                front.PerformPause();
            }
            Popup = null;
            Snackbar = null;
            var activity = (Activity)Activator.CreateInstance(type);
            Stack.Add(activity);
            activity.PerformCreate();
            activity.PerformResume();
        }

        /// <summary>Destroys finished screens and brings the one left on top to the front.</summary>
        static void Settle()
        {
            foreach (var a in Stack.ToList().Where(a => a.Finishing))
            {
                if (a.Resumed)
                {
                    a.PerformPause();
                }
                Stack.Remove(a);
                Dialogs.RemoveAll(d => d.Owner == a);
                a.PerformDestroy();
            }
            if (Current != null && !Current.Resumed)
            {
                Current.PerformResume();
            }
            if (Closed)
            {
                Popup = null;
                Snackbar = null;
                PermissionQuestion = null;
                Picker = null;
            }
        }

        internal static void FinishAll()
        {
            foreach (var a in Stack)
            {
                a.Finishing = true;
            }
        }

        // Intents leaving the app, or starting one of its screens.
        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.TargetType != null)
            {
                Post(() => Start(intent.TargetType));
                return;
            }
            string text = intent.GetStringExtra(Intent.ExtraText);
            string package = intent.Package ?? intent.Component?.PackageName;
            if (intent.Action == Intent.ActionSend && package != null && Packages().Contains(package))
            {
                Record("sent to " + package + ": " + text);
                return;
            }
            if (intent.Component != null)
            {
                if (LanguagePackInstaller && GoogleAppEnabled && intent.Component.PackageName == GooglePackage && intent.Component.ClassName == LanguagePackActivity)
                {
                    Record("started Google's language-pack installer");
                    return;
                }
                // Android throws ActivityNotFoundException here; this stub throws
                // InvalidOperationException instead.
                throw new InvalidOperationException("No Activity found to handle " + intent.Component.FlattenToShortString());
            }
            switch (intent.Action)
            {
                case Intent.ActionView:
                    Record("opened " + intent.Data);
                    return;
                case Intent.ActionChooser:
                    var inner = (Intent)intent.Extras[Intent.ExtraIntent];
                    Record("chooser \"" + intent.GetStringExtra(Intent.ExtraTitle) + "\": " + inner.GetStringExtra(Intent.ExtraText));
                    return;
                case Intent.ActionPickActivity when requestCode >= 0 && from is Activity activity:
                    Picker = intent;
                    pickerAsker = activity;
                    pickerCode = requestCode;
                    return;
            }
            // An unmatched action likewise throws InvalidOperationException rather than Android's
            // ActivityNotFoundException.
            throw new InvalidOperationException("No Activity found to handle " + intent.Action);
        }

        /// <summary>The apps on the phone that take a plain-text share.</summary>
        public static List<string> Packages()
        {
            var list = new List<string> { MessagingPackage };
            if (FacebookInstalled)
            {
                list.Add(FacebookPackage);
            }
            return list;
        }

        internal static void SendOrderedBroadcast(Context from, Intent intent, BroadcastReceiver receiver)
        {
            Post(() =>
            {
                if (GoogleAppEnabled && intent.Package == GooglePackage && intent.Action == "android.speech.action.GET_LANGUAGE_DETAILS")
                {
                    var extras = new Android.OS.Bundle();
                    extras.PutStringArrayList(RecognizerIntent.ExtraSupportedLanguages, SupportedLanguages.ToList());
                    receiver.ResultExtras = extras;
                }
                receiver.OnReceive(from, intent);
            });
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case Context.AudioService: return new Android.Media.AudioManager();
                case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
                // Each call builds a new manager, whereas Android returns the same service object
                // for a given context.
                case Context.ClipboardService: return new ClipboardManager();
            }
            return null;
        }

        // Permissions.
        internal static bool IsGranted(string permission) => granted.Contains(permission);

        internal static void AskPermission(Activity activity, string[] permissions, int requestCode)
        {
            PermissionQuestion = permissions;
            permissionAsker = activity;
            permissionCode = requestCode;
        }

        // The user's input.
        public static void Answer(bool allow)
        {
            Do(() =>
            {
                if (PermissionQuestion == null)
                {
                    return;
                }
                var permissions = PermissionQuestion;
                PermissionQuestion = null;
                if (allow)
                {
                    foreach (var p in permissions)
                    {
                        granted.Add(p);
                    }
                }
                // One answer covers every permission asked at once, whereas Android asks about
                // each permission group separately and can grant some while denying others.
                var results = permissions.Select(p => allow ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray();
                permissionAsker.OnRequestPermissionsResult(permissionCode, permissions, results);
            });
        }

        public static void Choose(string package)
        {
            Do(() =>
            {
                if (Picker == null)
                {
                    return;
                }
                var initial = (Java.Lang.Object[])Picker.Extras[Intent.ExtraInitialIntents];
                // Only the initial intents can be chosen; a real activity picker also lists the
                // apps that match the intent in ExtraIntent.
                var chosen = initial.Cast<Intent>().FirstOrDefault(i => i.Package == package);
                if (chosen == null)
                {
                    return;
                }
                // The picker answers with the chosen app's intent as the app built it, its component set.
                var data = new Intent(chosen);
                // The class name is always the package plus .ShareActivity, whereas Android
                // returns the component of the activity the user actually picked.
                data.SetComponent(new ComponentName(package, package + ".ShareActivity"));
                Picker = null;
                pickerAsker.PerformActivityResult(pickerCode, Result.Ok, data);
            });
        }

        public static void Tap(string idName)
        {
            Do(() =>
            {
                if (Popup != null)
                {
                    var item = Popup.Items.FirstOrDefault(i => AppResources.IdName(i.ItemId) == idName);
                    var popup = Popup;
                    Popup = null;
                    if (item != null)
                    {
                        popup.Click(item);
                    }
                    popup.Dismissed();
                    return;
                }
                var drawer = Find<Android.Support.V4.Widget.DrawerLayout>(v => v.IsOpen);
                if (drawer != null && TopDialog == null)
                {
                    var nav = Find<Android.Support.Design.Widget.NavigationView>(v => true);
                    var item = nav?.Items.FirstOrDefault(i => AppResources.IdName(i.ItemId) == idName);
                    if (item != null)
                    {
                        nav.Select(item);
                        return;
                    }
                }
                View view = FindView(idName);
                // Only the view's own visibility is checked; on Android, a visible view inside an
                // invisible or gone parent cannot be touched.
                if (view != null && view.Enabled && view.Visibility == ViewStates.Visible)
                {
                    // As on a phone, a touch on a view that takes no clicks goes to the nearest one around it that does.
                    var taker = view;
                    while (!taker.HasOnClickListeners && !(taker is Button) && taker.Parent != null)
                    {
                        taker = taker.Parent;
                    }
                    taker.PerformClick();
                }
            });
        }

        public static void Type(string idName, string text)
        {
            Do(() =>
            {
                if (FindView(idName) is TextView view)
                {
                    view.Text = text;
                }
            });
        }

        public static void Say(string phrase)
        {
            Do(() =>
            {
                var recognizer = Listening;
                if (recognizer == null)
                {
                    return;
                }
                Listening = null;
                var listener = recognizer.Listener;
                // Android calls OnReadyForSpeech before OnBeginningOfSpeech; this stub skips that
                // callback.
                listener.OnBeginningOfSpeech();
                listener.OnEndOfSpeech();
                var results = new Android.OS.Bundle();
                // Nothing said that could be written down gives an empty list of results.
                results.PutStringArrayList(SpeechRecognizer.ResultsRecognition, phrase.Length > 0 ? new List<string> { phrase } : new List<string>());
                listener.OnResults(results);
            });
        }

        public static void Silence()
        {
            Do(() =>
            {
                var recognizer = Listening;
                if (recognizer == null)
                {
                    return;
                }
                Listening = null;
                recognizer.Listener.OnError(SpeechRecognizerError.SpeechTimeout);
            });
        }

        public static void OpenDrawer()
        {
            Do(() =>
            {
                var drawer = Find<Android.Support.V4.Widget.DrawerLayout>(v => true);
                drawer?.OpenDrawer(Android.Support.V4.View.GravityCompat.Start);
            });
        }

        /// <summary>Taps item N (from 0) of the list on screen or in the open dialog.</summary>
        public static void Item(int position)
        {
            Do(() =>
            {
                var list = Find<ListView>(v => true);
                if (list != null && position >= 0 && position < list.Rows.Count)
                {
                    list.ClickItem(position);
                }
            });
        }

        /// <summary>Taps a view inside row N (from 0) of the list on screen.</summary>
        public static void Row(int position, string idName)
        {
            Do(() =>
            {
                var list = Find<ListView>(v => true);
                if (list != null && position >= 0 && position < list.Rows.Count)
                {
                    list.Rows[position].FindView(v => AppResources.IdName(v.Id) == idName)?.PerformClick();
                }
            });
        }

        public static void Button(string label)
        {
            Do(() => TopDialog?.Press(label));
        }

        public static void Back()
        {
            Do(() =>
            {
                if (Popup != null)
                {
                    var popup = Popup;
                    Popup = null;
                    popup.Dismissed();
                }
                else if (PermissionQuestion != null)
                {
                    return;
                }
                else if (Picker != null)
                {
                    Picker = null;
                    pickerAsker.PerformActivityResult(pickerCode, Result.Canceled, null);
                }
                else if (TopDialog != null)
                {
                    if (TopDialog.Cancelable)
                    {
                        TopDialog.Dismiss();
                    }
                }
                else
                {
                    Current?.OnBackPressed();
                }
            });
        }

        public static void Up()
        {
            Do(() => Current?.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, "Up")));
        }

        /// <summary>Makes the files in the app's personal folder unreadable, as a damaged storage would.</summary>
        public static void DamageStorage()
        {
            foreach (var file in Directory.GetFiles(DataDir))
            {
                File.WriteAllText(file, "this is not a database file, this is not a database file, this is not a database file");
            }
        }

        /// <summary>Lets the app's timers run (the volume comes back 2 s after a recording).</summary>
        public static void Wait()
        {
            System.Threading.Thread.Sleep(2500);
            Do(() => { });
        }

        // Looking at the screen.
        public static View FindView(string idName)
        {
            return FindView(v => AppResources.IdName(v.Id) == idName);
        }

        static View FindView(Func<View, bool> match)
        {
            var dialogView = TopDialog?.View?.FindView(match);
            return dialogView ?? (TopDialog == null ? Current?.Content?.FindView(match) : null);
        }

        static T Find<T>(Func<T, bool> match) where T : View
        {
            return (T)FindView(v => v is T t && match(t));
        }

        public static string Text(string idName)
        {
            return (FindView(idName) as TextView)?.Text;
        }

        public static string Title
        {
            get
            {
                var label = Current?.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
                return label != null && label.StartsWith("@string/") ? AppResources.GetString(label.Substring(8)) : label;
            }
        }
    }
}
