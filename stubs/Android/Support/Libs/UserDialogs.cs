// Stand-in for Acr.UserDialogs (the Android part of the cross-platform dialogs library): loading and progress dialogs
// shown as Android ProgressDialogs over the top activity, on the UI loop (callers may be on any thread).
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public enum MaskType { None = 1, Clear = 2, Black = 3, Gradient = 4 }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        int PercentComplete { get; set; }
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        static Func<Activity> topActivity;
        public static IUserDialogs Instance { get; set; } = new Implementation();

        /// <summary>As the library: tells it how to find the activity the dialogs go over.</summary>
        public static void Init(Func<Activity> topActivityFactory) => topActivity = topActivityFactory;
        public static void Init(Activity activity) => topActivity = () => activity;

        internal static Activity Top => topActivity?.Invoke() ?? AndroidStub.ActivityManager.Top;

        sealed class Implementation : IUserDialogs
        {
            IProgressDialog loading;

            /// <summary>
            /// maskType is ignored in this stub, and Loading and Progress show the same kind of
            /// dialog whatever mask is asked for. Acr.UserDialogs uses the mask type to choose what
            /// is drawn behind the dialog.
            /// </summary>
            public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
                => new Dialog(title, onCancel, cancelText ?? "Cancel", show, false);

            public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
                => new Dialog(title, onCancel, cancelText ?? "Cancel", show, true);

            public void ShowLoading(string title = null, MaskType? maskType = null)
            {
                loading?.Dispose();
                loading = Loading(title ?? "Loading", null, null, true, maskType);
            }

            public void HideLoading() { loading?.Dispose(); loading = null; }
        }

        sealed class Dialog : IProgressDialog
        {
            readonly Action onCancel;
            readonly string cancelText;
            readonly bool determinate;
            ProgressDialog dialog;
            string title;
            int percent;

            public Dialog(string title, Action onCancel, string cancelText, bool show, bool determinate)
            {
                this.title = title; this.onCancel = onCancel; this.cancelText = cancelText; this.determinate = determinate;
                if (show) Show();
            }

            public string Title { get => title; set { title = value; Ui(d => d.SetMessage(value)); } }

            public int PercentComplete
            {
                get => percent;
                set { percent = Math.Clamp(value, 0, 100); Ui(d => d.Progress = percent); }
            }

            public bool IsShowing { get; private set; }

            public void Show()
            {
                if (IsShowing) return;
                IsShowing = true;
                AndroidStub.UiLoop.RunOnUi(() =>
                {
                    var top = Top;
                    if (top == null) return;
                    dialog = new ProgressDialog(top);
                    dialog.SetMessage(title);
                    dialog.SetCancelable(false);
                    dialog.SetProgressStyle(determinate ? ProgressDialogStyle.Horizontal : ProgressDialogStyle.Spinner);
                    if (determinate) { dialog.Max = 100; dialog.Progress = percent; }
                    if (onCancel != null) dialog.SetButton(cancelText, (s, e) => onCancel());
                    dialog.Show();
                });
            }

            public void Hide()
            {
                if (!IsShowing) return;
                IsShowing = false;
                AndroidStub.UiLoop.RunOnUi(() => { dialog?.Dismiss(); dialog = null; });
            }

            void Ui(Action<ProgressDialog> a) => AndroidStub.UiLoop.RunOnUi(() => { if (dialog != null) a(dialog); });

            public void Dispose() => Hide();
        }
    }
}
