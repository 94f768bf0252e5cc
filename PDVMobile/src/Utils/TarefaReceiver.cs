using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.Content;
using Newtonsoft.Json;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Hands the broadcasts of a screen's tasks (LocalBroadcastManager) to the screen. A one-shot
    /// receiver unregisters itself on its first broadcast; the others are unregistered by the
    /// screen that keeps them.
    /// </summary>
    public class TarefaReceiver : BroadcastReceiver
    {
        readonly Action<Intent> acao;
        readonly bool umaVez;

        TarefaReceiver(Action<Intent> acao, bool umaVez)
        {
            this.acao = acao;
            this.umaVez = umaVez;
        }

        public static TarefaReceiver Registra(Context context, bool umaVez, Action<Intent> acao, params string[] acoes)
        {
            var filtro = new IntentFilter(acoes[0]);
            for (int i = 1; i < acoes.Length; i++) filtro.AddAction(acoes[i]);
            var receiver = new TarefaReceiver(acao, umaVez);
            LocalBroadcastManager.GetInstance(context).RegisterReceiver(receiver, filtro);
            return receiver;
        }

        /// <summary>The list a task sends as JSON in its "result" extra; none reads as an empty list.</summary>
        public static List<T> Lista<T>(Intent intent)
        {
            return JsonConvert.DeserializeObject<List<T>>(intent.GetStringExtra("result") ?? "null") ?? new List<T>();
        }

        public override void OnReceive(Context context, Intent intent)
        {
            if (umaVez) LocalBroadcastManager.GetInstance(context).UnregisterReceiver(this);
            acao(intent);
        }
    }
}
