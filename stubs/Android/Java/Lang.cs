// Stand-in for Java.Lang (Mono.Android): Object as the base of the bound classes, Class for type names, ICharSequence and String.
using System;
using System.Linq;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Releases nothing here; in Mono.Android, Dispose also frees the object's reference to its
        /// Java peer.
        /// </summary>
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }

        // A Java array holding .NET objects, as Filter results carry them.
        public static Object FromArray<T>(T[] value) => new JavaArray { Items = value.Cast<object>().ToArray() };
        public T[] ToArray<T>() => ((JavaArray)this).Items.Cast<T>().ToArray();

        sealed class JavaArray : Object { public object[] Items; }

        // A boxed int, as a view's Tag holds a position.
        public static implicit operator Object(int value) => new Integer { Value = value };
        public static explicit operator int(Object value) => ((Integer)value).Value;
        sealed class Integer : Object { public int Value; }
    }

    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }
        internal Type Type { get; }
        // The device names classes by their full CLR name.
        public string Name => Type.FullName;
        public static Class FromType(Type type) => new Class(type);
    }

    public interface ICharSequence : IDisposable { }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public override string ToString() => value;
    }
}
