// Stand-in for Firebase Analytics' Parameter: a named string, integer or floating value.
using System.Globalization;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }

        public override string ToString() => Name + "=" + System.Convert.ToString(Value, CultureInfo.InvariantCulture);
    }
}
