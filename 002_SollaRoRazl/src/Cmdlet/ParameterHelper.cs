/*
 * Extension that appends a named parameter holding exactly one value, wrapped in a one-element
 * array.
 */
using System.Collections.Generic;

namespace SollaRo.Razl.Cmdlet
{
    internal static class ParameterHelper
    {

        public static void AddParameter(this IList<CommandLine.Parameter> list, string name, string value)
        {
            list.Add(new CommandLine.Parameter()
            {
                Name = name,
                Values = new string[] { value }
            });
        }
    }
}
