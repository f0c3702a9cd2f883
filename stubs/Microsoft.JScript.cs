// Stand-in for Microsoft.JScript.dll, which Mono does not ship: JavaScript's global escape().
using System.Text;

namespace Microsoft.JScript
{
    public static class GlobalObject
    {
        public static string escape(string value)
        {
            var escaped = new StringBuilder();
            foreach (var c in value)
            {
                if (c < 128 && (char.IsLetterOrDigit(c) || "@*_+-./".IndexOf(c) >= 0))
                    escaped.Append(c);
                else if (c < 256)
                    escaped.Append('%').Append(((int)c).ToString("X2"));
                else
                    escaped.Append("%u").Append(((int)c).ToString("X4"));
            }
            return escaped.ToString();
        }
    }
}
