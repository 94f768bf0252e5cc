// Stand-in for Android.OS.Looper, Handler and Message (Mono.Android): one UI loop (AndroidStub.UiLoop);
// a Handler posts to it.
using System;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        Looper() { }
        public static Looper MainLooper => main;
        public static Looper MyLooper() => AndroidStub.UiLoop.IsUiThread ? main : null;
        /// <summary>
        /// This does nothing, so MyLooper() stays null on a worker thread. On Android, Prepare
        /// gives the calling thread its own looper, and calling it a second time on the same thread
        /// throws.
        /// </summary>
        public static void Prepare() { }
    }

    public class Message : Java.Lang.Object
    {
        public int What, Arg1, Arg2;
        public Java.Lang.Object Obj;
        public Handler Target { get; set; }
        public Bundle Data { get; set; } = new Bundle();
        public static Message Obtain() => new Message();
        public static Message Obtain(Handler h, int what) => new Message { Target = h, What = what };
        public static Message Obtain(Handler h, int what, int arg1, int arg2) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2 };
        public static Message Obtain(Handler h, int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = h, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
        public static Message Obtain(Handler h, int what, Java.Lang.Object obj) => new Message { Target = h, What = what, Obj = obj };
        /// <summary>
        /// A null Target does nothing here, unlike Android, which throws NullPointerException.
        /// </summary>
        public void SendToTarget() => Target?.SendMessage(this);
    }

    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;
        public Handler() { }
        /// <summary>
        /// The looper is ignored: every Handler posts to the one UI loop, unlike Android, where
        /// messages run on the given looper's thread.
        /// </summary>
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public Handler(Looper looper, Action<Message> handler) { callback = handler; }

        public virtual void HandleMessage(Message msg) => callback?.Invoke(msg);
        public virtual void DispatchMessage(Message msg) => HandleMessage(msg);

        public bool Post(Action action) { AndroidStub.UiLoop.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { AndroidStub.UiLoop.PostDelayed(action, delayMillis); return true; }
        public bool SendMessage(Message msg) { msg.Target = this; AndroidStub.UiLoop.Post(() => DispatchMessage(msg)); return true; }
        public bool SendMessageDelayed(Message msg, long delayMillis) { msg.Target = this; AndroidStub.UiLoop.PostDelayed(() => DispatchMessage(msg), delayMillis); return true; }
        public bool SendEmptyMessage(int what) => SendMessage(new Message { What = what });
        public bool SendEmptyMessageDelayed(int what, long delayMillis) => SendMessageDelayed(new Message { What = what }, delayMillis);
        public Message ObtainMessage() => new Message { Target = this };
        public Message ObtainMessage(int what) => new Message { Target = this, What = what };
        public Message ObtainMessage(int what, Java.Lang.Object obj) => new Message { Target = this, What = what, Obj = obj };
        public Message ObtainMessage(int what, int arg1, int arg2) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2 };
        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
        /// <summary>
        /// This removes nothing, so actions and messages already posted still run. On Android, it
        /// removes those queued with the token, and all of them when the token is null.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }
}
