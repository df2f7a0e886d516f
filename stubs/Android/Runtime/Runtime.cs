// Stand-in for Android.Runtime (Mono.Android): the attribute on generated enum parameters and the resource id updater.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        // Library resource ids need no rebasing here: the app's Resource class is the only one.
        public static void UpdateIdValues() { }
    }
}
