// Stand-in for Android.App.Application (Mono.Android): the one application context.
using System;
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application instance;
        public Application() { }
        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// Created on first use here, not by the system at start.
        /// </summary>
        internal static Application Instance => instance ??= new Application();
        public static Context Context => Instance;
        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
        internal static void Reset() => instance = null;
    }
}
