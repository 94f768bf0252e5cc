/*
 * Shows a modal Android alert dialog with a fixed title picked by severity and a single Ok button.
 * The four public methods differ only in the title string, and all of them pass to
 * ToastAlertMenssage, which builds the dialog and shows it right away.
 */
using Android.Content;
using Android.Support.V7.App;

namespace PDVMobile.Utils
{
    public class AlertDialogUtil
    {
        public static void Infor(Context activity, string mensagem)
        {
            ToastAlertMenssage(activity, "Informação!", mensagem);
        }

        public static void error(Context activity, string mensagem)
        {
            ToastAlertMenssage(activity, "Error!", mensagem);
        }

        public static void warning(Context activity, string mensagem)
        {
            ToastAlertMenssage(activity, "Atenção!", mensagem);
        }

        public static void success(Context activity, string mensagem)
        {
            ToastAlertMenssage(activity, "Sucesso!", mensagem);
        }

        private static void ToastAlertMenssage(Context activity, string title, string mensagem)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(activity);
            builder.SetTitle(title);
            builder.SetMessage(mensagem);
            // The empty delegate gives the button no action of its own, so pressing Ok only closes
            // the dialog.
            builder.SetPositiveButton("Ok", delegate
            {
            });
            builder.Show();
        }
    }
}
