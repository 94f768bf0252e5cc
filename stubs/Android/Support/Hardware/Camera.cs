// Stand-in for Android.Hardware.Camera.Parameters (Mono.Android), the settings object the zxing camera helper
// (CameraConfigurationUtils, Com) reads and sets. As on Android it is a map of string keys to string values
// ("focus-mode", "focus-mode-values", ...), with typed accessors over it; Flatten/Unflatten give the "k=v;k=v" form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Graphics;
using Android.Runtime;

namespace Android.Hardware
{
    [Register("android/hardware/Camera", DoNotGenerateAcw = true)]
    public class Camera : Java.Lang.Object
    {
        protected Camera(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public class Size : Java.Lang.Object
        {
            public int Width, Height;
            public Size(int width, int height) { Width = width; Height = height; }
            public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height;
            public override int GetHashCode() => Width * 32713 + Height;
            public override string ToString() => Width + "x" + Height;
        }

        public class Area : Java.Lang.Object
        {
            public Rect Rect;
            public int Weight;
            public Area(Rect rect, int weight) { Rect = rect; Weight = weight; }
        }

        [Register("android/hardware/Camera$Parameters", DoNotGenerateAcw = true)]
        public class Parameters : Java.Lang.Object
        {
            /// <summary>
            /// Keys are kept in ordinal sorted order, so Flatten lists them alphabetically, whereas
            /// Android keeps them in insertion order.
            /// </summary>
            readonly SortedDictionary<string, string> map = new SortedDictionary<string, string>(StringComparer.Ordinal);

            public Parameters() { }
            protected Parameters(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public string Get(string key) => map.TryGetValue(key, out var v) ? v : null;
            /// <summary>
            /// A missing or non-numeric value gives 0 here, whereas Android's getInt throws
            /// NumberFormatException.
            /// </summary>
            public int GetInt(string key) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
            public void Set(string key, string value)
            {
                // A key or value containing '=' or ';' throws here, whereas Android logs the error
                // and leaves the parameter unchanged. A null value removes the key here, where
                // Android throws NullPointerException.
                if (key.IndexOfAny(new[] { '=', ';' }) >= 0 || (value != null && value.IndexOfAny(new[] { '=', ';' }) >= 0))
                    throw new ArgumentException("key or value contains '=' or ';'");
                if (value == null) map.Remove(key); else map[key] = value;
            }
            public void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
            public void Remove(string key) => map.Remove(key);

            public string Flatten() => string.Join(";", map.Select(kv => kv.Key + "=" + kv.Value));
            public void Unflatten(string flattened)
            {
                map.Clear();
                foreach (var kv in (flattened ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    var p = kv.Split('=', 2);
                    if (p.Length == 2) map[p[0]] = p[1];
                }
            }

            IList<string> List(string key) => Get(key)?.Split(',') ?? (IList<string>)null;
            bool Flag(string key) => Get(key) == "true";

            public string FocusMode { get => Get("focus-mode"); set => Set("focus-mode", value); }
            public IList<string> SupportedFocusModes => List("focus-mode-values");
            public string FlashMode { get => Get("flash-mode"); set => Set("flash-mode", value); }
            public IList<string> SupportedFlashModes => List("flash-mode-values");
            public string SceneMode { get => Get("scene-mode"); set => Set("scene-mode", value); }
            public IList<string> SupportedSceneModes => List("scene-mode-values");
            public string ColorEffect { get => Get("effect"); set => Set("effect", value); }
            public IList<string> SupportedColorEffects => List("effect-values");

            public int ExposureCompensation { get => GetInt("exposure-compensation"); set => Set("exposure-compensation", value); }
            public int MinExposureCompensation => GetInt("min-exposure-compensation");
            public int MaxExposureCompensation => GetInt("max-exposure-compensation");
            public float ExposureCompensationStep => float.TryParse(Get("exposure-compensation-step"), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
            public bool IsAutoExposureLockSupported => Flag("auto-exposure-lock-supported");
            public bool AutoExposureLock { get => Flag("auto-exposure-lock"); set => Set("auto-exposure-lock", value ? "true" : "false"); }
            public bool IsAutoWhiteBalanceLockSupported => Flag("auto-whitebalance-lock-supported");
            public bool AutoWhiteBalanceLock { get => Flag("auto-whitebalance-lock"); set => Set("auto-whitebalance-lock", value ? "true" : "false"); }
            public bool IsVideoStabilizationSupported => Flag("video-stabilization-supported");
            public bool VideoStabilization { get => Flag("video-stabilization"); set => Set("video-stabilization", value ? "true" : "false"); }
            public void SetRecordingHint(bool hint) => Set("recording-hint", hint ? "true" : "false");

            public bool IsZoomSupported => Flag("zoom-supported");
            public int MaxZoom => GetInt("max-zoom");
            public int Zoom { get => GetInt("zoom"); set => Set("zoom", value); }
            /// <summary>Zoom ratios in hundredths ("zoom-ratios": 100,150,...).</summary>
            public IList<int> ZoomRatios => List("zoom-ratios")?.Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToList();

            public int MaxNumFocusAreas => GetInt("max-num-focus-areas");
            public int MaxNumMeteringAreas => GetInt("max-num-metering-areas");
            public IList<Area> FocusAreas { get => Areas("focus-areas"); set => SetAreas("focus-areas", value); }
            public IList<Area> MeteringAreas { get => Areas("metering-areas"); set => SetAreas("metering-areas", value); }

            void SetAreas(string key, IList<Area> areas)
                => Set(key, areas == null || areas.Count == 0 ? "(0,0,0,0,0)" :
                    string.Join(",", areas.Select(a => $"({a.Rect.Left},{a.Rect.Top},{a.Rect.Right},{a.Rect.Bottom},{a.Weight})")));

            IList<Area> Areas(string key)
            {
                var v = Get(key);
                if (v == null || v == "(0,0,0,0,0)") return null;
                return v.Split("),(").Select(p => p.Trim('(', ')').Split(',').Select(int.Parse).ToArray())
                        .Select(n => new Area(new Rect(n[0], n[1], n[2], n[3]), n[4])).ToList();
            }

            public Size PreviewSize
            {
                get { var s = Sizes("preview-size"); return s?.FirstOrDefault(); }
            }
            public void SetPreviewSize(int width, int height) => Set("preview-size", width + "x" + height);
            public IList<Size> SupportedPreviewSizes => Sizes("preview-size-values");

            IList<Size> Sizes(string key)
                => Get(key)?.Split(',').Select(s => s.Split('x')).Select(p => new Size(int.Parse(p[0]), int.Parse(p[1]))).ToList();

            /// <summary>"preview-fps-range" is "min,max" (frames per second times 1000).</summary>
            public void GetPreviewFpsRange(int[] range)
            {
                if (range == null || range.Length != 2) throw new ArgumentException("range must be an array with two elements.");
                var p = Get("preview-fps-range")?.Split(',');
                if (p?.Length == 2) { range[0] = int.Parse(p[0]); range[1] = int.Parse(p[1]); }
            }
            public void SetPreviewFpsRange(int min, int max) => Set("preview-fps-range", min + "," + max);
            /// <summary>"preview-fps-range-values" is "(min,max),(min,max)".</summary>
            public IList<int[]> SupportedPreviewFpsRange
                => Get("preview-fps-range-values")?.Split("),(").Select(r => r.Trim('(', ')').Split(',').Select(int.Parse).ToArray()).ToList();
        }
    }
}
