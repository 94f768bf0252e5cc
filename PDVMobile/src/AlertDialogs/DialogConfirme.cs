/*
 * Builds the app's confirmation dialogs for confirming an action, leaving the app, backing up,
 * going back, printing and picking items, all on the Context passed in. Each dialog acts through
 * one of a few channels: a local broadcast (ADD_UP_PEDIDO, BACKUP), the overridable executConfirm
 * hook, finishing the Activity or killing the process, or the ClickedEventArgs event. The context
 * is the only state the methods share. Several handlers cast it to Activity, so those dialogs need
 * an Activity as their context. The exit path runs ShowExitApp, then optionally
 * ShowRealizarBackup, which either starts the backup upload or ends the process.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using ForcaDeVendas.Dominio.ModelDefaultApp;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using PDVMobile.Activitys;
using PDVMobile.Adapters;
using PDVMobile.AsyncTasks;
using PDVMobile.Helpers;
using PDVMobile.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDVMobile.AlertDialogs
{
    public class DialogConfirme
    {
        /// <summary>
        /// Used for every builder and for LocalBroadcastManager; the exit, backup and return
        /// dialogs cast it to Activity, which throws InvalidCastException when it is any other
        /// Context.
        /// </summary>
        private readonly Context context;

        /// <summary>
        /// Raised only by the FiltroQuery overload of SelectDropDownItem after Ok, with an
        /// FvEventArgs whose valor is the updated list.
        /// </summary>
        public EventHandler ClickedEventArgs { get; set; }

        public DialogConfirme(Context context)
        {
            this.context = context;
        }

        public void Show()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Confirme");
            // Not cancelable: the back key and taps outside do not close it, so the user must
            // choose one of the two buttons.
            builder.SetCancelable(false);

            builder.SetNegativeButton("Cancelar", delegate (object senderAlert, DialogClickEventArgs args)
            {
                // Cancel takes no action; the AlertDialog closes itself after any button click.
                return;
            });

            builder.SetPositiveButton("Ok", delegate (object c, DialogClickEventArgs e)
            {
                // Ok sends only the ADD_UP_PEDIDO action, with no extras, to receivers registered
                // in this process through LocalBroadcastManager.
                var intent = new Intent("ADD_UP_PEDIDO");
                LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
            });

            var alert = builder.Show();
        }

        public void ShowConfirme()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Confirme");
            builder.SetCancelable(false);

            builder.SetNegativeButton("Cancelar", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Ok", delegate (object c, DialogClickEventArgs e)
            {
                // The base executConfirm does nothing, so Ok has an effect only in a subclass that
                // overrides it.
                executConfirm();
            });

            var alert = builder.Show();
        }

        public bool ShowConfirme(string mensagem)
        {
            bool retorno = false;
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Confirme");
            builder.SetCancelable(false);
            builder.SetMessage(mensagem);

            builder.SetNegativeButton("Cancelar", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Ok", delegate (object c, DialogClickEventArgs e)
            {
                retorno = true;
            });

            var alert = builder.Show();

            return retorno;
        }

        /// <summary>
        /// Hook run by ShowConfirme() on Ok; empty here.
        /// </summary>
        public virtual void executConfirm() { }

        public void ShowExitApp(bool realizarBackup = false)
        {
            // Declared before the handlers so the Sim handler can capture it; Show at the end
            // assigns it before any click can run, so it is set when Dismiss is called.
            AlertDialog alertDialog = null;
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Deseja realmente sair do aplicativo?");
            builder.SetCancelable(false);

            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Sim", delegate (object senderAlert, DialogClickEventArgs args)
            {
                // With realizarBackup the exit question is closed and the backup question takes
                // over, and that dialog also ends the app; otherwise the activity finishes, the
                // task goes to the back and the process is killed.
                if (realizarBackup)
                {
                    alertDialog.Dismiss();
                    ShowRealizarBackup();
                }
                else
                {
                    ((Activity)context).Finish();
                    ((Activity)context).MoveTaskToBack(true);
                    // Killing the app's own pid ends the whole process, not just this activity.
                    global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                }
            });

            alertDialog = builder.Show();
        }

        public void ShowRealizarBackup()
        {

            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Deseja realizar backup?");
            builder.SetCancelable(false);

            // Declining the backup ends the app the same way ShowExitApp does.
            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                ((Activity)context).Finish();
                ((Activity)context).MoveTaskToBack(true);
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            });

            builder.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                // Stops the screen from rotating while the backup runs, since a rotation would
                // recreate the activity that context refers to.
                OrientationUtil.LockOrientation((Activity)context);
                // A new receiver replaces whatever MainActivity.receiver held and is registered
                // for BACKUP before the uploader starts; the uploader gets the same action string.
                MainActivity.receiver = new MainActivity.FimBackUpReceiver();
                LocalBroadcastManager.GetInstance(context).RegisterReceiver(MainActivity.receiver, new IntentFilter("BACKUP"));
                new BackupPdvErpDbUploader("BACKUP", context).Execute();
            });

            var alert = builder.Show();
        }

        /// <summary>
        /// Cancelable by default, and the buttons are the reverse of the parameterless overload:
        /// Não finishes the activity and Sim stays.
        /// </summary>
        public void ShowReturnApp(string mensagem)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(mensagem);

            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                ((Activity)context).Finish();
                return;
            });

            builder.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                return;
            });

            var alert = builder.Show();
        }

        public void ShowReturnApp()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Deseja realmente retornar?");
            builder.SetCancelable(false);

            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                ((Activity)context).Finish();
            });

            var alert = builder.Show();
        }

        public void ShowReturnApp(Pedido pedido)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Deseja realmente retornar?");
            builder.SetCancelable(false);

            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                using (ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao dao = new ForcaDeVendas.Dominio.PDVMobile.Dao.PedidoDao())
                {
                    // The stored order is deleted only when it exists and has no items:
                    // itensPedido null or with Count 0 is deleted, while an order with 3 items is
                    // kept. The global current order is cleared at 217 in either case.
                    if (pedido != null && (pedido.itensPedido == null || pedido.itensPedido.Count == 0))
                    {
                        // Blocks on Result so the delete finishes before the activity closes.
                        bool res = dao.DeleteAsync(pedido).Result;
                        ForcaDeVendas.Dominio.Helpers.Configuracoes.pedido = null;
                    }
                }
                ForcaDeVendas.Dominio.Helpers.Configuracoes.pedido = null;
                ((Activity)context).Finish();
            });

            var alert = builder.Show();
        }

        public void ImprimirPedido(Pedido pedido)
        {
            // With no printer configured, no dialog is shown at all.
            if (!ForcaDeVendas.Dominio.Helpers.Configuracoes.impressora) return;

            AlertDialog.Builder builder = new AlertDialog.Builder(context);

            builder.SetTitle("Deseja imprimir esse pedido?");
            builder.SetCancelable(false);

            builder.SetNegativeButton("Não", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });

            builder.SetPositiveButton("Sim", delegate (object c, DialogClickEventArgs e)
            {
                new NexgoPrintPedido(context, pedido).Imprimir();
            });

            var alert = builder.Show();
        }


        /// <summary>
        /// Entry for the Spinner overload of SelectDropDownItem; its selected flag is changed in
        /// place on the caller's objects.
        /// </summary>
        public class MultiChoice
        {
            public int id { get; set; }
            public string nome { get; set; }
            public Boolean selected { get; set; }
        }

        public void SelectDropDownItem(string title, List<MultiChoice> listItens)
        {
            LayoutInflater factory = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);

            alert.SetTitle("Selecione um funcionário");

            LinearLayout linearLayout = new LinearLayout(context);
            Android.Widget.FrameLayout.LayoutParams param = new Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            param.SetMargins(0, 0, 0, 0);
            linearLayout.LayoutParameters = param;

            Spinner input = new Spinner(context);
            input.LayoutParameters = param;
            linearLayout.AddView(input);

            List<string> itens = new List<string>();
            // The names are added in list order, so Spinner position i maps back to listItens[i]
            // in the handler.
            listItens.ForEach(r =>
            {
                itens.Add(r.nome);
            });

            var adapter = new ArrayAdapter<string>(context, 17367059, itens);
            input.Adapter = adapter;

            alert.SetView(linearLayout);

            input.ItemSelected += (sender, e) =>
            {
                var m = listItens[e.Position];
                // Each selection event flips the flag of the item at that position, so choosing
                // the same position twice leaves it as it started.
                m.selected = !m.selected;
            };

            // Ok has nothing to copy back, because the selections were already written to
            // listItens as they were made.
            alert.SetPositiveButton("Ok", delegate (object senderAlert, DialogClickEventArgs args)
            {

            });

            var dialog = alert.Create();
            alert.Show();
        }

        /// <summary>
        /// Unlike the Spinner overload, this works on copies in a ListView with CheckedAdapter and
        /// writes them back to listItens only on Ok, so closing the dialog any other way leaves the
        /// caller's list unchanged.
        /// </summary>
        public void SelectDropDownItem(string title, List<ForcaDeVendas.Dominio.ModelDefaultApp.FiltroQuery> listItens)
        {
            LayoutInflater factory = LayoutInflater.From(context);
            AlertDialog.Builder alert = new AlertDialog.Builder(context);

            alert.SetTitle("Selecione um funcionário");

            LinearLayout linearLayout = new LinearLayout(context);
            Android.Widget.FrameLayout.LayoutParams param = new Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            param.SetMargins(0, 0, 0, 0);
            linearLayout.LayoutParameters = param;

            ListView input = new ListView(context);
            input.LayoutParameters = param;
            linearLayout.AddView(input);

            List<DataModelChecked> itens = new List<DataModelChecked>();

            for (int i = 0; i < listItens.Count; i++)
            {
                var Item = listItens[i];
                itens.Add(new DataModelChecked()
                {
                    codigo = Math.Abs(Item.Nome.GetHashCode()),
                    nome = Item.Nome,
                    selecionado = Item.selecionado,
                });
            };

            var adapter = new CheckedAdapter(context, itens);
            input.Adapter = adapter;

            alert.SetView(linearLayout);

            alert.SetPositiveButton("Ok", delegate (object senderAlert, DialogClickEventArgs args)
            {
                foreach (var item in listItens)
                {
                    // Copies are matched back by name: SingleOrDefault throws if two copies share
                    // a name, and returns null if none match.
                    var change = itens.SingleOrDefault(r => r.nome == item.Nome);
                    item.selecionado = change.selecionado;
                }

                // The event is raised only when a handler is attached.
                ClickedEventArgs?.Invoke(this, new FvEventArgs() { valor = listItens });
            });

            var dialog = alert.Create();
            alert.Show();
        }
    }
}
