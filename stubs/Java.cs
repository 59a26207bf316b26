// Stand-in for Xamarin's Java bridge types (Java.Lang.Object, Java.Util.Locale) on the stand-in phone.
using System;

namespace Java.Lang
{
    /// <summary>Base of every Android object; an int boxes into it for View tags.</summary>
    public class Object : IDisposable
    {
        internal object Boxed;

        public void Dispose()
        {
        }

        public static implicit operator Object(int value)
        {
            return new Object { Boxed = value };
        }

        public static explicit operator int(Object value)
        {
            return (int)value.Boxed;
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default { get; } = new Locale { Language = "en", Country = "US" };
        public string Language { get; private set; }
        public string Country { get; private set; }

        public override string ToString()
        {
            return Language + "_" + Country;
        }
    }
}
