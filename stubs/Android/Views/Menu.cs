// Stand-in for Android.Views.IMenu, IMenuItem, ISubMenu and MenuInflater (Mono.Android): menus kept as
// item lists, inflated from the app's Resources/menu XML files.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        string TitleFormatted { get; }
        bool IsChecked { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsCheckable { get; }
        View ActionView { get; }
        ISubMenu SubMenu { get; }
        bool HasSubMenu { get; }
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetActionView(View view);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(string title);
        void RemoveItem(int id);
        void Clear();
        bool HasVisibleItems { get; }
    }

    public interface ISubMenu : IMenu { IMenuItem Item { get; } }

    [System.Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;
        public MenuInflater(Context context) { this.context = context; }
        public void Inflate(int menuRes, IMenu menu) => AndroidStub.LayoutBuilder.InflateMenu(context, menuRes, menu);
    }
}

namespace AndroidStub
{
    using Android.Views;

    /// <summary>The stand-in's menu: an ordered list of items (nested for sub-menus).</summary>
    public class Menu : Java.Lang.Object, ISubMenu
    {
        internal readonly List<MenuItem> items = new List<MenuItem>();
        public Menu(Android.Content.Context context = null) { Context = context; }
        public Android.Content.Context Context { get; }
        public IMenuItem Item { get; internal set; }
        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        public IReadOnlyList<MenuItem> Items => items;
        public IMenuItem FindItem(int id)
        {
            foreach (var i in items)
            {
                if (i.ItemId == id) return i;
                if (i.sub != null && i.sub.FindItem(id) is IMenuItem f) return f;
            }
            return null;
        }
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        /// <summary>
        /// The order argument is ignored and items stay in the order they were added, whereas
        /// Android places each item by its order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var i = new MenuItem(this) { ItemId = itemId, GroupId = groupId, TitleFormatted = title };
            items.Add(i);
            return i;
        }
        public ISubMenu AddSubMenu(string title)
        {
            var i = (MenuItem)Add(title);
            i.sub = new Menu(Context) { Item = i };
            return i.sub;
        }
        /// <summary>
        /// Every item with the id is removed, so removing id 0 drops all items added with a title
        /// only, whereas Android removes only the first match.
        /// </summary>
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public void Clear() => items.Clear();
        public bool HasVisibleItems => items.Any(i => i.IsVisible);

        /// <summary>Every item, sub-menu items included, in order.</summary>
        public IEnumerable<MenuItem> AllItems()
        {
            foreach (var i in items)
            {
                yield return i;
                if (i.sub != null) foreach (var s in i.sub.AllItems()) yield return s;
            }
        }

        /// <summary>Marks the item checked, unchecking the others of its group when the group is single-choice.</summary>
        internal void Check(MenuItem item)
        {
            // Walks sub-menus too, so same-group items nested below are unchecked as well, whereas
            // Android only unchecks group members in the item's own menu.
            foreach (var i in AllItems()) if (i != item && i.GroupId == item.GroupId && i.ExclusiveGroup) i.isChecked = false;
        }
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        readonly Menu owner;
        internal Menu sub;
        internal bool isChecked, ExclusiveGroup;
        public MenuItem(Menu owner) { this.owner = owner; }
        public int ItemId { get; internal set; }
        public int GroupId { get; internal set; }
        public string TitleFormatted { get; internal set; }
        public string Title => TitleFormatted;
        public bool IsChecked => isChecked;
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsCheckable { get; private set; }
        public View ActionView { get; internal set; }
        public ISubMenu SubMenu => sub;
        public bool HasSubMenu => sub != null;
        public int IconRes { get; private set; }
        public IMenuItem SetChecked(bool c) { isChecked = c; if (c) owner.Check(this); return this; }
        public IMenuItem SetCheckable(bool c) { IsCheckable = c; return this; }
        public IMenuItem SetVisible(bool v) { IsVisible = v; return this; }
        public IMenuItem SetEnabled(bool e) { IsEnabled = e; return this; }
        public IMenuItem SetTitle(string t) { TitleFormatted = t; return this; }
        public IMenuItem SetIcon(int r) { IconRes = r; return this; }
        public IMenuItem SetActionView(View v) { ActionView = v; return this; }
        /// <summary>
        /// The value is dropped, so nothing records whether the item shows in the action bar,
        /// unlike Android, which keeps it.
        /// </summary>
        public IMenuItem SetShowAsAction(ShowAsAction a) => this;
        public override string ToString() => TitleFormatted;
    }
}
