/*
 * Shows a toast whose text is a Portuguese heading for its kind (information, error, warning or
 * success) followed by the message. All four public methods pass to Mostra, which places the toast
 * by the given gravity with no offset. By default, errors and warnings stay on screen for the long
 * duration and information and success for the short one.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace PDVMobile.Utils
{
    /// <summary>
    /// Short messages as toasts, each kind with its own heading.
    /// </summary>
    public class ToastAlert
    {
        public static void Infor(Context context, string mensagem, GravityFlags gravity = GravityFlags.Bottom, ToastLength duracao = ToastLength.Short)
        {
            Mostra(context, "Informação: ", mensagem, gravity, duracao);
        }

        public static void error(Context context, string mensagem, GravityFlags gravity = GravityFlags.Bottom, ToastLength duracao = ToastLength.Long)
        {
            Mostra(context, "Erro: ", mensagem, gravity, duracao);
        }

        public static void warning(Context context, string mensagem, GravityFlags gravity = GravityFlags.Bottom, ToastLength duracao = ToastLength.Long)
        {
            Mostra(context, "Atenção: ", mensagem, gravity, duracao);
        }

        public static void success(Context context, string mensagem, GravityFlags gravity = GravityFlags.Bottom, ToastLength duracao = ToastLength.Short)
        {
            Mostra(context, "Sucesso: ", mensagem, gravity, duracao);
        }

        private static void Mostra(Context context, string titulo, string mensagem, GravityFlags gravity, ToastLength duracao)
        {
            var toast = Toast.MakeText(context, titulo + mensagem, duracao);
            // Both offsets are zero, so the toast sits where the gravity alone puts it.
            toast.SetGravity(gravity, 0, 0);
            toast.Show();
        }
    }
}
