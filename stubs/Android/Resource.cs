// Stand-in for Android.Resource (Mono.Android): the ids of Android's own layouts and views that the app and the
// adapters use; the layout inflater builds these layouts itself.
namespace Android
{
    public sealed class Resource
    {
        Resource() { }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItem2 = 17367044;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
        }

        public static class Id
        {
            public const int Empty = 16908292;
            public const int List = 16908298;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
        }
    }
}
