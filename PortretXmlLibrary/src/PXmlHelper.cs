/*
 * Static XML helpers that filter direct child elements, read the numeric id attribute, and stream
 * a query file to pull out either its base name or a detached copy of its structure section. The
 * streaming methods open the file themselves and return null when the expected layout is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PortretXmlLibrary
{
    internal static class PXmlHelper
    {
        #region public static methods

        public static XmlElement[] GetChildElements(XmlElement element, string childElementName)
        {
            List<XmlElement> childList = new List<XmlElement>();
            // Only direct children are scanned, and Name is compared exactly with any prefix
            // included, so nested elements and elements with different case are skipped.
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType.Equals(XmlNodeType.Element) && node.Name.Equals(childElementName))
                {
                    childList.Add((XmlElement)node);
                }
            }

            return childList.ToArray();
        }

        public static XmlElement[] GetChildElementsWithNameAttribute(XmlElement element, string childElementName)
        {
            List<XmlElement> childList = new List<XmlElement>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType.Equals(XmlNodeType.Element) && node.Name.Equals(childElementName))
                {
                    XmlAttribute attribute = node.Attributes["name"];
                    // Requiring a non-empty name lets callers read Attributes["name"].Value
                    // without a null check.
                    if (attribute != null && attribute.Value.Length > 0)
                    {
                        childList.Add((XmlElement)node);
                    }
                }
            }

            return childList.ToArray();
        }

        public static uint GetIdAttributeValue(XmlElement element)
        {
            if (element == null) throw new ArgumentNullException("Parameter name: element");

            uint id;
            XmlAttribute attribute = element.Attributes["id"];
            // Missing, non-numeric, negative or too-large values all become 0, so 0 doubles as "no
            // id". Example: "42" gives 42, while "-1" and "abc" give 0.
            if (attribute == null || !UInt32.TryParse(attribute.Value, out id))
            {
                id = 0;
            }

            return id;
        }

        public static string GetBaseName(string xmlFilePath)
        {
            string baseName = null;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.IgnoreComments = true;
            readerSettings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(xmlFilePath, readerSettings))
            {
                // ReadToDescendant stops at the first matching element at any depth, and the depth
                // test insists that element is the root. Malformed XML makes the reader throw
                // XmlException.
                if (reader.ReadToDescendant("PORTRET_5.0_XML_QUERY") && 0 == reader.Depth)
                {
                    // If the first BaseName found lies deeper than a direct child of the root,
                    // null is returned even when a direct child follows.
                    if (reader.ReadToDescendant("BaseName") && 1 == reader.Depth)
                    {
                        baseName = reader.ReadElementContentAsString();
                    }
                }
            }

            return baseName;
        }

        public static XmlElement GetQueryStructElement(string xmlFilePath)
        {
            XmlElement queryStructElement = null;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.IgnoreComments = true;
            readerSettings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(xmlFilePath, readerSettings))
            {
                if (reader.ReadToDescendant("PORTRET_5.0_XML_QUERY") && 0 == reader.Depth)
                {
                    if (reader.ReadToDescendant("QUERY_STRUCT") && 1 == reader.Depth)
                    {
                        // The copy keeps only the inner XML and sits in a fresh document without
                        // being appended to it, so the attributes of the source QUERY_STRUCT are
                        // lost.
                        XmlDocument xmlDocument = new XmlDocument();
                        queryStructElement = xmlDocument.CreateElement("QUERY_STRUCT");
                        queryStructElement.InnerXml = reader.ReadInnerXml();
                    }
                }
            }
            
            return queryStructElement;
        } 

        #endregion
    }
}
