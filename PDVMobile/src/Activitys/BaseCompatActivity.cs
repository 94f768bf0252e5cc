using Android.Support.V7.App;
using Android.Views;

namespace PDVMobile.Activitys
{
    /// <summary>
    /// Base of the screens that show one layout with the up button: SetConteViewBase shows the layout
    /// (once, when it is not already shown), and the up button closes the screen.
    /// </summary>
    public class BaseCompatActivity : AppCompatActivity
    {
        int layoutBase;

        protected void SetConteViewBase(int layoutResID)
        {
            if (layoutBase == layoutResID && ContentView != null) return;
            if (layoutBase != 0 || ContentView == null) SetContentView(layoutResID);
            layoutBase = layoutResID;
            SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
