// Stand-in for Android.Text and Android.Text.Method (Mono.Android): input types, the text change events of TextView,
// the editable text they carry, and the password transformation.
using System;
using System.Collections.Generic;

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

    public interface IEditable : Java.Lang.ICharSequence { }

    sealed class Editable : Java.Lang.Object, IEditable
    {
        readonly string text;
        public Editable(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text; Start = start; BeforeCount = before; AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod { }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}
