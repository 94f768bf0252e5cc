// Stand-in for Android.Content.Intent, IntentFilter, ActivityFlags and ClipData (Mono.Android): an action
// or target class, data, type, flags and extras (kept in a Bundle).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// An intent holds an action or target class, data, type, flags, categories and extras kept in
    /// a Bundle; filters match by action alone, and clip data is a list of uri or text items.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000, ClearTop = 0x4000000, SingleTop = 0x20000000, NoHistory = 0x40000000,
        ClearTask = 0x8000, GrantReadUriPermission = 1, GrantWriteUriPermission = 2, ReorderToFront = 0x20000
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        Bundle extras;
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        /// <summary>
        /// Categories and clip data are not copied here, whereas Android's copy constructor copies
        /// both along with the rest.
        /// </summary>
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component; Package = o.Package;
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        /// <summary>The activity class the intent names; null for an intent that leaves the app.</summary>
        public Type Component { get; set; }
        public string Package { get; set; }
        public ClipData ClipData { get; set; }
        public List<string> Categories { get; } = new List<string>();
        public Bundle Extras => extras == null ? null : new Bundle(extras);
        internal Bundle ExtrasOrNew => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetClass(Context ctx, Type type) { Component = type; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public static Intent CreateChooser(Intent target, string title)
        {
            var i = new Intent(ActionChooser);
            i.PutExtra(ExtraIntent, target);
            i.PutExtra(ExtraTitle, title);
            return i;
        }

        Intent Put(string name, object value) { ExtrasOrNew.Put(name, value); return this; }
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, float value) => Put(name, value);
        public Intent PutExtra(string name, int[] value) => Put(name, value);
        public Intent PutExtra(string name, Bundle value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutExtras(Bundle extras) { ExtrasOrNew.PutAll(extras); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value);
        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value);

        public string GetStringExtra(string name) => extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => extras == null ? defaultValue : (float)extras.GetDouble(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => extras?.Get(name) as string[];
        public Bundle GetBundleExtra(string name) => extras?.Get(name) as Bundle;
        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public override string ToString()
        {
            var sb = new StringBuilder("Intent {");
            if (Action != null) sb.Append(" act=").Append(Action);
            if (Component != null) sb.Append(" cmp=").Append(Component.Name);
            if (Data != null) sb.Append(" dat=").Append(Data);
            if (Type != null) sb.Append(" typ=").Append(Type);
            if (Package != null) sb.Append(" pkg=").Append(Package);
            if (Flags != 0) sb.Append(" flg=").Append(Flags);
            if (extras != null && extras.Size() > 0) sb.Append(" extras=").Append(extras);
            return sb.Append(" }").ToString();
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
        public int CountActions() => actions.Count;
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();
        /// <summary>
        /// The label and MIME types are dropped here; Android keeps them as the clip's description.
        /// </summary>
        public ClipData(string label, string[] mimeTypes, Item item) { items.Add(item); }
        public int ItemCount => items.Count;
        public Item GetItemAt(int index) => items[index];
        public void AddItem(Item item) => items.Add(item);
        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri) { Uri = uri; }
            public Item(string text) { Text = text; }
            public Android.Net.Uri Uri { get; }
            public string Text { get; }
        }
    }
}
