// Stand-in for Android.Net.ConnectivityManager and NetworkInfo (Mono.Android): the active network is this machine's:
// connected when an interface other than loopback is up; its type is Wifi for a wireless interface, else Ethernet.
// PDV_NETWORK=none|wifi|mobile forces the answer (a device without network, on Wi-Fi or on mobile data).
using System;
using System.Linq;
using Android.Runtime;
using NI = System.Net.NetworkInformation;

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    [Register("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                var forced = Environment.GetEnvironmentVariable("PDV_NETWORK")?.Trim().ToLowerInvariant();
                switch (forced)
                {
                    case "none": return null;
                    case "wifi": return new NetworkInfo(ConnectivityType.Wifi, true);
                    case "mobile": return new NetworkInfo(ConnectivityType.Mobile, true);
                }
                var up = NI.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == NI.OperationalStatus.Up && n.NetworkInterfaceType != NI.NetworkInterfaceType.Loopback).ToList();
                if (up.Count == 0) return null;
                bool wifi = up.Any(n => n.NetworkInterfaceType == NI.NetworkInterfaceType.Wireless80211);
                return new NetworkInfo(wifi ? ConnectivityType.Wifi : ConnectivityType.Ethernet, true);
            }
        }
    }

    [Register("android/net/NetworkInfo", DoNotGenerateAcw = true)]
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, bool connected) { Type = type; IsConnected = connected; }
        public ConnectivityType Type { get; }
        public bool IsConnected { get; }
        public override string ToString() => $"[type: {Type.ToString().ToUpperInvariant()}, state: {(IsConnected ? "CONNECTED" : "DISCONNECTED")}]";
    }
}
