// Java side of com.google.zxing.client.android.camera.CameraConfigurationUtils (bound by Com), run by the
// runtime stand-in: picks and sets camera parameters (focus, flash, exposure, fps, areas, scene, zoom, effect, preview
// size) from the values the parameters say they support, as the zxing helper does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Graphics;
using Android.Hardware;
using Java.Interop;

namespace JavaSide.Zxing
{
    [JavaClass("com/google/zxing/client/android/camera/CameraConfigurationUtils")]
    public static class CameraConfigurationUtils
    {
        const int MinPreviewPixels = 480 * 320;
        const double MaxAspectDistortion = 0.15;
        const float MaxExposureCompensation = 1.5f, MinExposureCompensation = 0.0f;
        const int AreaPer1000 = 400, MinFps = 10, MaxFps = 20;

        static string FindSettableValue(IList<string> supported, params string[] desired)
            => supported == null ? null : desired.FirstOrDefault(supported.Contains);

        public static void setFocus(Camera.Parameters parameters, bool autoFocus, bool disableContinuous, bool safeMode)
        {
            var supported = parameters.SupportedFocusModes;
            string focusMode = null;
            if (autoFocus)
                focusMode = safeMode || disableContinuous
                    ? FindSettableValue(supported, "auto")
                    : FindSettableValue(supported, "continuous-picture", "continuous-video", "auto");
            if (!safeMode && focusMode == null) focusMode = FindSettableValue(supported, "macro", "edof");
            if (focusMode != null && focusMode != parameters.FocusMode) parameters.FocusMode = focusMode;
        }

        public static void setTorch(Camera.Parameters parameters, bool on)
        {
            var supported = parameters.SupportedFlashModes;
            var flashMode = on ? FindSettableValue(supported, "torch", "on") : FindSettableValue(supported, "off");
            if (flashMode != null && flashMode != parameters.FlashMode) parameters.FlashMode = flashMode;
        }

        public static void setBestExposure(Camera.Parameters parameters, bool lightOn)
        {
            int min = parameters.MinExposureCompensation, max = parameters.MaxExposureCompensation;
            float step = parameters.ExposureCompensationStep;
            if ((min == 0 && max == 0) || step <= 0f) return;
            float target = lightOn ? MinExposureCompensation : MaxExposureCompensation;
            int steps = Math.Max(Math.Min((int)Math.Round(target / step, MidpointRounding.AwayFromZero), max), min);
            if (parameters.ExposureCompensation != steps) parameters.ExposureCompensation = steps;
        }

        public static void setBestPreviewFPS(Camera.Parameters parameters) => setBestPreviewFPS(parameters, MinFps, MaxFps);

        public static void setBestPreviewFPS(Camera.Parameters parameters, int minFPS, int maxFPS)
        {
            var ranges = parameters.SupportedPreviewFpsRange;
            var suitable = ranges?.FirstOrDefault(r => r[0] >= minFPS * 1000 && r[1] <= maxFPS * 1000);
            if (suitable == null) return;
            var current = new int[2];
            parameters.GetPreviewFpsRange(current);
            if (!current.SequenceEqual(suitable)) parameters.SetPreviewFpsRange(suitable[0], suitable[1]);
        }

        static IList<Camera.Area> MiddleArea() => new List<Camera.Area> { new Camera.Area(new Rect(-AreaPer1000, -AreaPer1000, AreaPer1000, AreaPer1000), 1) };

        public static void setFocusArea(Camera.Parameters parameters)
        {
            if (parameters.MaxNumFocusAreas > 0) parameters.FocusAreas = MiddleArea();
        }

        public static void setMetering(Camera.Parameters parameters)
        {
            if (parameters.MaxNumMeteringAreas > 0) parameters.MeteringAreas = MiddleArea();
        }

        public static void setVideoStabilization(Camera.Parameters parameters)
        {
            if (parameters.IsVideoStabilizationSupported && !parameters.VideoStabilization) parameters.VideoStabilization = true;
        }

        public static void setBarcodeSceneMode(Camera.Parameters parameters)
        {
            if (parameters.SceneMode == "barcode") return;
            var mode = FindSettableValue(parameters.SupportedSceneModes, "barcode");
            if (mode != null) parameters.SceneMode = mode;
        }

        /// <summary>Sets the zoom index whose ratio is closest to the target (ratios are in hundredths).</summary>
        public static void setZoom(Camera.Parameters parameters, double targetZoomRatio)
        {
            if (!parameters.IsZoomSupported) return;
            var ratios = parameters.ZoomRatios;
            if (ratios == null || ratios.Count == 0 || ratios.Count != parameters.MaxZoom + 1) return;
            double target = 100.0 * targetZoomRatio, best = double.PositiveInfinity;
            int zoom = 0;
            for (int i = 0; i < ratios.Count; i++)
                if (Math.Abs(ratios[i] - target) < best) { best = Math.Abs(ratios[i] - target); zoom = i; }
            if (parameters.Zoom != zoom) parameters.Zoom = zoom;
        }

        public static void setInvertColor(Camera.Parameters parameters)
        {
            if (parameters.ColorEffect == "negative") return;
            var effect = FindSettableValue(parameters.SupportedColorEffects, "negative");
            if (effect != null) parameters.ColorEffect = effect;
        }

        /// <summary>The exact screen size if supported, else the largest size of enough pixels whose aspect ratio is
        /// within 0.15 of the screen's, else the current preview size.</summary>
        public static Point findBestPreviewSizeValue(Camera.Parameters parameters, Point screenResolution)
        {
            Point Default()
            {
                var s = parameters.PreviewSize ?? throw new Java.Lang.IllegalStateException("Parameters contained no preview size!");
                return new Point(s.Width, s.Height);
            }
            var sizes = parameters.SupportedPreviewSizes;
            if (sizes == null) return Default();
            double screenAspect = screenResolution.X / (double)screenResolution.Y;
            Point largest = null;
            foreach (var s in sizes.OrderByDescending(s => s.Width * s.Height))
            {
                if (s.Width * s.Height < MinPreviewPixels) continue;
                bool portrait = s.Width < s.Height;
                int w = portrait ? s.Height : s.Width, h = portrait ? s.Width : s.Height;
                if (Math.Abs(w / (double)h - screenAspect) > MaxAspectDistortion) continue;
                if (w == screenResolution.X && h == screenResolution.Y) return new Point(s.Width, s.Height);
                largest ??= new Point(s.Width, s.Height);
            }
            return largest ?? Default();
        }

        public static string collectStats(Camera.Parameters parameters) => collectStats(parameters.Flatten());

        /// <summary>The device's build values, then the flattened parameters one per line, sorted.</summary>
        public static string collectStats(string flattenedParams)
        {
            var sb = new StringBuilder(1000);
            // Seven build values are written here, while the zxing helper also writes others, such
            // as CPU_ABI, DISPLAY, FINGERPRINT, PRODUCT, TAGS and VERSION.CODENAME.
            sb.Append("BOARD=").Append(Android.OS.Build.Board).Append('\n')
              .Append("BRAND=").Append(Android.OS.Build.Brand).Append('\n')
              .Append("DEVICE=").Append(Android.OS.Build.Device).Append('\n')
              .Append("MANUFACTURER=").Append(Android.OS.Build.Manufacturer).Append('\n')
              .Append("MODEL=").Append(Android.OS.Build.Model).Append('\n')
              .Append("VERSION.RELEASE=").Append(Android.OS.Build.VERSION.Release).Append('\n')
              .Append("VERSION.SDK_INT=").Append((int)Android.OS.Build.VERSION.SdkInt).Append('\n');
            if (flattenedParams != null)
            {
                var items = flattenedParams.Split(';');
                Array.Sort(items, StringComparer.Ordinal);
                foreach (var p in items) sb.Append(p).Append('\n');
            }
            return sb.ToString();
        }
    }
}
