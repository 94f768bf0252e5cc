/*
 * Shows an Android date picker dialog that opens on today's date and passes the chosen day to a
 * callback as a DateTime. Show attaches the dialog through the stored context's fragment manager,
 * and OnDateSet turns the picker's zero-based month back into a calendar month, so month 0 becomes
 * January.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Fragments
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static string TAG = "Selecione uma data";

        Context context;
        /// <summary>
        /// Defaults to an empty delegate so OnDateSet can call the handler even when the
        /// parameterless constructor was used.
        /// </summary>
        Action<DateTime> _dateSelectedHandler = delegate { };

        public DatePickerFragment()
        {
        }

        public DatePickerFragment(Context context, Action<DateTime> onDateSelected)
        {
            this.context = context;
            _dateSelectedHandler = onDateSelected;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            DateTime currently = DateTime.Now;
            
            DatePickerDialog dialog = new DatePickerDialog(context ?? Activity, this, currently.Year, currently.Month - 1, currently.Day);

            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, (month + 1), dayOfMonth);
            _dateSelectedHandler(selectedDate);
        }

        public virtual void Show()
        {
            Show(((Activity)context).FragmentManager, DatePickerFragment.TAG);
        }
    }
}
