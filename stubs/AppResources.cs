// Stand-in for Android's resource system and layout inflater: reads the app's embedded
// Resources/ files and manifest, maps the app's Resource ids to names and builds views from XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class AppResources
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly XNamespace app = "http://schemas.android.com/apk/res-auto";
        static Assembly assembly;
        static readonly Dictionary<int, (string kind, string name)> names = new Dictionary<int, (string, string)>();
        static readonly Dictionary<(string kind, string name), int> ids = new Dictionary<(string, string), int>();
        static readonly Dictionary<string, Type> viewTypes = typeof(View).Assembly.GetTypes()
            .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
            .ToDictionary(t => t.Name);

        internal static string PackageName { get; private set; }
        internal static string VersionName { get; private set; }

        /// <summary>Finds the app's Resource class through ResourceDesignerAttribute.</summary>
        internal static void Load(Assembly appAssembly)
        {
            assembly = appAssembly;
            names.Clear();
            ids.Clear();
            var designer = appAssembly.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
            var resource = appAssembly.GetType(designer.FullName);
            foreach (var kind in resource.GetNestedTypes())
            {
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
                {
                    int id = (int)field.GetRawConstantValue();
                    names[id] = (kind.Name, field.Name);
                    ids[(kind.Name, field.Name)] = id;
                }
            }
            var manifest = Read("Properties.AndroidManifest.xml").Root;
            PackageName = (string)manifest.Attribute("package");
            VersionName = (string)manifest.Attribute(android + "versionName");
        }

        public static string IdName(int id)
        {
            return names.TryGetValue(id, out var n) ? n.name : null;
        }

        static XDocument Read(string suffix)
        {
            var name = assembly.GetManifestResourceNames().First(n => n.EndsWith("." + suffix));
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                return XDocument.Load(stream);
            }
        }

        internal static string GetString(int id)
        {
            return GetString(names[id].name);
        }

        internal static string GetString(string name)
        {
            var value = Read("values.strings.xml").Root.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
            // Android also processes other escapes in string resources, such as backslash-t,
            // double backslashes and backslash-u codes, and drops unescaped quotes; this stub
            // replaces only escaped double quotes, escaped apostrophes and backslash-n.
            return value.Replace("\\\"", "\"").Replace("\\'", "'").Replace("\\n", "\n");
        }

        static string Text(XAttribute attribute)
        {
            if (attribute == null)
            {
                return null;
            }
            var value = attribute.Value;
            return value.StartsWith("@string/") ? GetString(value.Substring(8)) : value.Replace("\\\"", "\"");
        }

        static int Id(XElement element)
        {
            var value = (string)element.Attribute(android + "id");
            // Only @+id/ references yield an id here; Android also resolves plain @id/ references,
            // which this stub turns into 0.
            if (value == null || !value.StartsWith("@+id/"))
            {
                return 0;
            }
            return ids.TryGetValue(("Id", value.Substring(5)), out var id) ? id : 0;
        }

        /// <summary>Builds the views of a layout, or the items of a menu kept in layout/ or menu/.</summary>
        internal static View Inflate(Context context, int layoutId)
        {
            return Build(context, Read("layout." + names[layoutId].name + ".axml").Root);
        }

        static View Build(Context context, XElement element)
        {
            string simple = element.Name.LocalName.Split('.').Last();
            // A tag with no matching view class becomes a plain ViewGroup or View here, whereas
            // Android's LayoutInflater throws an InflateException.
            Type type = viewTypes.TryGetValue(simple, out var t) ? t : (element.HasElements ? typeof(ViewGroup) : typeof(View));
            var view = (View)Activator.CreateInstance(type);
            view.Context = context;
            view.Id = Id(element);
            switch ((string)element.Attribute(android + "visibility"))
            {
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "gone": view.Visibility = ViewStates.Gone; break;
            }
            if (view is TextView textView)
            {
                textView.Text = Text(element.Attribute(android + "text")) ?? "";
                textView.Hint = Text(element.Attribute(android + "hint"));
            }
            if (view is Android.Support.Design.Widget.NavigationView nav)
            {
                nav.Items.AddRange(Menu(((string)element.Attribute(app + "menu")).Replace("@menu/", "menu.") + ".xml"));
            }
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                {
                    group.Add(Build(context, child));
                }
            }
            return view;
        }

        internal static List<IMenuItem> Menu(int menuId)
        {
            var (kind, name) = names[menuId];
            return Menu(kind == "Layout" ? "layout." + name + ".axml" : "menu." + name + ".xml");
        }

        static List<IMenuItem> Menu(string suffix)
        {
            // Descendants flattens the items of nested menus into one list, whereas Android keeps
            // them under their own SubMenu.
            return Read(suffix).Root.Descendants("item")
                .Select(e => (IMenuItem)new MenuItem(Id(e), Text(e.Attribute(android + "title"))))
                .ToList();
        }
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
    }
}
