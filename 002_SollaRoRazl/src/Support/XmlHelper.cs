using System;
using System.Security;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Xml;
using System.Xml.Linq;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// Attribute readers that return null or Guid.Empty instead of throwing when an attribute is
  /// missing or malformed.
  /// </summary>
  internal static class XmlHelper
  {
    /// <summary>
    /// Gets an attribute as a string from XElement
    /// </summary>
    /// <param name="ele">The xml element</param>
    /// <param name="attributeName">The attribute name to lookup</param>
    /// <returns>Null if the attribute isn't found, otherwise it returns the attribute value</returns>
    public static string AttributeString(this XElement ele, string attributeName)
    {
      // ele must not be null. A missing attribute gives null, while an empty attribute gives an
      // empty string.
      var attribute = ele.Attribute(attributeName);
      if (attribute == null)
        return null;
      return attribute.Value;
    }

    /// <summary>
    /// Gets an attribute as a Guid from an Xml Element.
    /// </summary>
    /// <param name="ele">The xml element.</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <returns>An empty guid if it can't be located or isn't in the correct form</returns>
    public static Guid AttributeGuid(this XElement ele, string attributeName)
    {
      // Missing, empty and malformed values all give Guid.Empty, which cannot be told apart from a
      // stored empty Guid.
      var sguid = AttributeString(ele, attributeName);
      Guid guid;
      if (!string.IsNullOrEmpty(sguid) && Guid.TryParse(sguid, out guid))
        return guid;
      return Guid.Empty;
    }

    /// <summary>
    /// Gets an attribute as an uint from an Xml Element.
    /// </summary>
    /// <param name="ele">The xml element.</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <returns>Returns nullable uint if not parsible</returns>
    public static uint? AttributeUint(this XElement ele, string attributeName)
    {
      // Negative numbers and values above uint.MaxValue give null, the same as a missing
      // attribute.
      var suint = AttributeString(ele, attributeName);
      uint number;
      if (!string.IsNullOrEmpty(suint) && uint.TryParse(suint, out number))
        return number;
      return null;
    }
  }
}
