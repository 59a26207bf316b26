// Stand-in for Android.Views and Android.Widget: plain view objects built from the app's
// layouts, which take taps and text and can be read back by the phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
    }

    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, Java.Lang.Object> tags = new Dictionary<int, Java.Lang.Object>();

        public Context Context { get; internal set; }
        internal ViewGroup Parent { get; set; }
        public int Id { get; internal set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler Click;
        public bool HasOnClickListeners => Click != null;

        public void SetTag(int key, Java.Lang.Object tag)
        {
            // Accepts any key; Android throws unless the key is an application-specific resource
            // id.
            tags[key] = tag;
        }

        public Java.Lang.Object GetTag(int key)
        {
            return tags.TryGetValue(key, out var tag) ? tag : null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindView(v => v.Id == id);
        }

        internal virtual View FindView(Func<View, bool> match)
        {
            return match(this) ? this : null;
        }

        internal virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public IReadOnlyList<View> Children => children;

        internal void Add(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        internal override View FindView(Func<View, bool> match)
        {
            return base.FindView(match) ?? children.Select(c => c.FindView(match)).FirstOrDefault(v => v != null);
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Ignores the root and never attaches the view to it; Android, given a root, attaches the
        /// inflated view and returns the root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            return AppResources.Inflate(context, resource);
        }
    }

    public class Window : Java.Lang.Object
    {
        public void SetLayout(int width, int height)
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public string Text { get; set; } = "";
        public string Hint { get; set; }
    }

    public class Button : TextView
    {
    }

    public class EditText : TextView
    {
    }

    public class CheckBox : Button
    {
        public bool Checked { get; set; }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class ImageButton : View
    {
    }

    public class LinearLayout : ViewGroup
    {
        public class LayoutParams
        {
            public const int MatchParent = -1;
        }
    }

    public class RelativeLayout : ViewGroup
    {
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    /// <summary>Shows one row per adapter item; rows are handed back to the adapter by position when the data changes.</summary>
    public class ListView : AdapterView
    {
        BaseAdapter adapter;
        readonly List<View> rows = new List<View>();

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public IReadOnlyList<View> Rows => rows;

        public BaseAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                adapter.Owner = this;
                rows.Clear();
                Refresh();
            }
        }

        internal void Refresh()
        {
            // Asks the adapter for every row on each change, passing the row last held at that
            // position as convertView; Android builds only the visible rows and recycles views as
            // they scroll.
            for (int i = 0; i < adapter.Count; i++)
            {
                var row = adapter.GetView(i, i < rows.Count ? rows[i] : null, this);
                if (i < rows.Count)
                {
                    rows[i] = row;
                }
                else
                {
                    rows.Add(row);
                }
            }
            rows.RemoveRange(adapter.Count, rows.Count - adapter.Count);
        }

        internal void ClickItem(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal ListView Owner;

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
            Owner?.Refresh();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        readonly IList objects;

        public ArrayAdapter(Context context, int resource, IList objects)
        {
            this.context = context;
            this.resource = resource;
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Fills the first TextView found anywhere in the row; Android's ArrayAdapter without a
            // field id needs the whole layout to be a TextView and throws otherwise.
            var view = convertView ?? AppResources.Inflate(context, resource);
            ((TextView)view.FindView(v => v is TextView)).Text = objects[position].ToString();
            return view;
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        public PopupMenu(Context context, View anchor)
        {
        }

        public List<IMenuItem> Items { get; } = new List<IMenuItem>();
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes)
        {
            Items.AddRange(AppResources.Menu(menuRes));
        }

        public void Show()
        {
            Phone.Popup = this;
        }

        internal void Click(IMenuItem item)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item));
        }

        internal void Dismissed()
        {
            DismissEvent?.Invoke(this, new DismissEventArgs());
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
        }
    }
}
