/*
 * Extends the service FieldData of the same name with UTF-8 text access: Create encodes a string
 * into ValueBytes, and Value decodes those bytes back.
 */
using SollaRo.RazlClient.Services;
using System.Text;

namespace SollaRo.RazlClient.Models
{
    public class FieldData : global::SollaRo.RazlClient.Services.FieldData
    {
        public static FieldData Create(string value)
        {
            return new FieldData() { ValueBytes = Encoding.UTF8.GetBytes(value) };
        }

        public string Value
        {
            get
            {
                return Encoding.UTF8.GetString(ValueBytes);
            }
        }
    }
}
