/*
 * Reads and writes app settings in the default shared preferences, pairing each getter with a Put
 * method on the same key string. The print model and search size are stored as strings and parsed
 * on read, so their writers take strings, while the flags are stored as booleans. Every writer
 * uses Apply, which updates the in-memory values at once and saves them to disk in the background.
 * Reader and writer must use exactly the same key string, or the getter silently falls back to its
 * default.
 */
using Android.Content;
using Android.Preferences;
using System;

namespace PDVMobile.Utils
{
    public class PreferenceUtils
    {
        /// <summary>
        /// Returns 0 when nothing is saved, from the default "0". The value is saved as text by
        /// PutModeloImpressao, so a non-numeric string stored there makes Convert.ToInt32 throw
        /// FormatException here.
        /// </summary>
        public static int modeloImpressao(Context context)
        {

            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var val = defaultSharedPreferences.GetString("list_preference_impressao", "0");
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Returns 3 when unset. After PutSizePesquisa(context, "5") it returns 5, and a
        /// non-numeric stored value throws FormatException.
        /// </summary>
        public static int sizePesquisa(Context context)
        {

            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var val = defaultSharedPreferences.GetString("txtPesquisaSize", "3");
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Each boolean flag reads false until its Put method has written it.
        /// </summary>
        public static bool enableCCD(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetBoolean("enable_ccd", false);
        }

        public static bool enableHomologacao(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetBoolean("enable_homologacao", false);
        }

        public static bool enableModoOffLine(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetBoolean("enable_modoOffLine", false);
        }

        public static bool enablePrinterQrcode(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetBoolean("enable_printer_qrcode", false);
        }

        /// <summary>
        /// Returns an empty string when nothing has been saved.
        /// </summary>
        public static string cnpjCpf(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetString("txtCnpjCpf", "");
        }

        /// <summary>
        /// Returns the raw string given to PutVencimentoLicenca; no date parsing happens here.
        /// </summary>
        public static string vencimentoLicenca(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            return defaultSharedPreferences.GetString("txtVencimentoLicenca", "");
        }

        public static void PutVencimentoLicenca(Context context, string vencimento)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            // Because Apply updates memory before writing to disk, a read right after this in the
            // same process already sees the new value.
            var editor = defaultSharedPreferences.Edit();
            editor.PutString("txtVencimentoLicenca", vencimento);
            editor.Apply();
        }

        public static void PutSizePesquisa(Context context, string valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutString("txtPesquisaSize", valor);
            editor.Apply();
        }

        public static void PutCnpjCpf(Context context, string valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutString("txtCnpjCpf", valor);
            editor.Apply();
        }

        public static void PutCCD(Context context, bool valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutBoolean("enable_ccd", valor);
            editor.Apply();
        }

        public static void PutHomologacao(Context context, bool valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutBoolean("enable_homologacao", valor);
            editor.Apply();
        }

        public static void PutModoOffLine(Context context, bool valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutBoolean("enable_modoOffLine", valor);
            editor.Apply();
        }

        public static void PutPrinterQrcod(Context context, bool valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutBoolean("enable_printer_qrcode", valor);
            editor.Apply();
        }

        /// <summary>
        /// Takes a string because modeloImpressao parses the stored text. Passing "2" here makes
        /// modeloImpressao return 2.
        /// </summary>
        public static void PutModeloImpressao(Context context, string valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            editor.PutString("list_preference_impressao", valor);
            editor.Apply();
        }

        public static void PutUltimoUsuarioLogadoNome(Context context, string valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            // This key string must match the one read in UltimoUsuarioLogadoNome character for
            // character.
            editor.PutString("utlimo_usuario_logado", valor);
            editor.Apply();
        }

        public static string UltimoUsuarioLogadoNome(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return defaultSharedPreferences.GetString("utlimo_usuario_logado", string.Empty);
        }

        public static void PutUltimoUsuarioSupervisorLogadoNome(Context context, string valor)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);

            var editor = defaultSharedPreferences.Edit();
            // The name is saved in upper case, so "abc" is read back as "ABC". A null valor throws
            // before anything is written.
            editor.PutString("utlimo_usuario_supervisor_logado", valor.ToUpper());
            editor.Apply();
        }

        /// <summary>
        /// Reads the supervisor name saved by PutUltimoUsuarioSupervisorLogadoNome. It returns an
        /// empty string when none is saved.
        /// </summary>
        public static string UltimoUsuarioSupervisorLogadoNome(Context context)
        {
            var defaultSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return defaultSharedPreferences.GetString("utlimo_usuario_supervisor_logado", string.Empty);
        }
    }
}
