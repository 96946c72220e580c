/*
 * Reads object instances from an XML file whose root element PORTRET_5.0_XML_QUERY holds
 * QUERY_DATA, which holds top-level OBJ elements that may nest further OBJ elements. A
 * forward-only XmlReader moves from one top-level OBJ to the next, and each one's markup is loaded
 * into its own XmlDocument. There a nested navigator visits that OBJ and its nested OBJ elements
 * in document order. For the OBJ under the cursor, the navigator builds a PDataInstance holding
 * the uid and object name, the ATTR values parsed by the attribute type found in the system info,
 * and links to the enclosing or nested OBJ chosen by each RELATION's rel_dir. Callers call Open,
 * then ReadNextInstance, call GetCurrentInstance only after that has returned true, and finish
 * with Close or Dispose.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using PortretFoundation;

namespace PortretXmlLibrary
{
    /// <summary>
    /// The reader keeps no list of instances: each true result of ReadNextInstance moves to one
    /// more OBJ element, and every call to GetCurrentInstance builds a new PDataInstance from the
    /// XML.
    /// </summary>
    public class PXmlDataReader : PDataReader, IDisposable
    {
        /// <summary>
        /// Only the path is kept here; Open passes its full name both to PXmlSysInfoBuilder and to
        /// XmlReader.Create.
        /// </summary>
        private readonly FileInfo xmlFile;
        /// <summary>
        /// Set by Open and handed to every navigator, which looks up object, attribute and link
        /// definitions in it by name or id.
        /// </summary>
        private PXmlSysInfo xmlSysInfo;
        /// <summary>
        /// Left just past the last top-level OBJ copied out with ReadOuterXml; it is null until
        /// Open runs, which is why Dispose checks it.
        /// </summary>
        private XmlReader xmlReader;
        /// <summary>
        /// Holds the current top-level OBJ subtree. Null means nothing more can be read, either
        /// because Open found no OBJ at depth 2 or because ReadNextInstance went past the last one.
        /// </summary>
        private PRootObjElementNavigator rootObjElementNavigator;

        /// <summary>
        /// Only builds the FileInfo, and no file access happens until Open; FileInfo rejects a null
        /// or empty path here.
        /// </summary>
        public PXmlDataReader(string xmlFilePath)
            : base()
        {
            xmlFile = new FileInfo(xmlFilePath);
            xmlReader = null;
            rootObjElementNavigator = null;
        }

        /// <summary>
        /// Must be called once before reading. The root must be PORTRET_5.0_XML_QUERY and
        /// QUERY_DATA its child, or InvalidXmlFormat is thrown. If the first OBJ found is not a
        /// child of QUERY_DATA, or there is none, nothing is thrown and the reader simply yields no
        /// instances.
        /// </summary>
        public void Open()
        {
            var xmlSysInfoBuilder = new PXmlSysInfoBuilder(xmlFile.FullName);
            // Has to exist before the first navigator is created below, since every navigator
            // resolves names and ids through it.
            xmlSysInfo = xmlSysInfoBuilder.BuildXmlSysInfo();

            var xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.IgnoreComments = true;
            // Skipping whitespace matters because ReadNextInstance continues only when the node
            // after a copied OBJ is named OBJ. A whitespace node between two OBJ elements has an
            // empty Name and would end the read early.
            xmlReaderSettings.IgnoreWhitespace = true;
            xmlReader = XmlReader.Create(xmlFile.FullName, xmlReaderSettings);

            // ReadToDescendant accepts a matching element at any depth, so the Depth test is what
            // pins each element to its level.
            if (!xmlReader.ReadToDescendant("PORTRET_5.0_XML_QUERY") ||
                0 != xmlReader.Depth)
            {
                throw new Exception(Resources.InvalidXmlFormat);
            }

            if (!xmlReader.ReadToDescendant("QUERY_DATA") ||
                1 != xmlReader.Depth)
            {
                throw new Exception(Resources.InvalidXmlFormat);
            }

            if (xmlReader.ReadToDescendant("OBJ") &&
                2 == xmlReader.Depth)
            {
                // ReadOuterXml copies this OBJ with everything nested in it and moves the reader
                // to the node after its end tag, which is where ReadNextInstance later looks for
                // the next top-level OBJ.
                rootObjElementNavigator = new PRootObjElementNavigator(xmlSysInfo,
                                                                       xmlReader.
                                                                           ReadOuterXml());
            }
        }

        /// <summary>
        /// Moves depth first through document order: first the remaining nested OBJ elements of the
        /// current top-level OBJ, then the next top-level OBJ from the stream. With top-level OBJ
        /// elements A, which contains B, and C, the calls return true at A, B and C, then false.
        /// </summary>
        public bool ReadNextInstance()
        {
            if (rootObjElementNavigator == null)
            {
                return false;
            }

            if (rootObjElementNavigator.FindNextObjElement())
            {
                return true;
            }

            // Reading stops at the first node after the previous top-level OBJ that is not an OBJ,
            // such as the QUERY_DATA end tag.
            if (xmlReader.Name.Equals("OBJ"))
            {
                rootObjElementNavigator = new PRootObjElementNavigator(xmlSysInfo,
                                                                       xmlReader.
                                                                           ReadOuterXml());
                // A new navigator starts on the document root, so this first call always moves
                // onto the fragment's own OBJ element and succeeds.
                rootObjElementNavigator.FindNextObjElement();
                return true;
            }

            // The spent navigator is back on its root, where it would start the walk again.
            rootObjElementNavigator = null;
            return false;
        }

        /// <summary>
        /// Before ReadNextInstance has returned true, the navigator sits on the document root,
        /// which has no uid, so building throws InvalidXmlFormat. After ReadNextInstance returns
        /// false, the field is null and this throws InvalidOperationException.
        /// </summary>
        public PDataInstance GetCurrentInstance()
        {
            if (rootObjElementNavigator == null)
            {
                throw new InvalidOperationException("Cannot get current instance!");
            }

            return rootObjElementNavigator.GetDataInstanceFromCurrentObjElement();
        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Close and Dispose both close the XmlReader once Open has created it; before Open they do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (xmlReader != null)
            {
                xmlReader.Close();
            }
        }

        /// <summary>
        /// Walks one top-level OBJ subtree held in memory and turns the OBJ under its cursor into a
        /// PDataInstance. Every helper that moves the shared xPathNavigator must leave it on that
        /// same OBJ element, because FindNextObjElement continues the walk from there.
        /// </summary>
        private class PRootObjElementNavigator
        {
            private readonly PXmlSysInfo xmlSysInfo;
            private XPathNavigator xPathNavigator;

            public PRootObjElementNavigator(PXmlSysInfo xmlSysInfo, string rootObjElementString)
            {
                this.xmlSysInfo = xmlSysInfo;

                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(rootObjElementString);
                xPathNavigator = xmlDocument.DocumentElement.CreateNavigator();
                // Putting the cursor on the document node rather than the OBJ element is how
                // FindNextObjElement tells that the walk has not started.
                xPathNavigator.MoveToRoot();
            }

            /// <summary>
            /// From the root it moves to the top OBJ. Otherwise it tries the current OBJ's first
            /// child, then leaves the search for later siblings and ancestors' siblings to
            /// FindObjElement. Only OBJ elements that are direct children of an OBJ are reached;
            /// one inside ATTRS or another wrapper element is not.
            /// </summary>
            public bool FindNextObjElement()
            {
                if (xPathNavigator.NodeType == XPathNodeType.Root)
                {
                    return xPathNavigator.MoveToFollowing(XPathNodeType.Element);
                }

                // If the first child is not an OBJ, the cursor stays on it, so FindObjElement
                // scans the remaining children. If there is no child, the cursor stays on the OBJ
                // and its following siblings are scanned.
                if (xPathNavigator.MoveToFirstChild() &&
                    xPathNavigator.Name.Equals("OBJ"))
                {
                    return true;
                }

                return FindObjElement();
            }

            /// <summary>
            /// Searches the cursor's following sibling elements. When none is an OBJ, it climbs one
            /// level and repeats from the parent, which resumes at the parent's next sibling after
            /// a subtree is finished. It returns false once the climb reaches the document root,
            /// leaving the cursor there.
            /// </summary>
            private bool FindObjElement()
            {
                while (xPathNavigator.MoveToNext(XPathNodeType.Element))
                {
                    if (xPathNavigator.Name.Equals("OBJ"))
                    {
                        return true;
                    }
                }

                if (!xPathNavigator.MoveToParent() ||
                    XPathNodeType.Root == xPathNavigator.NodeType ||
                    !FindObjElement())
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// The order matters: InitializeDataInstance finds the PXmlObject whose attribute
            /// definitions SetDataInstanceData needs.
            /// </summary>
            public PDataInstance GetDataInstanceFromCurrentObjElement()
            {
                PXmlObject xmlObject;
                var dataInstance = InitializeDataInstance(out xmlObject);
                SetDataInstanceData(dataInstance, xmlObject);
                SetDataInstanceLinks(dataInstance);

                return dataInstance;
            }

            /// <summary>
            /// Reads uid, name and id from the OBJ element. The object definition is looked up by
            /// name when one is present, and by a positive id only otherwise. For example, uid '15'
            /// and id '3' with no name resolve object 3 and take the name from its definition. A
            /// zero or missing uid, an unresolved object, or no name and no id all throw
            /// InvalidXmlFormat, and a non-numeric uid or id makes Convert throw.
            /// </summary>
            private PDataInstance InitializeDataInstance(out PXmlObject xmlObject)
            {
                xmlObject = null;
                string objName = null;
                uint objId = 0;
                ulong uid = 0;

                if (xPathNavigator.MoveToFirstAttribute())
                {
                    do
                    {
                        switch (xPathNavigator.Name)
                        {
                            case "uid":
                                uid = Convert.ToUInt64(xPathNavigator.Value);
                                break;
                            case "name":
                                objName = xPathNavigator.Value;
                                break;
                            case "id":
                                objId = Convert.ToUInt32(xPathNavigator.Value);
                                break;
                        }

                        // Stops scanning once uid and name are both known, since id is then not
                        // needed.
                        if (0 != uid && objName != null)
                        {
                            break;
                        }
                    } while (xPathNavigator.MoveToNextAttribute());
                }
                xPathNavigator.MoveToParent();

                if (uid > 0)
                {
                    if (objName != null)
                    {
                        xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(objName);
                    }
                    else if (objId > 0)
                    {
                        xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(objId);
                        if (xmlObject != null)
                        {
                            objName = xmlObject.Name;
                        }
                    }
                }

                if (0 == uid ||
                    objName == null || xmlObject == null)
                {
                    throw new Exception(Resources.InvalidXmlFormat);
                }
                return new PDataInstance(objName, uid);
            }

            /// <summary>
            /// Finds the first ATTRS child of the OBJ and adds a PAttributeData for each ATTR
            /// inside it, leaving out values that parse to null. Without an ATTRS child nothing is
            /// added.
            /// </summary>
            private void SetDataInstanceData(PDataInstance dataInstance, PXmlObject xmlObject)
            {
                if (xPathNavigator.MoveToFirstChild())
                {
                    do
                    {
                        if (xPathNavigator.Name.Equals("ATTRS"))
                        {
                            break;
                        }
                    } while (xPathNavigator.MoveToNext(XPathNodeType.Element));

                    // When no ATTRS exists the search loop ends on the last child, so the name is
                    // tested again here.
                    if (xPathNavigator.Name.Equals("ATTRS") &&
                        xPathNavigator.MoveToFirstChild())
                    {
                        do
                        {
                            if (xPathNavigator.Name.Equals("ATTR"))
                            {
                                var attributeData = MakeAttributeData(xmlObject);
                                if (attributeData != null)
                                {
                                    dataInstance.AttributeData.Add(attributeData);
                                }
                            }
                        } while (xPathNavigator.MoveToNext(XPathNodeType.Element));
                        // Climbs to ATTRS, and the next call climbs back to the OBJ, so the cursor
                        // ends where it started.
                        xPathNavigator.MoveToParent();
                    }
                    xPathNavigator.MoveToParent();
                }
            }

            /// <summary>
            /// Resolves the ATTR element's definition within the given object the same way objects
            /// are resolved: by name first, otherwise by positive id. An unknown attribute throws
            /// InvalidXmlFormat. The value is then parsed from the ATTR element according to the
            /// definition's Type, and null is returned when the parser yields nothing.
            /// </summary>
            private PAttributeData MakeAttributeData(PXmlObject xmlObject)
            {
                PAttributeData attributeData = null;
                string attributeName = null;
                uint attributeId = 0;
                PXmlAttribute xmlAttribute = null;
                PAttributeValue attributeValue;

                if (xPathNavigator.MoveToFirstAttribute())
                {
                    // The loop condition stops at the first name attribute, so an id after it is
                    // never read; the id is only needed when there is no name.
                    do
                    {
                        switch (xPathNavigator.Name)
                        {
                            case "name":
                                attributeName = xPathNavigator.Value;
                                break;
                            case "id":
                                attributeId = Convert.ToUInt32(xPathNavigator.Value);
                                break;
                        }
                    } while (attributeName == null && xPathNavigator.MoveToNextAttribute());
                }
                xPathNavigator.MoveToParent();

                if (attributeName != null)
                {
                    xmlAttribute = xmlObject.XmlAttributes.GetXmlEntityByName(attributeName);
                }
                else if (attributeId > 0)
                {
                    xmlAttribute = xmlObject.XmlAttributes.GetXmlEntityById(attributeId);
                    if (xmlAttribute != null)
                    {
                        attributeName = xmlAttribute.Name;
                    }
                }

                if (attributeName == null ||
                    xmlAttribute == null)
                {
                    throw new Exception(Resources.InvalidXmlFormat);
                }

                // The parser gets the shared cursor on the ATTR element and must leave it there,
                // because the ATTR loop moves on from that position.
                attributeValue = AttributeValueParser.ParseAttributeValue(
                    xmlAttribute.Type, xPathNavigator);
                if (attributeValue != null)
                {
                    attributeData = new PAttributeData(attributeName, attributeValue);
                }
                return attributeData;
            }

            /// <summary>
            /// Adds at most one link to the enclosing OBJ and any number to nested ones, each
            /// chosen by a RELATION element. If this OBJ's RELATION has rel_dir sk, a link to the
            /// parent's uid is added. For each direct child OBJ whose RELATION has rel_dir fk, a
            /// link to that child's uid is added. Both use the link name from the nested OBJ's
            /// RELATION.
            /// </summary>
            private void SetDataInstanceLinks(PDataInstance dataInstance)
            {
                string linkName = null;
                string rel_dir = null;
                ulong uid = 0;

                // Clones keep the shared cursor in place while the parent or a child is inspected.
                if (GetRelationInfo(xPathNavigator.Clone(), out linkName,
                    out rel_dir, out uid) &&
                    rel_dir.Equals("sk"))
                {
                    ulong parentUid;
                    // The top OBJ of each fragment has the document root as parent, so it never
                    // gets an sk link.
                    if (GetParentUid(xPathNavigator.Clone(), out parentUid))
                    {
                        var linkData = new PLinkData(linkName, parentUid);
                        dataInstance.LinkData.Add(linkData);
                    }
                }

                // MoveToNext without a node type also visits text nodes; their empty Name fails
                // the OBJ test.
                if (xPathNavigator.MoveToFirstChild())
                {
                    do
                    {
                        if (xPathNavigator.Name.Equals("OBJ"))
                        {
                            linkName = null;
                            rel_dir = null;
                            uid = 0;
                            if (GetRelationInfo(xPathNavigator.Clone(), out linkName,
                                out rel_dir, out uid) &&
                                rel_dir.Equals("fk"))
                            {
                                var linkData = new PLinkData(linkName, uid);
                                dataInstance.LinkData.Add(linkData);
                            }
                        }
                    } while (xPathNavigator.MoveToNext());
                    // Returns from the children to the OBJ element.
                    xPathNavigator.MoveToParent();
                }
            }

            /// <summary>
            /// Reads the given OBJ's uid and its first RELATION child's name, id and rel_dir. A
            /// RELATION with rel_dir and a positive id but no name takes its name from the link
            /// definitions. It returns true only when a link name, a rel_dir and a non-zero uid
            /// were all found; ulong.Parse and uint.Parse throw on non-numeric values.
            /// </summary>
            private bool GetRelationInfo(XPathNavigator tempXPathNavigator,
                out string linkName, out string rel_dir, out ulong uid)
            {
                linkName = null;
                rel_dir = null;
                uid = 0;

                if (tempXPathNavigator.MoveToFirstAttribute())
                {
                    do
                    {
                        if (tempXPathNavigator.Name.Equals("uid"))
                        {
                            break;
                        }
                    } while (tempXPathNavigator.MoveToNextAttribute());

                    // With no uid attribute the loop ends on the last attribute, so the name is
                    // tested again.
                    if (tempXPathNavigator.Name.Equals("uid"))
                    {
                        uid = ulong.Parse(tempXPathNavigator.Value);
                    }
                    tempXPathNavigator.MoveToParent();
                }

                if (tempXPathNavigator.MoveToFirstChild())
                {
                    do
                    {
                        if (tempXPathNavigator.Name.Equals("RELATION"))
                        {
                            break;
                        }
                    } while (tempXPathNavigator.MoveToNext(XPathNodeType.Element));

                    if (tempXPathNavigator.Name.Equals("RELATION"))
                    {
                        uint linkId = 0;
                        if (tempXPathNavigator.MoveToFirstAttribute())
                        {
                            do
                            {
                                switch (tempXPathNavigator.Name)
                                {
                                    case "name":
                                        linkName = tempXPathNavigator.Value;
                                        break;
                                    case "id":
                                        linkId = uint.Parse(tempXPathNavigator.Value);
                                        break;
                                    case "rel_dir":
                                        rel_dir = tempXPathNavigator.Value;
                                        break;
                                }

                                // Stops once name and rel_dir are known; a later id is skipped
                                // because it is only used when the name is missing.
                                if (linkName != null && rel_dir != null)
                                {
                                    break;
                                }
                            } while (tempXPathNavigator.MoveToNextAttribute());
                            tempXPathNavigator.MoveToParent();
                        }

                        // The id lookup is skipped without a rel_dir, since the result would be
                        // false anyway.
                        if (rel_dir != null &&
                            linkName == null && linkId > 0)
                        {
                            var xmlLink = xmlSysInfo.XmlLinks.GetXmlEntityById(linkId);
                            if (xmlLink != null)
                            {
                                linkName = xmlLink.Name;
                            }
                        }
                    }
                    tempXPathNavigator.MoveToParent();
                }

                return linkName != null &&
                       rel_dir != null &&
                       0 != uid;
            }

            /// <summary>
            /// Moves the clone to the enclosing element and reads its uid. Returns false when that
            /// parent is the document root or has no non-zero uid.
            /// </summary>
            private bool GetParentUid(XPathNavigator tempXPathNavigator, out ulong parentUid)
            {
                parentUid = 0;
                tempXPathNavigator.MoveToParent();
                if (XPathNodeType.Root != tempXPathNavigator.NodeType &&
                    tempXPathNavigator.MoveToFirstAttribute())
                {
                    do
                    {
                        if (tempXPathNavigator.Name.Equals("uid"))
                        {
                            break;
                        }
                    } while (tempXPathNavigator.MoveToNextAttribute());

                    if (tempXPathNavigator.Name.Equals("uid"))
                    {
                        parentUid = ulong.Parse(tempXPathNavigator.Value);
                    }
                    tempXPathNavigator.MoveToParent();
                }

                return 0 != parentUid;
            }

            private static class AttributeValueParser
            {
                /// <summary>
                /// Maps the definition's type string to a parser. The string variants share two
                /// parsers, and int and double both become decimal values. An unlisted type returns
                /// null, which makes MakeAttributeData drop the attribute.
                /// </summary>
                public static PAttributeValue ParseAttributeValue(
                    string attributeType, XPathNavigator xPathNavigator)
                {
                    PAttributeValue attributeValue = null;

                    switch (attributeType)
                    {
                        case "string":
                            attributeValue = ParseStringAttributeValue(xPathNavigator);
                            break;
                        case "m.string":
                            attributeValue = ParseMultStringAttributeValue(xPathNavigator);
                            break;
                        case "d.string":
                            attributeValue = ParseStringAttributeValue(xPathNavigator);
                            break;
                        case "md.string":
                            attributeValue = ParseMultStringAttributeValue(xPathNavigator);
                            break;
                        case "l.string":
                            attributeValue = ParseStringAttributeValue(xPathNavigator);
                            break;
                        case "int":
                            attributeValue = ParseNumberAttributeValue(xPathNavigator);
                            break;
                        case "double":
                            attributeValue = ParseNumberAttributeValue(xPathNavigator);
                            break;
                        case "date":
                            attributeValue = ParseDateAttributeValue(xPathNavigator);
                            break;
                        case "time":
                            attributeValue = ParseTimeAttributeValue(xPathNavigator);
                            break;
                        case "img":
                            attributeValue = ParseImageAttributeValue(xPathNavigator);
                            break;
                        case "file":
                            attributeValue = ParseFileAttributeValue(xPathNavigator);
                            break;
                        case "gaby":
                            attributeValue = ParseGabyAttributeValue(xPathNavigator);
                            break;
                    }

                    return attributeValue;
                }

                private static PStringAttributeValue ParseStringAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    // An element's Value is the concatenated text of all its descendants.
                    return new PStringAttributeValue(xPathNavigator.Value);
                }

                /// <summary>
                /// Joins the text of each child named Value with '; ', so children a and b give 'a;
                /// b'. With no such child the result is an empty string, not null, and the
                /// attribute is still added.
                /// </summary>
                private static PStringAttributeValue ParseMultStringAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    var sb = new StringBuilder();
                    if (xPathNavigator.MoveToFirstChild())
                    {
                        do
                        {
                            if (xPathNavigator.Name.Equals("Value"))
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append("; ");
                                }

                                sb.Append(xPathNavigator.Value);
                            }
                        } while (xPathNavigator.MoveToNext(XPathNodeType.Element));
                        xPathNavigator.MoveToParent();
                    }

                    return new PStringAttributeValue(sb.ToString());
                }

                private static PNumberAttributeValue ParseNumberAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    // Invariant culture means '1234.5' becomes 1234.5 whatever the current culture
                    // is.
                    var value = decimal.Parse(xPathNavigator.Value,
                                              CultureInfo.InvariantCulture);
                    return new PNumberAttributeValue(value);
                }

                private static PDateAttributeValue ParseDateAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    // DateTime.Parse without a provider uses the current culture's formats, and
                    // the time parser below does the same.
                    var value = DateTime.Parse(xPathNavigator.Value);
                    return new PDateAttributeValue(value);
                }

                private static PTimeAttributeValue ParseTimeAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    var value = DateTime.Parse(xPathNavigator.Value);
                    return new PTimeAttributeValue(value);
                }

                private static PImageAttributeValue ParseImageAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    var value = HexStringToBytes(xPathNavigator.Value);
                    return new PImageAttributeValue(value, null);
                }

                /// <summary>
                /// Requires an ext attribute on the ATTR element; without it, null is returned and
                /// the attribute is dropped. The element's text is the file content in hex.
                /// </summary>
                private static PFileAttributeValue ParseFileAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    string extension = null;
                    if (xPathNavigator.MoveToFirstAttribute())
                    {
                        do
                        {
                            if (xPathNavigator.Name.Equals("ext"))
                            {
                                extension = xPathNavigator.Value;
                            }
                        } while (extension == null &&
                                 xPathNavigator.MoveToNextAttribute());
                        xPathNavigator.MoveToParent();
                    }

                    if (extension == null)
                    {
                        return null;
                    }
                    var value = HexStringToBytes(xPathNavigator.Value);
                    return new PFileAttributeValue(value, extension, null);
                }

                /// <summary>
                /// The decoded bytes hold three fields, type name, name and id, each an Int32
                /// length in BitConverter's machine byte order followed by that many bytes. With
                /// lengths 2, 3 and 1, the type name is bytes 4 to 5, the next length starts at 6,
                /// the name is bytes 10 to 12, the last length starts at 13 and the id is byte 17.
                /// Bytes after the id are ignored, and a length running past the end makes
                /// GetSubArray throw.
                /// </summary>
                private static PGabyAttributeValue ParseGabyAttributeValue
                    (XPathNavigator xPathNavigator)
                {
                    var gaby = HexStringToBytes(xPathNavigator.Value);

                    var lengthBytes = GetSubArray(gaby, 0, 4);
                    var typeNameLength = BitConverter.ToInt32(lengthBytes, 0);
                    var typeNameBytes = GetSubArray(gaby, 4, typeNameLength);
                    lengthBytes = GetSubArray(gaby, 4 + typeNameLength, 4);
                    var nameLength = BitConverter.ToInt32(lengthBytes, 0);
                    var nameBytes = GetSubArray(gaby, 4 + typeNameLength + 4, nameLength);
                    lengthBytes = GetSubArray(gaby, 4 + typeNameLength + 4 + nameLength, 4);
                    var idLength = BitConverter.ToInt32(lengthBytes, 0);
                    var idBytes = GetSubArray(gaby, 4 + typeNameLength + 4 + nameLength + 4,
                                              idLength);
                    return new PGabyAttributeValue(typeNameBytes, nameBytes, idBytes, null);
                }

                /// <summary>
                /// Line breaks are removed first, so hex text wrapped over several lines is
                /// accepted. An odd number of remaining characters throws ArgumentException. Each
                /// pair is read in base 16, so '0A1f' gives the bytes 0x0A and 0x1F.
                /// </summary>
                private static byte[] HexStringToBytes(string hexString)
                {
                    if (hexString == null)
                    {
                        throw new ArgumentNullException("Parameter name: hexString");
                    }

                    var shortString = hexString.Replace("\r", "").Replace("\n", "");
                    if (1 == shortString.Length%2)
                    {
                        throw new ArgumentException(
                            "Hex string has odd number of elements!");
                    }

                    var bytes = new byte[shortString.Length/2];
                    for (var i = 0; i < bytes.Length; i++)
                    {
                        bytes[i] = Convert.ToByte(shortString.Substring(i*2, 2), 16);
                    }
                    return bytes;
                }

                /// <summary>
                /// Copies count bytes starting at offset after checking that the range lies inside
                /// the array; an 18-byte array allows offset 17 with count 1, but not with count 2.
                /// </summary>
                private static byte[] GetSubArray(byte[] array, int offset, int count)
                {
                    if (array == null)
                    {
                        throw new ArgumentNullException("Parameter name: array");
                    }
                    // An offset at the end is valid for a count of zero, e.g. an empty last part.
                    if (offset < 0 || offset > array.Length)
                    {
                        throw new ArgumentOutOfRangeException("Parameter name: offset");
                    }
                    if (offset + count > array.Length)
                    {
                        throw new ArgumentOutOfRangeException("Parameter name: count");
                    }

                    var subArray = new byte[count];
                    for (var i = 0; i < count; i++)
                    {
                        subArray[i] = array[offset + i];
                    }
                    return subArray;
                }
            }
        }
    }
}
