// Stand-in for Android.Content.BroadcastReceiver and Android.Support.V4.Content.LocalBroadcastManager:
// receivers registered by action get the broadcast intents on the UI loop.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Content
{
    /// <summary>
    /// One shared manager keeps receivers with filters; a broadcast picks them by action and
    /// delivers on the UI loop, or at once when sent sync.
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
        /// <summary>
        /// Always false here, and the abort calls do nothing, unlike Android's ordered broadcasts.
        /// </summary>
        public bool IsOrderedBroadcast => false;
        public void AbortBroadcast() { }
        public void ClearAbortBroadcast() { }
    }
}

namespace Android.Support.V4.Content
{
    public class LocalBroadcastManager : Java.Lang.Object
    {
        static LocalBroadcastManager instance;
        static readonly object sync = new object();
        readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        LocalBroadcastManager() { }

        public static LocalBroadcastManager GetInstance(Context context) { lock (sync) return instance ??= new LocalBroadcastManager(); }
        internal static void Reset() { lock (sync) instance = null; }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (sync) receivers.Add((receiver, filter)); }
        public void UnregisterReceiver(BroadcastReceiver receiver) { lock (sync) receivers.RemoveAll(r => r.receiver == receiver); }

        /// <summary>Delivers on the UI loop to every receiver whose filter has the action; false when none has.</summary>
        public bool SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (sync) targets = receivers.Where(r => r.filter.HasAction(intent.Action)).Select(r => r.receiver).ToList();
            if (targets.Count == 0) return false;
            AndroidStub.UiLoop.Post(() =>
            {
                foreach (var r in targets)
                {
                    bool stillRegistered;
                    lock (sync) stillRegistered = receivers.Any(x => x.receiver == r);
                    if (stillRegistered) r.OnReceive(Android.App.Application.Context, intent);
                }
            });
            return true;
        }

        public void SendBroadcastSync(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (sync) targets = receivers.Where(r => r.filter.HasAction(intent.Action)).Select(r => r.receiver).ToList();
            foreach (var r in targets) r.OnReceive(Android.App.Application.Context, intent);
        }
    }
}
