// Stand-ins for namespaces of Xamarin.Android that the app imports (using Java.Math; using Java.Util.Concurrent;)
// but whose members it does not call: one type of each real namespace, with no members, so the imports resolve.
namespace Java.Math
{
    [Android.Runtime.Register("java/math/BigDecimal", DoNotGenerateAcw = true)]
    public class BigDecimal : Java.Lang.Object { }
}

namespace Java.Util.Concurrent
{
    [Android.Runtime.Register("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
    public abstract class TimeUnit : Java.Lang.Enum
    {
        protected TimeUnit(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
