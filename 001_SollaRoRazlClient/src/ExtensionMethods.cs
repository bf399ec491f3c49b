/*
 * String helpers. TryGuidParse turns any failure of the Guid constructor, null or bad format, into
 * false with Guid.Empty. Formatted is string.Format called on the format string itself.
 */
using System;

namespace SollaRo.RazlClient
{
    public static class ExtensionMethods
    {
        public static bool TryGuidParse(this string target, out Guid value)
        {
            try
            {
                value = new Guid(target);
                return true;
            }
            catch
            {
                value = Guid.Empty;
                return false;
            }
        }

        public static string Formatted(this string target, params object[] args)
        {
            return string.Format(target, args);
        }
    }
}
