// Stand-in for the Xamarin.Kotlin.StdLib binding's kotlin.jvm.internal.DefaultConstructorMarker,
// the marker parameter of Kotlin constructors with default arguments.
using System;
using Android.Runtime;

namespace Kotlin.Jvm.Internal
{
    [Register("kotlin/jvm/internal/DefaultConstructorMarker", DoNotGenerateAcw = true)]
    public sealed class DefaultConstructorMarker : Java.Lang.Object
    {
        internal DefaultConstructorMarker(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
