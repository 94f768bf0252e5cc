// Stand-in for the OneSignal push SDK (Com.OneSignal, Com.OneSignal.Abstractions; Android-only). The device's player id
// is the setting PDV_ONESIGNAL_PLAYER_ID, else a GUID made on first use and kept in the device's data folder; there is
// no push service here, so the push token is null. IdsAvailable calls back on a worker thread, as the SDK does.
using System;
using System.Threading.Tasks;

namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public interface IOneSignal
    {
        void IdsAvailable(IdsAvailableCallback idsAvailable);
    }
}

namespace Com.OneSignal
{
    using Com.OneSignal.Abstractions;

    public static class OneSignal
    {
        static readonly IOneSignal current = new Implementation();
        public static IOneSignal Current => current;

        sealed class Implementation : IOneSignal
        {
            public void IdsAvailable(IdsAvailableCallback idsAvailable)
            {
                if (idsAvailable == null) throw new ArgumentNullException(nameof(idsAvailable));
                var set = Environment.GetEnvironmentVariable("PDV_ONESIGNAL_PLAYER_ID");
                var id = !string.IsNullOrWhiteSpace(set) ? set.Trim() : AndroidStub.DeviceFiles.Persistent("onesignal_player_id", () => Guid.NewGuid().ToString());
                AndroidStub.UiLoop.StartWork(() =>
                {
                    try { idsAvailable(id, null); }
                    catch (Exception e) { Console.Error.WriteLine("OneSignal: IdsAvailable callback failed: " + e.Message); }
                });
            }
        }
    }
}
