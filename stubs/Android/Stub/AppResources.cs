// Part of the Android stand-in (no Android counterpart): the app's resources at run time. Ids come from the
// app's generated Resource class (by reflection); strings, colours and arrays from its Resources/values;
// package name and version from Properties/AndroidManifest.xml. The generated class's assembly carries the
// folder's path (AssemblyMetadata "AndroidResourcesDir", written by Resource.targets); PDV_APP_RESOURCES
// overrides it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace AndroidStub
{
    public static class AppResources
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();       // "kind/name" -> id
        static readonly Dictionary<int, (string kind, string name)> names = new Dictionary<int, (string, string)>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string> colors = new Dictionary<string, string>();
        static readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();

        public static Assembly App { get; private set; }
        public static string ResourcesDir { get; private set; }
        public static string PackageName { get; private set; } = "com.example.app";
        public static string VersionName { get; private set; } = "1.0";
        public static int VersionCode { get; private set; } = 1;
        public static string AppLabel { get; private set; }

        static AppResources() { AddClass(typeof(Android.Resource), "android:"); }

        /// <summary>Loads the ids of the app assembly's Resource class and the files of its Resources folder.</summary>
        public static void Load(Assembly app)
        {
            App = app;
            var meta = app.GetCustomAttributes<AssemblyMetadataAttribute>().ToDictionary(a => a.Key, a => a.Value);
            var resType = meta.TryGetValue("AndroidResourceClass", out var rc) ? app.GetType(rc)
                : app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            if (resType != null) AddClass(resType, "");
            var dir = Environment.GetEnvironmentVariable("PDV_APP_RESOURCES");
            if (string.IsNullOrEmpty(dir)) meta.TryGetValue("AndroidResourcesDir", out dir);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) dir = Path.Combine(Path.GetDirectoryName(app.Location) ?? ".", "Resources");
            ResourcesDir = dir;
            foreach (var f in Directory.Exists(Path.Combine(dir, "values")) ? Directory.GetFiles(Path.Combine(dir, "values"), "*.xml") : new string[0])
                LoadValues(f);
            var manifest = Path.Combine(Path.GetDirectoryName(dir) ?? ".", "Properties", "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                XNamespace a = "http://schemas.android.com/apk/res/android";
                var root = XDocument.Load(manifest).Root;
                PackageName = (string)root.Attribute("package") ?? PackageName;
                VersionName = (string)root.Attribute(a + "versionName") ?? VersionName;
                VersionCode = int.TryParse((string)root.Attribute(a + "versionCode"), out var vc) ? vc : VersionCode;
                var label = (string)root.Element("application")?.Attribute(a + "label");
                AppLabel = label != null ? ResolveText(label) : null;
            }
        }

        static void AddClass(Type res, string prefix)
        {
            foreach (var nested in res.GetNestedTypes())
            {
                var kind = nested.Name.ToLowerInvariant();
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)f.GetValue(null);
                    var name = prefix == "" ? f.Name : prefix + ToSnake(f.Name, kind == "layout");
                    ids[kind + "/" + name] = id;
                    if (!names.ContainsKey(id)) names[id] = (kind, name);
                }
            }
        }

        // Framework names: SimpleListItem1 -> simple_list_item_1 (layouts), Text1 -> text1 (ids).
        static string ToSnake(string pascal, bool digitsApart) => string.Concat(pascal.Select((c, i) =>
            char.IsUpper(c) ? (i > 0 ? "_" : "") + char.ToLowerInvariant(c)
            : char.IsDigit(c) && digitsApart && i > 0 && char.IsLetter(pascal[i - 1]) ? "_" + c : c.ToString()));

        static void LoadValues(string file)
        {
            XElement root;
            // A values file that fails to parse is skipped without an error.
            try { root = XDocument.Load(file).Root; } catch (Exception) { return; }
            foreach (var e in root.Elements())
            {
                var name = (string)e.Attribute("name");
                if (name == null) continue;
                switch (e.Name.LocalName)
                {
                    // Only string, color, array, string-array and string items are read here.
                    // Dimen, bool, integer and plurals entries are ignored.
                    case "string": strings[name] = Unescape(e.Value); break;
                    case "color": colors[name] = e.Value.Trim(); break;
                    case "string-array": case "array": arrays[name] = e.Elements("item").Select(i => ResolveText(Unescape(i.Value))).ToArray(); break;
                    case "item" when (string)e.Attribute("type") == "string": strings[name] = Unescape(e.Value); break;
                }
            }
        }

        static string Unescape(string s) => s.Trim().Trim('"').Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        public static int Id(string kind, string name) => ids.TryGetValue(kind + "/" + name, out var id) ? id : 0;

        /// <summary>"@+id/x", "@id/x", "@string/x", "@android:id/text1" -> the id (0 when unknown).</summary>
        public static int Resolve(string reference)
        {
            if (string.IsNullOrEmpty(reference) || reference[0] != '@') return 0;
            var r = reference.Substring(1).TrimStart('+');
            var android = r.StartsWith("android:");
            if (android) r = r.Substring(8);
            var slash = r.IndexOf('/');
            if (slash < 0) return 0;
            return Id(r.Substring(0, slash), (android ? "android:" : "") + r.Substring(slash + 1));
        }

        /// <summary>The resource name of an id ("name" for app ids, "android:name" for framework ids), or null.</summary>
        public static string NameOf(int id) => names.TryGetValue(id, out var n) ? n.name : null;
        public static string KindOf(int id) => names.TryGetValue(id, out var n) ? n.kind : null;

        /// <summary>
        /// An unknown id gives null here, where Android throws NotFoundException. Framework strings
        /// other than ok, cancel, yes and no give null, and those four are always English.
        /// </summary>
        public static string GetString(int id) => !names.TryGetValue(id, out var n) ? null
            : strings.TryGetValue(n.name, out var s) ? ResolveText(s)
            : n.name switch { "android:ok" => "OK", "android:cancel" => "Cancel", "android:yes" => "Yes", "android:no" => "No", _ => null };
        /// <summary>
        /// An unknown id or a missing array gives an empty array here, where Android throws.
        /// </summary>
        public static string[] GetStringArray(int id) => names.TryGetValue(id, out var n) && arrays.TryGetValue(n.name, out var a) ? a : new string[0];

        /// <summary>A text attribute's value: "@string/x" resolved, anything else as written.</summary>
        public static string ResolveText(string value)
        {
            if (value == null || !value.StartsWith("@string/")) return value;
            return strings.TryGetValue(value.Substring(8), out var s) ? ResolveText(s) : value;
        }

        /// <summary>The ARGB value of a colour resource (app or framework), following @color/ references.</summary>
        public static int GetColor(int id)
        {
            var n = NameOf(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return ParseColor(colors.TryGetValue(n, out var v) ? v : FrameworkColor(n));
        }

        /// <summary>
        /// Only these framework colours are known here. Any other framework colour throws, even one
        /// Android defines.
        /// </summary>
        static string FrameworkColor(string n) => n switch
        {
            "android:white" => "#ffffff", "android:black" => "#000000", "android:transparent" => "#00000000",
            "android:holo_red_light" => "#ffff4444", "android:holo_green_light" => "#ff99cc00", "android:holo_blue_light" => "#ff33b5e5",
            "android:holo_orange_light" => "#ffffbb33", "android:darker_gray" => "#aaa",
            _ => throw new Android.Content.Res.Resources.NotFoundException("Color resource " + n)
        };

        public static int ParseColor(string v)
        {
            if (v.StartsWith("@color/")) return colors.TryGetValue(v.Substring(7), out var r) ? ParseColor(r) : throw new Android.Content.Res.Resources.NotFoundException(v);
            if (v.StartsWith("@android:color/")) return ParseColor(FrameworkColor("android:" + v.Substring(15)));
            var h = v.TrimStart('#');
            // Short forms expand each digit, and six digits get an opaque alpha: "#aaa" becomes
            // "aaaaaa", then "ffaaaaaa".
            if (h.Length == 3 || h.Length == 4) h = string.Concat(h.Select(c => new string(c, 2)));
            if (h.Length == 6) h = "ff" + h;
            return unchecked((int)uint.Parse(h, NumberStyles.HexNumber));
        }

        public static Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var n = NameOf(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            // Nothing is loaded here: the drawable only carries the resource's name.
            return new ResourceDrawable(n);
        }

        /// <summary>The file of a layout or menu resource.</summary>
        public static string XmlFile(string kind, int id)
        {
            var n = NameOf(id);
            if (n == null) throw new Android.Content.Res.Resources.NotFoundException(kind + " resource ID #0x" + id.ToString("x"));
            var f = Path.Combine(ResourcesDir ?? "", kind, n + ".xml");
            if (!File.Exists(f)) throw new Android.Content.Res.Resources.NotFoundException("File res/" + kind + "/" + n + ".xml from " + kind + " resource ID #0x" + id.ToString("x"));
            return f;
        }
    }

    /// <summary>A drawable taken from a resource: it keeps the resource's name (the host prints it).</summary>
    public class ResourceDrawable : Android.Graphics.Drawables.Drawable
    {
        public ResourceDrawable(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }
}
