// Part of the Android stand-in (no Android counterpart): layout and menu inflation from the app's
// Resources XML. An element names a view type (TextView, android.support.v7.widget.Toolbar, or an app
// class); every view type needs a public ctor(Context). Framework layouts (android.R.layout.*) are built here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidStub
{
    public static class LayoutBuilder
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly Dictionary<string, XElement> xmlCache = new Dictionary<string, XElement>();

        public static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            View view;
            if (AppResources.NameOf(resource) is string n && n.StartsWith("android:")) view = Framework(context, n.Substring(8));
            else
            {
                var el = Load(AppResources.XmlFile("layout", resource));
                if (el.Name.LocalName == "merge")
                {
                    if (root == null || !attachToRoot) throw new Android.Views.InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                    foreach (var c in el.Elements()) AddChild(context, root, c);
                    return root;
                }
                view = Build(context, el);
            }
            // When a root is given but attachToRoot is false, this stub does not use the root at
            // all, whereas Android's LayoutInflater still takes the root's layout params for the
            // returned view.
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        static XElement Load(string file)
        {
            lock (xmlCache)
            {
                if (!xmlCache.TryGetValue(file, out var el)) xmlCache[file] = el = XDocument.Load(file).Root;
                return el;
            }
        }

        static void AddChild(Context context, ViewGroup parent, XElement c)
        {
            switch (c.Name.LocalName)
            {
                case "include":
                    var layout = AppResources.Resolve((string)c.Attribute("layout"));
                    var inc = Inflate(context, layout, parent, false);
                    if (!ReferenceEquals(inc, parent))
                    {
                        // Only the include element's id and visibility reach the included view
                        // here; Android also applies the include's layout_* attributes.
                        var id = AppResources.Resolve((string)c.Attribute(XName.Get("id", AndroidNs)));
                        if (id != 0) inc.Id = id;
                        var vis = (string)c.Attribute(XName.Get("visibility", AndroidNs));
                        if (vis != null) inc.Visibility = Visibility(vis);
                        parent.AddView(inc);
                    }
                    break;
                case "merge": foreach (var cc in c.Elements()) AddChild(context, parent, cc); break;
                // Android's requestFocus element gives focus to its parent view, and its tag
                // element sets a tag on it; this stub skips both.
                case "requestFocus": case "tag": break;
                default: parent.AddView(Build(context, c)); break;
            }
        }

        static View Build(Context context, XElement el)
        {
            var name = el.Name.LocalName == "view" ? (string)el.Attribute("class") : el.Name.LocalName;
            // An element whose type cannot be found becomes a FrameLayout (if it has children) or
            // a plain View, where Android's inflater throws an InflateException.
            var type = ViewType(name) ?? (el.HasElements ? typeof(FrameLayout) : typeof(View));
            var view = (View)Activator.CreateInstance(type, context);
            var attrs = new XmlAttributeSet(el.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => (a.Name.NamespaceName, a.Name.LocalName, a.Value)));
            ApplyAttributes(view, attrs);
            view.OnInflate(attrs);
            if (view is ViewGroup g) foreach (var c in el.Elements()) AddChild(context, g, c);
            view.OnFinishInflate();
            return view;
        }

        /// <summary>The stand-in type of a layout element name (or an app view class), or null.</summary>
        public static Type ViewType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var t)) return t;
                var asm = typeof(View).Assembly;
                if (name.Contains('.'))
                {
                    var cs = string.Join(".", name.Split('.').Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
                    t = asm.GetType(cs) ?? AppResources.App?.GetType(name) ?? AppResources.App?.GetType(cs)
                        ?? AppResources.App?.GetTypes().FirstOrDefault(x => x.FullName.Equals(name, StringComparison.OrdinalIgnoreCase));
                }
                else t = asm.GetType("Android.Widget." + name) ?? asm.GetType("Android.Views." + name) ?? asm.GetType("Android.Webkit." + name);
                if (t != null && !typeof(View).IsAssignableFrom(t)) t = null;
                return typeCache[name] = t;
            }
        }

        public static ViewStates Visibility(string v) => v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;

        /// <summary>
        /// Only the attributes below are read and any other attribute in the XML is ignored, unlike
        /// Android, which applies them all to the view.
        /// </summary>
        static void ApplyAttributes(View v, XmlAttributeSet a)
        {
            string A(string n) => a.GetAttributeValue(AndroidNs, n);
            var id = AppResources.Resolve(A("id"));
            if (id != 0) v.Id = id;
            if (A("visibility") is string vis) v.Visibility = Visibility(vis);
            if (A("enabled") == "false") v.Enabled = false;
            if (A("background") is string bg) v.Background = bg.Substring(bg.IndexOf('/') + 1);
            if (A("clickable") == "true") v.Clickable = true;
            if (v is TextView tv)
            {
                if (A("text") is string text) tv.Text = AppResources.ResolveText(text);
                if (A("hint") is string hint) tv.Hint = AppResources.ResolveText(hint);
                if (A("inputType") is string it) tv.InputTypeName = it;
                if (A("password") == "true") tv.InputTypeName = "textPassword";
            }
            if (v is CompoundButton cb && A("checked") == "true") cb.Checked = true;
            if (v is ImageView iv && (A("src") ?? a.GetAttributeValue(null, "srcCompat")) is string src) iv.ImageName = src.Substring(src.IndexOf('/') + 1);
            if (v is ProgressBar pb)
            {
                if (int.TryParse(A("max"), out var max)) pb.Max = max;
                if (int.TryParse(A("progress"), out var pr)) pb.Progress = pr;
            }
            if (v is LinearLayout ll && A("orientation") == "vertical") ll.Orientation = Orientation.Vertical;
            if (v is AdapterView av && A("entries") is string entries)
                av.SetEntries(AppResources.GetStringArray(AppResources.Resolve(entries)));
        }

        static View Framework(Context context, string layout)
        {
            TextView tv = layout switch
            {
                "simple_list_item_checked" or "simple_list_item_single_choice" or "simple_list_item_multiple_choice"
                    or "select_dialog_singlechoice" or "select_dialog_multichoice" or "simple_spinner_dropdown_item" => new CheckedTextView(context),
                _ => new TextView(context)
            };
            tv.Id = Android.Resource.Id.Text1;
            if (layout != "simple_list_item_2") return tv;
            // Android's simple_list_item_2 is a TwoLineListItem; here a vertical LinearLayout
            // holds text1 and text2.
            var two = new LinearLayout(context) { Orientation = Orientation.Vertical };
            two.AddView(tv);
            two.AddView(new TextView(context) { Id = Android.Resource.Id.Text2 });
            return two;
        }

        /// <summary>Adds the items of a Resources/menu file (groups and sub-menus included) to a menu.</summary>
        public static void InflateMenu(Context context, int menuRes, IMenu menu)
        {
            var root = Load(AppResources.XmlFile("menu", menuRes));
            AddItems(context, root, menu, 0, false);
        }

        static void AddItems(Context context, XElement parent, IMenu menu, int groupId, bool exclusive)
        {
            foreach (var e in parent.Elements())
            {
                string A(string n) => (string)e.Attribute(XName.Get(n, AndroidNs));
                string Any(string n) => e.Attributes().FirstOrDefault(x => x.Name.LocalName == n)?.Value;
                if (e.Name.LocalName == "group")
                {
                    // A group passes on only its id and whether checkableBehavior is "single";
                    // Android also applies a group's checkableBehavior "all", visible and enabled
                    // to its items.
                    AddItems(context, e, menu, AppResources.Resolve(A("id")), A("checkableBehavior") == "single");
                    continue;
                }
                if (e.Name.LocalName != "item") continue;
                // Every item gets order 0 here, while Android's MenuInflater orders items by their
                // orderInCategory and menuCategory.
                var item = (MenuItem)menu.Add(groupId, AppResources.Resolve(A("id")), 0, AppResources.ResolveText(A("title")));
                item.ExclusiveGroup = exclusive;
                if (exclusive || A("checkable") == "true" || A("checkableBehavior") != null) item.SetCheckable(true);
                if (A("checked") == "true") item.SetChecked(true);
                if (A("visible") == "false") item.SetVisible(false);
                if (A("enabled") == "false") item.SetEnabled(false);
                if (Any("actionViewClass") is string avc && ViewType(avc) is Type t)
                    item.ActionView = (View)Activator.CreateInstance(t, context);
                if (Any("actionLayout") is string al) item.ActionView = Inflate(context, AppResources.Resolve(al), null, false);
                if (e.Element("menu") is XElement sub)
                {
                    var sm = new Menu(context) { Item = item };
                    item.sub = sm;
                    AddItems(context, sub, sm, 0, false);
                }
            }
        }
    }
}

namespace Android.Views
{
    public class InflateException : Exception { public InflateException(string message) : base(message) { } }
}
