// Stand-in for Android.OS.AsyncTask (Mono.Android): OnPreExecute, OnProgressUpdate and OnPostExecute run on
// the UI loop, RunInBackground on a worker thread; the host waits for running tasks before printing.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum AsyncTaskStatus { Pending, Running, Finished }

    public abstract class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        volatile bool cancelled;
        public AsyncTaskStatus Status { get; private set; } = AsyncTaskStatus.Pending;
        public bool IsCancelled => cancelled;

        protected virtual void OnPreExecute() { }
        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPostExecute(TResult result) { }
        protected virtual void OnProgressUpdate(params TProgress[] values) { }
        protected virtual void OnCancelled() { }
        protected virtual void OnCancelled(TResult result) => OnCancelled();

        protected void PublishProgress(params TProgress[] values)
        {
            if (!cancelled) AndroidStub.UiLoop.Post(() => OnProgressUpdate(values));
        }

        /// <summary>
        /// mayInterruptIfRunning is ignored here, so a running RunInBackground is never
        /// interrupted, unlike Android, where true interrupts the worker thread; a second call also
        /// returns true here, where Android returns false.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning)
        {
            if (Status == AsyncTaskStatus.Finished) return false;
            cancelled = true;
            return true;
        }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            // A second call throws InvalidOperationException in this stub, unlike Android, which
            // throws IllegalStateException with this message.
            if (Status != AsyncTaskStatus.Pending) throw new InvalidOperationException("Cannot execute task: the task is already " + (Status == AsyncTaskStatus.Running ? "running." : "finished."));
            Status = AsyncTaskStatus.Running;
            AndroidStub.UiLoop.RunOnUi(() =>
            {
                OnPreExecute();
                AndroidStub.UiLoop.StartWork(() =>
                {
                    TResult result = default;
                    Exception error = null;
                    try { result = RunInBackground(@params); }
                    catch (Exception e) { error = e; }
                    AndroidStub.UiLoop.Post(() =>
                    {
                        Status = AsyncTaskStatus.Finished;
                        if (error != null) throw new AggregateException("AsyncTask.RunInBackground failed", error);
                        if (cancelled) OnCancelled(result); else OnPostExecute(result);
                    });
                });
            });
            return this;
        }

        public TResult GetResult() => throw new NotSupportedException();
    }

    public abstract class AsyncTask : AsyncTask<Java.Lang.Object, Java.Lang.Object, Java.Lang.Object>
    {
        public static void Execute(Action action) => AndroidStub.UiLoop.StartWork(action);
    }
}
