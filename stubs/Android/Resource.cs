// Stand-in for Android.Resource (Mono.Android's android.R): the framework resource ids the code uses, with
// Android's numeric values (some are written as numbers in the code, e.g. 17367059, 17301632).
namespace Android
{
    /// <summary>
    /// Only the framework ids listed here are defined; Android's class has many more, and any other
    /// name does not compile.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Checkbox = 16908289, Content = 16908290, Empty = 16908292, Icon = 16908294, List = 16908298, Message = 16908299;
            public const int Text1 = 16908308, Text2 = 16908309, Title = 16908310, Button1 = 16908313, Button2 = 16908314, Button3 = 16908315;
            public const int Home = 16908332;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043, SimpleListItem2 = 17367044, SimpleListItemChecked = 17367045;
            public const int SimpleSpinnerItem = 17367048, SimpleSpinnerDropDownItem = 17367049, SimpleDropDownItem1Line = 17367050;
            public const int SimpleListItemSingleChoice = 17367055, SimpleListItemMultipleChoice = 17367056;
            public const int SelectDialogItem = 17367057, SelectDialogSingleChoice = 17367058, SelectDialogMultiChoice = 17367059;
        }

        public sealed class Drawable
        {
            public const int IcDialogAlert = 17301543, IcMenuAdd = 17301555, IcDialogInfo = 17301659, StatSysDataBluetooth = 17301632;
        }

        public sealed class String
        {
            public const int Cancel = 17039360, No = 17039369, Ok = 17039370, Yes = 17039379;
        }

        public sealed class Color
        {
            public const int White = 17170443, Black = 17170444, Transparent = 17170445;
            public const int HoloBlueLight = 17170450, HoloGreenLight = 17170452, HoloRedLight = 17170454;
        }
    }
}

namespace Android
{
    /// <summary>Stand-in for Android's Manifest.Permission names that the app asks for.</summary>
    public static class Manifest
    {
        /// <summary>
        /// Only these three permission names exist here, unlike Android's full list.
        /// </summary>
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string Camera = "android.permission.CAMERA";
        }
    }
}
