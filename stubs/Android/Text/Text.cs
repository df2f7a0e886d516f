// Stand-in for Android.Text and Android.Text.Method (Mono.Android): input types, the text change event of TextView,
// and the transformation method interface.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80, TextVariationVisiblePassword = 0x90,
        NumberVariationPassword = 0x10, NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000,
        TextFlagCapCharacters = 0x1000, TextFlagCapWords = 0x2000, TextFlagCapSentences = 0x4000, TextFlagMultiLine = 0x20000
    }

    public class TextChangedEventArgs : EventArgs
    {
    }
}
