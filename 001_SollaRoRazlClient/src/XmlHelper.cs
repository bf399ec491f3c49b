/*
 * Attribute readers for XElement that return null, or Guid.Empty, instead of throwing when an
 * attribute is missing or cannot be parsed.
 */
using System;
using System.Xml.Linq;

namespace SollaRo.RazlClient
{
    public static class XmlHelper
    {
        public static string AttributeString(this XElement ele, string attributeName)
        {
            var att = ele.Attribute(attributeName);
            if (att == null) return null;
            return att.Value;
        }

        public static Guid AttributeGuid(this XElement ele, string attributeName)
        {
            string agString = ele.AttributeString(attributeName);
            Guid ag;
            // Missing, empty or malformed text all give Guid.Empty, the same as an attribute that
            // truly holds the empty Guid.
            if (!String.IsNullOrEmpty(agString) && Guid.TryParse(agString, out ag))
                return ag;
            return Guid.Empty;
        }

        public static uint? AttributeUint(this XElement ele, string attributeName)
        {
            string agString = ele.AttributeString(attributeName);
            uint ag;
            // Negative or too-large text such as "-1" fails uint.TryParse and gives null.
            if (!String.IsNullOrEmpty(agString) && uint.TryParse(agString, out ag))
                return ag;
            return null;
        }
    }
}
