// The start: launches RenviTo on the stand-in phone, prints the screen, then takes one user
// action a line from standard input and prints the screen after each, until input ends.
using System;
using System.Linq;
using Android.Gms.Ads;
using Android.Speech;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using StandIn;

class Program
{
    /// <summary>
    /// Number of Phone.Outbox entries already written, so that each screen print shows only the
    /// entries added since the last one.
    /// </summary>
    static int printed;
    /// <summary>
    /// Set when Print reaches a DrawerLayout and read when it reaches the NavigationView inside it.
    /// Because it is static, a screen without a DrawerLayout keeps the value from an earlier print.
    /// </summary>
    static bool drawerOpen;

    static void Main()
    {
        // The assembly holding MainActivity is handed over so the phone can find and start the
        // app's activities.
        Phone.Launch(typeof(RenviTo.MainActivity).Assembly);
        PrintScreen();
        string line;
        // ReadLine gives null only at the end of input, which ends the run. Empty lines are still
        // read and then skipped below.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed or acted on.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            bool known;
            // A FormatException comes from int.Parse on a non-number after item or row. An
            // IndexOutOfRangeException comes from a row line with no text after the index. Both
            // are reported as unknown actions instead of ending the run.
            try
            {
                known = Act(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                known = false;
            }
            // A rejected line prints no screen, so the output shows only the echo and the message.
            if (!known)
            {
                Console.WriteLine("unknown action (see README)");
                continue;
            }
            PrintScreen();
        }
    }

    static bool Act(string line)
    {
        // Splitting at most twice keeps spaces inside the text. For example, "type etNote hello
        // world" gives the verb "type" and rest "etNote hello world", then args "etNote" and
        // "hello world".
        var parts = line.Split(' ', 2);
        string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        var args = rest.Split(' ', 2);
        switch (verb)
        {
            case "tap": Phone.Tap(rest); break;
            case "type": Phone.Type(args[0], args.Length > 1 ? args[1] : ""); break;
            case "say": Phone.Say(rest); break;
            case "silence": Phone.Silence(); break;
            case "drawer": Phone.OpenDrawer(); break;
            case "item": Phone.Item(int.Parse(rest)); break;
            case "row": Phone.Row(int.Parse(args[0]), args[1]); break;
            case "button": Phone.Button(rest); break;
            case "allow": Phone.Answer(true); break;
            case "deny": Phone.Answer(false); break;
            case "choose": Phone.Choose(rest); break;
            case "back": Phone.Back(); break;
            case "up": Phone.Up(); break;
            // Only the exact word "on" switches a setting on. Any other word, or none, switches it
            // off.
            case "network": Phone.NetworkOn = rest == "on"; break;
            case "google": Phone.GoogleAppEnabled = rest == "on"; break;
            case "facebook": Phone.FacebookInstalled = rest == "on"; break;
            case "installer": Phone.LanguagePackInstaller = rest == "on"; break;
            case "storage": Phone.DamageStorage(); break;
            case "wait": Phone.Wait(); break;
            case "open": Phone.Open(rest); break;
            default: return false;
        }
        return true;
    }

    static void PrintScreen()
    {
        // The lines after this branch run even when the app is closed, so the listening state, the
        // volume and new outbox entries still appear.
        if (Phone.Closed)
        {
            Console.WriteLine("== (app closed) ==");
        }
        else
        {
            Console.WriteLine("== " + Phone.Title + " ==");
            Print(Phone.Screen, "  ");
            var dialog = Phone.TopDialog;
            if (dialog != null)
            {
                Console.WriteLine("dialog: " + dialog.Title + (dialog.Message != null ? " / " + dialog.Message : "") + string.Concat(dialog.Buttons.Select(b => " [" + b.label + "]")));
                if (dialog.View != null)
                {
                    Print(dialog.View, "  ");
                }
            }
            if (Phone.Popup != null)
            {
                Console.WriteLine("popup menu: " + string.Join(" | ", Phone.Popup.Items.Select(i => AppResources.IdName(i.ItemId) + " (" + i.Title + ")")));
            }
            if (Phone.PermissionQuestion != null)
            {
                Console.WriteLine("system question: Allow RenviTo to record audio? [allow] [deny]");
            }
            if (Phone.Picker != null)
            {
                Console.WriteLine("share picker: " + string.Join(" | ", Phone.Packages()));
            }
            if (Phone.Snackbar != null)
            {
                Console.WriteLine("snackbar: " + Phone.Snackbar);
            }
        }
        if (Phone.Listening != null)
        {
            var intent = Phone.ListeningIntent;
            // The offline note is added only when the extra holds the bool true. A missing or
            // non-bool extra gives the plain line.
            Console.WriteLine("listening for " + intent.GetExtra(RecognizerIntent.ExtraLanguage) + (intent.GetExtra(RecognizerIntent.ExtraPreferOffline) is bool offline && offline ? " (offline recognition)" : ""));
        }
        Console.WriteLine("music volume: " + Phone.MusicVolume);
        // For example, with five entries and printed at 3, only the fourth and fifth are written,
        // and printed then becomes 5.
        foreach (var sent in Phone.Outbox.Skip(printed))
        {
            Console.WriteLine("outbox: " + sent);
        }
        printed = Phone.Outbox.Count;
        Console.WriteLine();
    }

    static void Print(View view, string indent)
    {
        // A hidden view returns here before its children are visited, so a hidden group hides its
        // whole subtree.
        if (view == null || view.Visibility != ViewStates.Visible)
        {
            return;
        }
        string name = AppResources.IdName(view.Id);
        string state = view.Enabled ? "" : " (disabled)";
        // Patterns are tried from top to bottom. CheckBox and EditText come ahead of TextView so
        // that, where they are also TextViews, they keep their own format. Every case returns, so
        // none of these views has its children printed.
        switch (view)
        {
            case CheckBox box:
                Console.WriteLine(indent + "[" + (box.Checked ? "x" : " ") + "] " + name + ": " + box.Text + state);
                return;
            case EditText edit:
                // The hint is shown in brackets only while the field is empty.
                Console.WriteLine(indent + name + ": [" + edit.Text + "]" + (edit.Text == "" && edit.Hint != null ? " (" + edit.Hint + ")" : ""));
                return;
            case TextView text:
                // A text view with neither an id name nor text prints nothing, which keeps unnamed
                // empty labels out of the output.
                if (name != null || text.Text != "")
                {
                    Console.WriteLine(indent + (name != null ? name + ": " : "") + text.Text + state);
                }
                return;
            case ImageButton _:
                Console.WriteLine(indent + name + state);
                return;
            case AdView ad:
                Console.WriteLine(indent + name + ": " + (ad.Loaded ? "ad banner" : "(no ad)"));
                return;
            case NavigationView nav:
                if (drawerOpen)
                {
                    Console.WriteLine(indent + "drawer: " + string.Join(" | ", nav.Items.Select(i => AppResources.IdName(i.ItemId) + " (" + i.Title + ")")));
                }
                return;
            case ListView list:
                Console.WriteLine(indent + name + ":");
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    Console.WriteLine(indent + "  [" + i + "] " + Row(list.Rows[i]));
                }
                return;
        }
        // DrawerLayout is not a switch case, so it gets here and records whether it is open before
        // its children, including the NavigationView, are printed.
        if (view is DrawerLayout drawer)
        {
            drawerOpen = drawer.IsOpen;
        }
        if (view is ViewGroup group)
        {
            foreach (var child in group.Children)
            {
                Print(child, indent);
            }
        }
    }

    /// <summary>
    /// Flattens a list row to one line. A text view gives its own text, and a group joins the
    /// non-empty texts of its descendants with " | ". For example, two labels "Hi" and "" give
    /// "Hi".
    /// </summary>
    static string Row(View row)
    {
        if (row is TextView text)
        {
            return text.Text;
        }
        var group = row as ViewGroup;
        return group == null ? "" : string.Join(" | ", group.Children.Select(Row).Where(s => s != ""));
    }
}
