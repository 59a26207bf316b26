// Stand-in for Android's support libraries (AppCompat, Design, v4): the action bar, alert
// dialogs, the drawer and its navigation menu, snackbars and the permission helpers.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using StandIn;

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }
    }

    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; } = new ActionBar();

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
        }
    }

    public class AlertDialog : Dialog
    {
        public void SetView(View view)
        {
            View = view;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                dialog.Owner = context;
            }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                // Positive and negative buttons share one list, so each call adds a button;
                // Android keeps one slot per kind and a second call replaces the first.
                dialog.Buttons.Add((text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                // Hands back the same dialog on every call; Android's builder creates a new dialog
                // each time.
                return dialog;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object
    {
        public ActionBarDrawerToggle(Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public void SyncState()
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Ignored: opening and closing never reach a listener, unlike Android, which notifies each
        /// added one.
        /// </summary>
        public void AddDrawerListener(Java.Lang.Object listener)
        {
        }

        public bool IsDrawerOpen(int gravity) => IsOpen;
        public void OpenDrawer(int gravity) => IsOpen = true;
        public void CloseDrawer(int gravity) => IsOpen = false;
    }
}

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        /// <summary>Shows the system's permission question; the user's answer comes back to the activity.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Phone.AskPermission(activity, permissions, requestCode);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int CheckSelfPermission(Context context, string permission)
        {
            return (int)(Phone.IsGranted(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied);
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class NavigationView : ViewGroup
    {
        IOnNavigationItemSelectedListener listener;

        public List<IMenuItem> Items { get; } = new List<IMenuItem>();

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener)
        {
            this.listener = listener;
        }

        internal void Select(IMenuItem item)
        {
            listener?.OnNavigationItemSelected(item);
        }

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }
    }

    /// <summary>The phone shows the last snackbar's message until the screen changes.</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthLong = 0;

        string text;

        public static Snackbar Make(View view, string text, int duration)
        {
            return new Snackbar { text = text };
        }

        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            // Drops the text and handler: the snackbar gets no action button, unlike Android.
            return this;
        }

        public void Show()
        {
            Phone.Snackbar = text;
        }
    }
}
