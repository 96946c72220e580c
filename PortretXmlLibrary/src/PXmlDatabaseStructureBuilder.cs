/*
 * Reads an XML description of a database and turns it into a PDatabaseStructure of dictionaries,
 * objects with typed attributes, links, bi-links, unique sets, forms and a default form.
 * BuildDatabaseStructure first gathers id-to-name tables from the same file through
 * PXmlSysInfoBuilder. It then runs one pass per kind of element under the query-structure element.
 * Each pass resolves references either by a name attribute or by a numeric ".ID" attribute looked
 * up in that system info. The passes share one structure and must run in their fixed order,
 * because later passes look up entities that earlier ones added. AttributeParser turns Attribute
 * elements into attribute objects by their type, and ValidFormXmlMaker copies Form elements and
 * rewrites their id references into names.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using PortretFoundation;
using PortretDatabaseStructure;

namespace PortretXmlLibrary
{
    /// <summary>
    /// Builds a structure from one XML file whose path is fixed at construction; every call to
    /// BuildDatabaseStructure starts again from that path.
    /// </summary>
    public class PXmlDatabaseStructureBuilder : PDatabaseStructureBuilder
    {
        /// <summary>
        /// Holds the file as given to the constructor; whether it exists is checked when a
        /// structure is built, not here.
        /// </summary>
        private readonly FileInfo xmlFile;

        /// <summary>
        /// FileInfo turns a relative path into a full path against the current directory at
        /// construction time, and FullName is what every later step passes to the helpers.
        /// </summary>
        public PXmlDatabaseStructureBuilder(string xmlFilePath)
        {
            this.xmlFile = new FileInfo(xmlFilePath);
        }

        /// <summary>
        /// Each call creates new system info and a new structure, so no entities are shared between
        /// two results.
        /// </summary>
        public PDatabaseStructure BuildDatabaseStructure()
        {
            // A missing file fails at once with FileNotFoundException carrying the full path,
            // before any parsing is done.
            if (this.xmlFile.Exists == false)
            {
                throw new FileNotFoundException(this.xmlFile.FullName);
            }

            // The system info holds the id-to-name tables (objects with their attributes and
            // forms, links, dictionaries) that every later pass uses to turn ".ID" attributes into
            // names, so it must exist before any pass runs.
            PXmlSysInfoBuilder sysInfoBuilder = new PXmlSysInfoBuilder(this.xmlFile.FullName);
            PXmlSysInfo xmlSysInfo = sysInfoBuilder.BuildXmlSysInfo();

            PDatabaseStructure databaseStructure = new PDatabaseStructure();

            // The base name is set before the query-structure element is looked for; if that
            // element is missing the method returns null and this named structure is discarded.
            string baseName = PXmlHelper.GetBaseName(this.xmlFile.FullName);

            databaseStructure.SetBaseName(baseName);

            XmlElement queryStructElement = PXmlHelper.GetQueryStructElement(this.xmlFile.FullName);
            // A file without a query-structure element gives null rather than an empty structure,
            // so callers must check the result for null as well as catch the missing-file
            // exception.
            if (queryStructElement == null)
            {
                return null;
            }

            
            // Order matters: dictionaries come first because string attributes parsed in
            // BuildObjects look up named dictionaries; objects precede links, bi-links, unique
            // sets and forms, which all look objects up by name; links precede BuildBiLinks and
            // BuildUniqs, which look links up; the default form is set last.
            BuildDictionaries(queryStructElement, databaseStructure);
            BuildObjects(queryStructElement, databaseStructure, xmlSysInfo);
            BuildLinks(queryStructElement, databaseStructure, xmlSysInfo);
            BuildBiLinks(queryStructElement, databaseStructure, xmlSysInfo);
            BuildUniqs(queryStructElement, databaseStructure, xmlSysInfo);
            BuildForms(queryStructElement, databaseStructure, xmlSysInfo);
            BuildDefaultForm(queryStructElement, databaseStructure);

            return databaseStructure;
        }

        #region BuildDictionaries

        /// <summary>
        /// Creates one simple dictionary per named Dictionary element and fills its item tree from
        /// the element's first DictItem child, which acts as the root and whose own Value is never
        /// read.
        /// </summary>
        private static void BuildDictionaries(XmlElement queryStructElement, PDatabaseStructure databaseStructure)
        {
            XmlElement[] dictElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Dictionary");

            foreach (XmlElement dictElement in dictElements)
            {
                PDictionary dictionary = new PDictionary(dictElement.Attributes["name"].Value,
                                                         PDictionaryType.Simple);

                // Items are built only when Add accepts the dictionary; when Add returns false the
                // element's whole item tree is skipped.
                if (databaseStructure.Dictionaries.Add(dictionary))
                {
                    // The indexer returns only the first child element named DictItem, so further
                    // DictItem siblings directly under Dictionary are ignored; a root with no
                    // child nodes leaves the dictionary empty.
                    XmlElement rootDictItemElement = dictElement["DictItem"];
                    if (rootDictItemElement != null && rootDictItemElement.HasChildNodes)
                    {
                        BuildDictItems(rootDictItemElement, dictionary.RootDictItem);
                    }
                }
            }
        }

        /// <summary>
        /// Walks DictItem children depth first, turning each child with a non-empty Value element
        /// into a PDictItem under the given parent. Example: DictItem &gt; DictItem(Value A) &gt;
        /// DictItem(Value B) gives root &gt; A &gt; B. ParseDictionaryAttribute reuses this for
        /// inline dictionaries.
        /// </summary>
        private static void BuildDictItems(XmlElement dictItemElement, PDictItem dictItem)
        {
            XmlElement[] childDictItemElements = PXmlHelper.GetChildElements(dictItemElement, "DictItem");

            foreach (XmlElement childDictItemElement in childDictItemElements)
            {
                XmlElement valueElement = childDictItemElement["Value"];
                // A child with no Value element or with empty text is dropped together with its
                // whole subtree, because the recursion only continues into accepted children.
                if ((valueElement != null) && (valueElement.InnerText.Length > 0))
                {
                    PDictItem childDictItem = new PDictItem(valueElement.InnerText);

                    // The child is attached before recursing so that its own children are added
                    // beneath it rather than beneath the parent.
                    dictItem.ChildDictItems.Add(childDictItem);

                    BuildDictItems(childDictItemElement, childDictItem);
                }
            }
        }

        #endregion

        #region BuildObjects

        /// <summary>
        /// Adds one PObject per named Class element and parses its attributes; these objects are
        /// what every later pass finds by name.
        /// </summary>
        private static void BuildObjects(XmlElement queryStructElement, PDatabaseStructure databaseStructure,
                                        PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] classElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Class");

            foreach (XmlElement classElement in classElements)
            {
                string className = classElement.Attributes["name"].Value;
                // The match is exact and case-sensitive; a class named Audit gets no object, so
                // later lookups of it by name or id find no object and whatever refers to it is
                // dropped.
                if(className.Equals("Audit"))
                    continue;

                PObject obj = new PObject(className);

                // Attributes are parsed only for an object that Add accepts, so a Class element
                // whose object Add rejects contributes no attributes.
                if (databaseStructure.Objects.Add(obj))
                {
                    PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(obj.Name);

                    BuildAttributes(classElement, obj, xmlObject, databaseStructure, xmlSysInfo);
                }
            }
        }

        /// <summary>
        /// Parses each named Attribute child through AttributeParser, passing the object name so
        /// inline dictionaries can be named after it and the structure so named dictionaries can be
        /// found; an attribute whose parse returns null is left out.
        /// </summary>
        private static void BuildAttributes(XmlElement classElement, PObject obj, PXmlObject xmlObject,
                                        PDatabaseStructure databaseStructure, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] attributeElements = PXmlHelper.GetChildElementsWithNameAttribute(classElement, "Attribute");

            foreach (XmlElement attributeElement in attributeElements)
            {
                PAttribute attribute = AttributeParser.ParseAttribute(attributeElement, obj.Name, databaseStructure, xmlSysInfo);
                if (attribute != null)
                {
                    obj.Attributes.Add(attribute);
                }
            }
        }

        #endregion

        #region BuildLinks

        /// <summary>
        /// Creates a PLink for each named Relationship element that has both a Parent and a Child
        /// child element resolving to two different objects; anything that does not resolve is
        /// skipped without error.
        /// </summary>
        private static void BuildLinks(XmlElement queryStructElement, PDatabaseStructure databaseStructure,
                                      PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] relationshipElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Relationship");

            foreach (XmlElement relationshipElement in relationshipElements)
            {
                XmlElement parentElement = relationshipElement["Parent"];
                XmlElement childElement = relationshipElement["Child"];

                if ((parentElement != null) && (childElement != null))
                {
                    PObject parentObj = null;

                    // The parent is found by its name attribute when present; class.ID is read
                    // only when name is absent, so a name that matches no object is not retried by
                    // id.
                    XmlAttribute objParentAttribute = parentElement.Attributes["name"];
                    if (objParentAttribute != null)
                    {
                        parentObj = databaseStructure.Objects.GetEntity(objParentAttribute.Value);
                    }
                    else
                    {
                        // class.ID must parse as an unsigned integer and match a system-info
                        // object, whose name is then looked up among the objects BuildObjects
                        // created.
                        XmlAttribute objParentIdAttribute = parentElement.Attributes["class.ID"];
                        uint id;
                        if ((objParentIdAttribute != null) &&
                            uint.TryParse(objParentIdAttribute.Value, out id))
                        {
                            PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(id);
                            if (xmlObject != null)
                            {
                                parentObj = databaseStructure.Objects.GetEntity(xmlObject.Name);
                            }
                        }
                    }

                    if (parentObj != null)
                    {
                        PObject childObj = null;
                        XmlAttribute objChildAttribute = childElement.Attributes["name"];
                        if (objChildAttribute != null)
                        {
                            childObj = databaseStructure.Objects.GetEntity(objChildAttribute.Value);
                        }
                        else
                        {
                            // The child side is given by an attribute id, not a class id: the
                            // object that owns that attribute is taken as the child.
                            XmlAttribute objChildIdAttribute = childElement.Attributes["attr.ID"];
                            uint id;
                            if ((objChildIdAttribute != null) &&
                                uint.TryParse(objChildIdAttribute.Value, out id))
                            {
                                // Scans system-info objects in order and stops at the first whose
                                // attributes hold this id, so if several objects share the id the
                                // earliest wins; a match whose object is not in the structure
                                // leaves childObj null and the scan goes on.
                                for (int i = 0; (i < xmlSysInfo.XmlObjects.Count) &&
                                                (childObj == null); i++)
                                {
                                    PXmlAttribute xmlAttribute =
                                        xmlSysInfo.XmlObjects[i].XmlAttributes.GetXmlEntityById(id);
                                    if (xmlAttribute != null)
                                    {
                                        childObj = databaseStructure.Objects.GetEntity(
                                            xmlSysInfo.XmlObjects[i].Name);
                                    }
                                }
                            }
                        }

                        // A relationship whose parent and child resolve to the same object is
                        // dropped, so no link points from an object to itself.
                        if ((childObj != null) && (parentObj != childObj))
                        {
                            bool delCascade;
                            XmlAttribute delCascadeAttribute = relationshipElement.Attributes["delcascade"];
                            // Cascading delete is on by default; only a delcascade value of
                            // exactly "no" turns it off, so "No" or "false" still cascade.
                            delCascade = !((delCascadeAttribute != null) && delCascadeAttribute.Value.Equals("no"));

                            // The link takes the Relationship element's own name, which
                            // BuildBiLinks and BuildUniqs later use to find it.
                            PLink link = new PLink(relationshipElement.Attributes["name"].Value, parentObj, 
                                                   childObj, delCascade);

                            databaseStructure.Links.Add(link);
                        }
                    }
                }
            }
        }


        #endregion

        #region BuildBiLinks

        /// <summary>
        /// Pairs two existing links into a PBiLink when both have the given class as their child
        /// object; the class and each of the two links may be named directly or given by id, and a
        /// name takes precedence over an id.
        /// </summary>
        private static void BuildBiLinks(XmlElement queryStructElement, PDatabaseStructure databaseStructure,
                                      PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] biLinkElements = PXmlHelper.GetChildElements(queryStructElement, "BiLink");

            foreach(XmlElement biLinkElement in biLinkElements)
            {
                PObject obj = null;
                XmlAttribute classAttribute = biLinkElement.Attributes["class"];
                if (classAttribute != null)
                {
                    obj = databaseStructure.Objects.GetEntity(classAttribute.Value);
                }
                else
                {
                    XmlAttribute classIDAttribute = biLinkElement.Attributes["class.ID"];
                    uint id;
                    if ((classIDAttribute != null) && uint.TryParse(classIDAttribute.Value, out id))
                    {
                        // class.ID resolves through the system-info objects to a name, which is
                        // then looked up among the built objects.
                        PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(id);
                        if (xmlObject != null)
                        {
                            obj = databaseStructure.Objects.GetEntity(xmlObject.Name);
                        }
                    }
                }

                if (obj != null)
                {
                    PLink firstLink = null;
                    XmlAttribute firstAttribute = biLinkElement.Attributes["First"];
                    if (firstAttribute != null)
                    {
                        firstLink = databaseStructure.Links.GetEntity(firstAttribute.Value);
                    }
                    else
                    {
                        XmlAttribute firstIDAttribute = biLinkElement.Attributes["First.ID"];
                        uint id;
                        if ((firstIDAttribute != null) && uint.TryParse(firstIDAttribute.Value, out id))
                        {
                            // First.ID and Second.ID are ids in the system-wide link table; the
                            // link is then fetched from the structure by name, so it must have
                            // been created by BuildLinks.
                            PXmlLink xmlLink = xmlSysInfo.XmlLinks.GetXmlEntityById(id);
                            if (xmlLink != null)
                            {
                                firstLink = databaseStructure.Links.GetEntity(xmlLink.Name);
                            }
                        }
                    }

                    if (firstLink != null)
                    {
                        PLink secondLink = null;
                        XmlAttribute secondAttribute = biLinkElement.Attributes["Second"];
                        if (secondAttribute != null)
                        {
                            secondLink = databaseStructure.Links.GetEntity(secondAttribute.Value);
                        }
                        else
                        {
                            XmlAttribute secondIDAttribute = biLinkElement.Attributes["Second.ID"];
                            uint id;
                            if ((secondIDAttribute != null) && uint.TryParse(secondIDAttribute.Value, out id))
                            {
                                PXmlLink xmlLink = xmlSysInfo.XmlLinks.GetXmlEntityById(id);
                                if (xmlLink != null)
                                {
                                    secondLink = databaseStructure.Links.GetEntity(xmlLink.Name);
                                }
                            }
                        }

                        // The two links must differ and both must have obj as their child; for
                        // example links A->C and B->C with class C form a bi-link, while A->C and
                        // C->B do not.
                        if ((secondLink != null) && (firstLink != secondLink) &&
                            (obj == firstLink.ChildObject) && (obj == secondLink.ChildObject))
                        {
                            PBiLink biLink = new PBiLink(firstLink, secondLink);
                            databaseStructure.BiLinks.Add(biLink);
                        }
                    }
                }
            }
        }

        #endregion

        #region BuildUniqs

        /// <summary>
        /// For each Class whose object was built, turns every named Uniqueset child into a PUniq
        /// whose items are attributes or links of the structure.
        /// </summary>
        private static void BuildUniqs(XmlElement queryStructElement, PDatabaseStructure databaseStructure,
                                       PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] classElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Class");

            foreach (XmlElement classElement in classElements)
            {
                // Class elements are walked again here, so an object BuildObjects skipped or
                // rejected is not found and its unique sets are ignored.
                PObject obj = databaseStructure.Objects.GetEntity(classElement.Attributes["name"].Value);
                if (obj != null)
                {
                    // Looked up once per class and passed to BuildUniqAttrs to resolve attr.ID
                    // entries; when it is null only entries given by name can be resolved.
                    PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(obj.Name);

                    XmlElement[] uniqSetElements = PXmlHelper.GetChildElementsWithNameAttribute(classElement, "Uniqueset");
                    foreach (XmlElement uniqSetElement in uniqSetElements)
                    {
                        PUniq uniq = new PUniq(uniqSetElement.Attributes["name"].Value);

                        // Items are filled only for a uniq that Add accepts.
                        if (obj.Uniqs.Add(uniq))
                        {
                            BuildUniqAttrs(classElement, uniqSetElement, databaseStructure, obj, uniq, 
                                                xmlObject, xmlSysInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each Attribute child of a Uniqueset into an item; an entry names either an object
        /// attribute or a link, by name in its attribute attribute or by id in attr.ID.
        /// </summary>
        private static void BuildUniqAttrs(XmlElement classElement, XmlElement uniqElement, 
                                        PDatabaseStructure databaseStructure, PObject obj, PUniq uniq, 
                                        PXmlObject xmlObject, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] attributeElements = PXmlHelper.GetChildElements(uniqElement, "Attribute");

            foreach(XmlElement attributeElement in attributeElements)
            {
                // The XML attribute called "attribute" carries the name; when it is present
                // attr.ID is not consulted at all.
                XmlAttribute nameAttribute = attributeElement.Attributes["attribute"];

                if (nameAttribute != null)
                {
                    // Attribute names are tried before link names, so when an attribute and a link
                    // share a name the attribute wins.
                    PAttribute attribute = obj.Attributes.GetEntity(nameAttribute.Value);
                    if (attribute != null)
                    {
                        PAttributeUniqItem attrUniqItem = new PAttributeUniqItem(attribute);
                        uniq.AttrUniqItems.Add(attrUniqItem);
                    }
                    else
                    {
                        // The link is searched among all links in the structure, not only those
                        // touching obj.
                        PLink link = databaseStructure.Links.GetEntity(nameAttribute.Value);
                        if (link != null)
                        {
                            PLinkUniqItem linkUniqItem = new PLinkUniqItem(link);
                            uniq.LinkUniqItems.Add(linkUniqItem);
                        }
                    }
                }
                else if (xmlObject != null)
                {
                    // The id is tried first as one of this class's attribute ids in the system
                    // info and, only when none matches, as a link id from the system-wide link
                    // table.
                    XmlAttribute attrIDAttribute = attributeElement.Attributes["attr.ID"];
                    uint id;

                    if ((attrIDAttribute != null) && uint.TryParse(attrIDAttribute.Value, out id))
                    {
                        PXmlAttribute xmlAttribute = xmlObject.XmlAttributes.GetXmlEntityById(id);
                        if (xmlAttribute != null)
                        {
                            // An id that matches a system-info attribute whose PAttribute was not
                            // built (for example because its type parse returned null) adds
                            // nothing, and the link table is not tried for it.
                            PAttribute attribute = obj.Attributes.GetEntity(xmlAttribute.Name);
                            if (attribute != null)
                            {
                                PAttributeUniqItem attrUniqItem = new PAttributeUniqItem(attribute);
                                uniq.AttrUniqItems.Add(attrUniqItem);
                            }
                        }
                        else
                        {
                            // Link ids come from the one table for the whole file, so the link
                            // found need not involve this class.
                            PXmlLink xmlLink = xmlSysInfo.XmlLinks.GetXmlEntityById(id);
                            if (xmlLink != null)
                            {
                                PLink link = databaseStructure.Links.GetEntity(xmlLink.Name);
                                if (link != null)
                                {
                                    PLinkUniqItem linkUniqItem = new PLinkUniqItem(link);
                                    uniq.LinkUniqItems.Add(linkUniqItem);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region BuildForms

        /// <summary>
        /// Attaches each named Form element to its object as a PForm that holds rewritten XML. A
        /// form is dropped if its class cannot be resolved or if MakeValidFormXml returns null.
        /// </summary>
        private static void BuildForms(XmlElement queryStructElement, PDatabaseStructure databaseStructure,
                                        PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] formElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Form");

            foreach (XmlElement formElement in formElements)
            {
                PObject obj = null;
                XmlAttribute classAttribute = formElement.Attributes["class"];
                // The class attribute takes precedence; class.ID is read only when class is absent
                // and resolves through the system info to the object's name.
                if (classAttribute != null)
                {
                    obj = databaseStructure.Objects.GetEntity(classAttribute.Value);
                }
                else
                {
                    XmlAttribute classIDAttribute = formElement.Attributes["class.ID"];
                    uint classID;

                    if((classIDAttribute != null) && uint.TryParse(classIDAttribute.Value, out classID))
                    {
                        PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(classID);
                        if (xmlObject != null)
                        {
                            obj = databaseStructure.Objects.GetEntity(xmlObject.Name);
                        }
                    }
                }

                if (obj != null)
                {
                    // The form XML is rewritten from the original element; obj is passed so that a
                    // class.ID can be replaced by the name of the object resolved here.
                    string validFormXml = ValidFormXmlMaker.MakeValidFormXml(formElement, obj, xmlSysInfo);
                    if (validFormXml != null)
                    {
                        // The form is kept as an XML string rather than a node, so it no longer
                        // depends on the loaded document.
                        PForm form = new PForm(formElement.Attributes["name"].Value, validFormXml);

                        obj.Forms.Add(form);
                    }
                }
            }
        }

        /// <summary>
        /// Records the default form from the first Default child of the query-structure element,
        /// only when it carries both class and form attributes; the names are passed on as given,
        /// without checking here that such a class or form exists.
        /// </summary>
        private static void BuildDefaultForm(XmlElement queryStructElement, PDatabaseStructure databaseStructure)
        {
            XmlElement defaultFormElement = queryStructElement["Default"];

            if ((defaultFormElement != null) &&
                (defaultFormElement.Attributes["class"] != null) &&
                (defaultFormElement.Attributes["form"] != null))
            {
                databaseStructure.SetDefaultForm(defaultFormElement.Attributes["class"].Value,
                                                    defaultFormElement.Attributes["form"].Value);
            }
        }

        /// <summary>
        /// Maps an Attribute element's type value to a matching attribute kind and reads its common
        /// settings (name, length, nullable, default, precision) through small helpers that each
        /// fall back to a fixed value.
        /// </summary>
        private static class AttributeParser
        {
            /// <summary>
            /// Returns null for a missing type, for a type value not listed below (matching is
            /// case-sensitive), or when the chosen parser returns null, as it does for a missing or
            /// empty name.
            /// </summary>
            public static PAttribute ParseAttribute(XmlElement attributeElement, string objectName, 
                                                    PDatabaseStructure databaseStructure, PXmlSysInfo xmlSysInfo)
            {
                PAttribute attribute = null;
                XmlAttribute typeAttribute = attributeElement.Attributes["type"];
                if (typeAttribute != null)
                {
                    switch (typeAttribute.Value)
                    {
                        // All four string variants share one parser, which tells them apart by
                        // reading the type value again; l.string takes the plain parser, which
                        // reads no length, nullable flag or preformat.
                        case "string":
                            attribute = ParseStringWithSizeAttribute(attributeElement, objectName, databaseStructure, xmlSysInfo);
                            break;
                        case "m.string":
                            attribute = ParseStringWithSizeAttribute(attributeElement, objectName, databaseStructure, xmlSysInfo);
                            break;
                        case "d.string":
                            attribute = ParseStringWithSizeAttribute(attributeElement, objectName, databaseStructure, xmlSysInfo);
                            break;
                        case "md.string":
                            attribute = ParseStringWithSizeAttribute(attributeElement, objectName, databaseStructure, xmlSysInfo);
                            break;
                        case "l.string":
                            attribute = ParseStringAttribute(attributeElement);
                            break;
                        // int and double share a parser, which reads precision only for double.
                        case "int":
                            attribute = ParseNumberAttribute(attributeElement);
                            break;
                        case "double":
                            attribute = ParseNumberAttribute(attributeElement);
                            break;
                        case "date":
                            attribute = ParseDateAttribute(attributeElement);
                            break;
                        case "time":
                            attribute = ParseTimeAttribute(attributeElement);
                            break;
                        case "img":
                            attribute = ParseImageAttribute(attributeElement);
                            break;
                        case "file":
                            attribute = ParseFileAttribute(attributeElement);
                            break;
                        case "gaby":
                            attribute = ParseGabyAttribute(attributeElement);
                            break;
                    }
                }

                return attribute;
            }

            /// <summary>
            /// Reads only the name and the default text; a missing or empty name gives null.
            /// </summary>
            private static PStringAttribute ParseStringAttribute(XmlElement attributeElement)
            {
                PStringAttribute attribute = null;
                
                string name = GetAttributeName(attributeElement);
                if(name != null)
                {
                    string atrDefault = GetAttributeDefault(attributeElement);

                    attribute = new PStringAttribute(name, atrDefault);
                }

                return attribute;
            }

            /// <summary>
            /// When any dictionary marker is present (a DictItem child, dict or dict.ID) it first
            /// tries a dictionary attribute; if that gives null it falls back to a plain sized
            /// string with the same settings. The PDictionaryAttribute result is assignable to this
            /// return type, so callers receive it as a sized string attribute.
            /// </summary>
            private static PStringWithSizeAttribute ParseStringWithSizeAttribute(XmlElement attributeElement, string objectName, 
                                                               PDatabaseStructure databaseStructure, PXmlSysInfo xmlSysInfo)
            {
                PStringWithSizeAttribute attribute = null;
                if (attributeElement != null)
                {
                    if ((attributeElement["DictItem"] != null) ||
                         (attributeElement.Attributes["dict"] != null) ||
                         (attributeElement.Attributes["dict.ID"] != null))
                    {
                        attribute = ParseDictionaryAttribute(attributeElement, objectName, 
                                                            databaseStructure, xmlSysInfo);

                        // A null here means the name was missing or the dictionary did not
                        // resolve; the fallback below then builds a plain string, which is null
                        // too when the name is missing.
                        if (attribute != null)
                        {
                            return attribute;
                        }
                    }

                    string name = GetAttributeName(attributeElement);
                    if (name != null)
                    {
                        int atrSize = GetAttributeSize(attributeElement);
                        bool atrNullable = GetAttributeNullable(attributeElement);
                        string atrDefault = GetAttributeDefault(attributeElement);
                        // Here only the exact type m.string sets multiline, so an md.string that
                        // reaches this path is single-line, and no direct-read flag is carried for
                        // d.string or md.string.
                        bool multiline = attributeElement.Attributes["type"].Value.Equals("m.string");

                        Preformat[] preformat = null;
                        XmlElement preformatElement = attributeElement["Preformat"];
                        // Preformat is parsed only from a non-empty Preformat element; otherwise
                        // the attribute gets null rather than an empty array.
                        if (preformatElement != null && preformatElement.InnerText.Length > 0)
                        {
                            preformat = ParsePreformatString(preformatElement.InnerText);
                        }

                        attribute = new PStringWithSizeAttribute(name, atrSize, atrNullable, atrDefault,
                                                                    multiline, preformat);
                    }
                }

                return attribute;
            }

            /// <summary>
            /// Builds a dictionary-backed string attribute: the type value sets the multiline and
            /// direct-read flags, and the dictionary comes from an inline DictItem tree, a dict
            /// name or a dict.ID, tried in that order; an unresolved dictionary gives null.
            /// </summary>
            private static PDictionaryAttribute ParseDictionaryAttribute(XmlElement attributeElement, string objectName,
                                                                        PDatabaseStructure databaseStructure, 
                                                                        PXmlSysInfo xmlSysInfo)
            {
                PDictionaryAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    int atrSize = GetAttributeSize(attributeElement);
                    bool atrNullable = GetAttributeNullable(attributeElement);
                    string atrDefault = GetAttributeDefault(attributeElement);

                    bool multiline = false;
                    bool directRead = false;

                    // Plain string leaves both flags false; m.string is multiline, d.string is
                    // direct-read and md.string is both.
                    switch (attributeElement.Attributes["type"].Value)
                    {
                        case "m.string":
                            multiline = true;
                            break;
                        case "d.string":
                            directRead = true;
                            break;
                        case "md.string":
                            multiline = true;
                            directRead = true;
                            break;
                    }

                    Preformat[] preformat = null;
                    // Direct-read attributes ignore any Preformat element, so d.string and
                    // md.string always get a null preformat here.
                    if(!directRead)
                    {
                        XmlElement preformatElement = attributeElement["Preformat"];
                        if (preformatElement != null && preformatElement.InnerText.Length > 0)
                        {
                            preformat = ParsePreformatString(preformatElement.InnerText);
                        }
                    }

                    PDictionary dictionary = null;
                    XmlElement dictItemElement = attributeElement["DictItem"];
                    // An inline tree counts only when the first DictItem child has child nodes; an
                    // empty DictItem falls through to the dict and dict.ID checks.
                    if ((dictItemElement != null) && dictItemElement.HasChildNodes)
                    {
                        // The inline dictionary is named after its owner, e.g. object Person with
                        // attribute City gives Person.City, and is added to the structure's
                        // dictionaries.
                        dictionary = new PDictionary(objectName + "." + name, PDictionaryType.Simple);

                        PXmlDatabaseStructureBuilder.BuildDictItems(dictItemElement, dictionary.RootDictItem);

                        databaseStructure.Dictionaries.Add(dictionary);
                    }
                    else if(attributeElement.Attributes["dict"] != null)
                    {
                        // dict is looked up by name among dictionaries already in the structure,
                        // which is why BuildDictionaries runs before BuildObjects.
                        dictionary = databaseStructure.Dictionaries.GetEntity(
                                                                        attributeElement.Attributes["dict"].Value);
                    }
                    else if(attributeElement.Attributes["dict.ID"] != null)
                    {
                        uint id;
                        // dict.ID must parse as an unsigned integer; the matching system-info
                        // dictionary's name is then looked up among the built dictionaries.
                        if(uint.TryParse(attributeElement.Attributes["dict.ID"].Value, out id))
                        {
                            PXmlDictionary xmlDictionary = xmlSysInfo.XmlDictionaries.GetXmlEntityById(id);
                            if (xmlDictionary != null)
                            {
                                dictionary = databaseStructure.Dictionaries.GetEntity(xmlDictionary.Name);
                            }
                        }
                    }

                    attribute = dictionary != null
                                    ? new PDictionaryAttribute(name, atrSize, atrNullable, atrDefault,
                                                              multiline, preformat, dictionary, directRead)
                                    : null;
                }

                return attribute;
            }

            /// <summary>
            /// Reads preformat names up to the first ":X": characters collect into a token and each
            /// '(' ends one; the tokens LTrim, RTrim, Upper and Lower are kept in order and others
            /// dropped. Example: "Upper(LTrim(:X))" has ":X" at index 12, so indexes 0 to 11 are
            /// scanned, giving Upper then LTrim.
            /// </summary>
            private static Preformat[] ParsePreformatString(string preformatString)
            {
                List<Preformat> preformatList = new List<Preformat>();

                // With no ":X" IndexOf returns -1, the loop never runs and the result is an empty
                // array; anything after ":X" is never read.
                int preformatLength = preformatString.IndexOf(":X");

                StringBuilder preformatBuilder = new StringBuilder();
                for (int i = 0; i < preformatLength; i++)
                {
                    char character = preformatString[i];
                    if (character.Equals('('))
                    {
                        string preformatType = preformatBuilder.ToString();

                        if (preformatType.Equals("LTrim"))
                        {
                            preformatList.Add(Preformat.LTrim);
                        }
                        else if (preformatType.Equals("RTrim"))
                        {
                            preformatList.Add(Preformat.RTrim);
                        }
                        else if (preformatType.Equals("Upper"))
                        {
                            preformatList.Add(Preformat.Upper);
                        }
                        else if (preformatType.Equals("Lower"))
                        {
                            preformatList.Add(Preformat.Lower);
                        }

                        // The token is cleared after every '(' whether or not it matched, so an
                        // unknown wrapper does not spoil the next name.
                        preformatBuilder.Remove(0, preformatBuilder.Length);
                    }
                    else
                    {
                        // Every other character, including ')' and spaces, is appended, so a token
                        // matches only when nothing but its name lies between the start or the
                        // previous '(' and its own '('; "Upper( LTrim(" keeps Upper alone.
                        preformatBuilder.Append(character);
                    }
                }

                return preformatList.ToArray();
            }

            /// <summary>
            /// Reads length, nullable, a decimal default and, for double only, precision; an int
            /// always gets precision 0.
            /// </summary>
            private static PNumberAttribute ParseNumberAttribute(XmlElement attributeElement)
            {
                PNumberAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    int atrSize = GetAttributeSize(attributeElement);
                    byte atrPrec = 0;
                    if (attributeElement.Attributes["type"].Value.Equals("double"))
                    {
                        atrPrec = GetAttributePrecision(attributeElement);
                    }
                    bool atrNullable = GetAttributeNullable(attributeElement);

                    decimal? atrDefault = null;
                    XmlElement defaultElement = attributeElement["Default"];
                    if ((defaultElement != null) && (defaultElement.InnerText.Length > 0))
                    {
                        decimal dNum;
                        // The default is parsed with decimal.TryParse under the current culture;
                        // text that does not parse leaves the default null.
                        if (decimal.TryParse(defaultElement.InnerText, out dNum))
                        {
                            atrDefault = dNum;
                        }
                    }

                    // The length is cast to a byte for the constructor; GetAttributeSize has
                    // already turned a missing, non-numeric or non-positive length into 0.
                    attribute = new PNumberAttribute(name, (byte) atrSize, atrPrec, atrNullable, atrDefault);
                }

                return attribute;
            }

            /// <summary>
            /// A date default is either the keyword TODAY, kept as a flag rather than a fixed date,
            /// or text parsed by DateTime.TryParse under the current culture; anything else leaves
            /// both unset.
            /// </summary>
            private static PDateAttribute ParseDateAttribute(XmlElement attributeElement)
            {
                PDateAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    bool atrNullable = GetAttributeNullable(attributeElement);

                    bool atrDefToday = false;
                    DateTime? atrDefault = null;
                    XmlElement defaultElement = attributeElement["Default"];
                    if (defaultElement != null)
                    {
                        if (defaultElement.InnerText.Length > 0)
                        {
                            // TODAY is matched case-sensitively and excludes a parsed date, so at
                            // most one of the flag and atrDefault is set.
                            if (defaultElement.InnerText.Equals("TODAY"))
                            {
                                atrDefToday = true;
                            }
                            else
                            {
                                DateTime date;
                                if (DateTime.TryParse(defaultElement.InnerText, out date))
                                {
                                    atrDefault = date;
                                }
                            }
                        }
                    }

                    attribute = new PDateAttribute(name, atrNullable, atrDefToday, atrDefault);
                }

                return attribute;
            }

            private static PTimeAttribute ParseTimeAttribute(XmlElement attributeElement)
            {
                PTimeAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    bool atrNullable = GetAttributeNullable(attributeElement);

                    bool atrDefNow = false;
                    DateTime? atrDefault = null;
                    XmlElement defaultElement = attributeElement["Default"];
                    if (defaultElement != null)
                    {
                        if (defaultElement.InnerText != null && defaultElement.InnerText.Length > 0)
                        {
                            // Unlike dates, both TODAY and NOW set the same current-time flag
                            // here.
                            if (defaultElement.InnerText.Equals("TODAY") || defaultElement.InnerText.Equals("NOW"))
                            {
                                atrDefNow = true;
                            }
                            else
                            {
                                DateTime date;
                                if (DateTime.TryParse(defaultElement.InnerText, out date))
                                {
                                    atrDefault = date;
                                }
                            }
                        }
                    }

                    attribute = new PTimeAttribute(name, atrNullable, atrDefNow, atrDefault);
                }

                return attribute;
            }

            /// <summary>
            /// Only a name and a length are read; a missing or invalid length becomes 0.
            /// </summary>
            private static PImageAttribute ParseImageAttribute(XmlElement attributeElement)
            {
                PImageAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    int atrSize = GetAttributeSize(attributeElement);

                    attribute = new PImageAttribute(name, atrSize);
                }

                return attribute;
            }

            /// <summary>
            /// Reads the same two settings as the image parser: a name and a length that falls back
            /// to 0.
            /// </summary>
            private static PFileAttribute ParseFileAttribute(XmlElement attributeElement)
            {
                PFileAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    int atrSize = GetAttributeSize(attributeElement);

                    attribute = new PFileAttribute(name, atrSize);
                }

                return attribute;
            }

            /// <summary>
            /// Only the name is read for this type.
            /// </summary>
            private static PGabyAttribute ParseGabyAttribute(XmlElement attributeElement)
            {
                PGabyAttribute attribute = null;

                string name = GetAttributeName(attributeElement);
                if (name != null)
                {
                    attribute = new PGabyAttribute(name);
                }

                return attribute;
            }

            /// <summary>
            /// Gives null both for a missing and for an empty name attribute, which every parser
            /// treats as a reason to return null.
            /// </summary>
            private static string GetAttributeName(XmlElement attributeElement)
            {
                string name = null;
                if (attributeElement != null)
                {
                    XmlAttribute nameAttribute = attributeElement.Attributes["name"];
                    if ((nameAttribute != null) && (nameAttribute.Value.Length > 0))
                    {
                        name = nameAttribute.Value;
                    }
                }
                return name;
            }

            /// <summary>
            /// Reads the length attribute, which counts only when it parses as an int greater than
            /// zero; "40" gives 40 while "0", "-5" or "abc" give 0.
            /// </summary>
            private static int GetAttributeSize(XmlElement attributeElement)
            {
                int size = 0;
                if (attributeElement != null)
                {
                    XmlAttribute sizeAttribute = attributeElement.Attributes["length"];
                    int atrSize;
                    if ((sizeAttribute != null) && int.TryParse(sizeAttribute.Value, out atrSize) &&
                        (atrSize > 0))
                    {
                        size = atrSize;
                    }
                }
                return size;
            }

            /// <summary>
            /// Reads precision with byte.TryParse, so values 0 to 255 are kept and anything else,
            /// such as "300" or "-1", gives 0.
            /// </summary>
            private static byte GetAttributePrecision(XmlElement attributeElement)
            {
                byte precision = 0;
                if (attributeElement != null)
                {
                    XmlAttribute precisionAttribute = attributeElement.Attributes["precision"];
                    byte atrPrecision;
                    if ((precisionAttribute != null) && byte.TryParse(precisionAttribute.Value, out atrPrecision))
                    {
                        precision = atrPrecision;
                    }
                }
                return precision;
            }

            /// <summary>
            /// Attributes are nullable unless their nullable value is exactly "no".
            /// </summary>
            private static bool GetAttributeNullable(XmlElement attributeElement)
            {
                bool nullable = true;
                if (attributeElement != null)
                {
                    XmlAttribute nullableAttribute = attributeElement.Attributes["nullable"];
                    if ((nullableAttribute != null) &&
                        nullableAttribute.Value.Equals("no"))
                    {
                        nullable = false;
                    }
                }
                return nullable;
            }

            /// <summary>
            /// An empty Default element counts as no default and gives null.
            /// </summary>
            private static string GetAttributeDefault(XmlElement attributeElement)
            {
                string atrDefault = null;
                if (attributeElement != null)
                {
                    XmlElement defaultElement = attributeElement["Default"];
                    if ((defaultElement != null) && (defaultElement.InnerText.Length > 0))
                    {
                        atrDefault = defaultElement.InnerText;
                    }
                }
                return atrDefault;
            }
        }

        /// <summary>
        /// Produces the XML text stored with each form: a deep copy of the Form element whose
        /// id-based references are replaced by names, so the stored form can be read without the
        /// system info.
        /// </summary>
        private static class ValidFormXmlMaker
        {
            public static string MakeValidFormXml(XmlElement formElement, PObject obj, PXmlSysInfo xmlSysInfo)
            {
                // A deep clone is edited so the loaded document is left unchanged.
                XmlElement validFormElement = (XmlElement) formElement.CloneNode(true);

                // The form's own id is dropped rather than translated into a name.
                if (validFormElement.Attributes["id"] != null)
                {
                    validFormElement.Attributes.RemoveNamedItem("id");
                }

                // class.ID is replaced by the name of the object BuildForms already resolved; a
                // form given by class keeps that attribute as it is.
                if (validFormElement.Attributes["class.ID"] != null)
                {
                    validFormElement.Attributes.RemoveNamedItem("class.ID");
                    validFormElement.SetAttribute("class", obj.Name);
                }

                // Looked up once and shared by the Attribute and Subform rewrites, which refer to
                // this same object; the SK and FK entries name other classes through their own
                // class.ID and resolve those themselves.
                PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(obj.Name);

                // Only elements directly inside Tab elements that are themselves direct children
                // of the form are rewritten; anything nested deeper keeps its ids.
                XmlElement[] tabElements = PXmlHelper.GetChildElements(validFormElement, "Tab");

                foreach(XmlElement tabElement in tabElements)
                {
                    foreach (XmlNode node in tabElement.ChildNodes)
                    {
                        // Text, comments and other non-element nodes are skipped.
                        if (!(node is XmlElement))
                        {
                            continue;
                        }

                        // The SK and FK variants share handlers; element names not listed here are
                        // left untouched.
                        switch (node.Name)
                        {
                            case "Attribute":
                                MakeAttributeElement((XmlElement)node, xmlObject);
                                break;
                            case "Subform":
                                MakeSubformElement((XmlElement)node, xmlObject);
                                break;
                            case "SKSubform":
                                MakeSKFKSubformElement((XmlElement)node, xmlSysInfo);
                                break;
                            case "SKSubattr":
                                MakeSKFKSubattrElement((XmlElement)node, xmlSysInfo);
                                break;
                            case "FKSubform":
                                MakeSKFKSubformElement((XmlElement)node, xmlSysInfo);
                                break;
                            case "FKSubattr":
                                MakeSKFKSubattrElement((XmlElement)node, xmlSysInfo);
                                break;
                        }
                    }
                }

                // The rewritten copy is returned as its outer XML string.
                return validFormElement.OuterXml;
            }

            /// <summary>
            /// Replaces "attr.ID" with "name" and "class", using this form's own object. An id that
            /// does not resolve, or an object the system info does not hold, leaves the element
            /// unchanged.
            /// </summary>
            private static void MakeAttributeElement(XmlElement attributeElement, PXmlObject xmlObject)
            {
                XmlAttribute attrIDAttribute = attributeElement.Attributes["attr.ID"];
                uint id;
                if ((attrIDAttribute != null) && (xmlObject != null) && uint.TryParse(attrIDAttribute.Value, out id))
                {
                    PXmlAttribute xmlAttribute = xmlObject.XmlAttributes.GetXmlEntityById(id);
                    if (xmlAttribute != null)
                    {
                        attributeElement.Attributes.RemoveNamedItem("attr.ID");
                        attributeElement.SetAttribute("name", xmlAttribute.Name);
                        attributeElement.SetAttribute("class", xmlObject.Name);
                    }
                }
            }

            /// <summary>
            /// Resolves "form.ID" against the forms of this same object. Any "class.ID" is replaced
            /// with this object's name, whatever its value. An object the system info does not hold
            /// leaves the element unchanged.
            /// </summary>
            private static void MakeSubformElement(XmlElement subformElement, PXmlObject xmlObject)
            {
                XmlAttribute formIdAttribute = subformElement.Attributes["form.ID"];
                uint id;
                if ((formIdAttribute != null) && (xmlObject != null) && uint.TryParse(formIdAttribute.Value, out id))
                {
                    PXmlForm xmlForm = xmlObject.XmlForms.GetXmlEntityById(id);
                    if (xmlForm != null)
                    {
                        subformElement.Attributes.RemoveNamedItem("form.ID");
                        subformElement.SetAttribute("name", xmlForm.Name);
                    }
                }

                // This step runs even when form.ID did not resolve, so a subform can gain a class
                // name while keeping its form.ID.
                if((subformElement.Attributes["class.ID"] != null) && (xmlObject != null))
                {
                    subformElement.Attributes.RemoveNamedItem("class.ID");
                    subformElement.SetAttribute("class", xmlObject.Name);
                }
            }

            /// <summary>
            /// Rewrites a subform that names another class: class.ID picks a system-info object and
            /// form.ID one of that object's forms. Only when both resolve are the two ids replaced
            /// by name and class and the nested Relationship rewritten; otherwise the element, its
            /// Relationship included, is left as it is.
            /// </summary>
            private static void MakeSKFKSubformElement(XmlElement subformElement, PXmlSysInfo xmlSysInfo)
            {
                XmlAttribute formIDAttribute = subformElement.Attributes["form.ID"];
                XmlAttribute classIDAttribute = subformElement.Attributes["class.ID"];
                uint classId;

                if ((formIDAttribute != null) &&
                    (classIDAttribute != null) &&
                    uint.TryParse(classIDAttribute.Value, out classId))
                {
                    PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(classId);

                    uint formId;
                    if ((xmlObject != null) && uint.TryParse(formIDAttribute.Value, out formId))
                    {
                        PXmlForm xmlForm = xmlObject.XmlForms.GetXmlEntityById(formId);
                        if (xmlForm != null)
                        {
                            subformElement.Attributes.RemoveNamedItem("form.ID");
                            subformElement.Attributes.RemoveNamedItem("class.ID");
                            subformElement.SetAttribute("name", xmlForm.Name);
                            subformElement.SetAttribute("class", xmlObject.Name);

                            // Only the first Relationship child is rewritten, and only after the
                            // form has resolved.
                            MakeRelationshipElement(subformElement["Relationship"], xmlSysInfo);
                        }
                    }
                }
            }

            /// <summary>
            /// Works like MakeSKFKSubformElement, but resolves attr.ID among the attributes of the
            /// class given by class.ID.
            /// </summary>
            private static void MakeSKFKSubattrElement(XmlElement subattrElement, PXmlSysInfo xmlSysInfo)
            {
                XmlAttribute attrIDAttribute = subattrElement.Attributes["attr.ID"];
                XmlAttribute classIDAttribute = subattrElement.Attributes["class.ID"];
                uint classId;

                if ((attrIDAttribute != null) &&
                    (classIDAttribute != null) &&
                    uint.TryParse(classIDAttribute.Value, out classId))
                {
                    PXmlObject xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(classId);

                    uint attrId;
                    if ((xmlObject != null) && uint.TryParse(attrIDAttribute.Value, out attrId))
                    {
                        PXmlAttribute xmlAttribute = xmlObject.XmlAttributes.GetXmlEntityById(attrId);
                        if (xmlAttribute != null)
                        {
                            subattrElement.Attributes.RemoveNamedItem("attr.ID");
                            subattrElement.Attributes.RemoveNamedItem("class.ID");
                            subattrElement.SetAttribute("name", xmlAttribute.Name);
                            subattrElement.SetAttribute("class", xmlObject.Name);

                            // As with subforms, the Relationship is rewritten only after the
                            // attribute has resolved.
                            MakeRelationshipElement(subattrElement["Relationship"], xmlSysInfo);
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces "Rel.ID" with the link's name. A missing element, or an id that is missing
            /// or does not resolve, leaves the element unchanged.
            /// </summary>
            private static void MakeRelationshipElement(XmlElement relationshipElement, PXmlSysInfo xmlSysInfo)
            {
                if (relationshipElement == null)
                {
                    return;
                }

                XmlAttribute relIDAttribute = relationshipElement.Attributes["Rel.ID"];
                uint id;
                if ((relIDAttribute != null) && uint.TryParse(relIDAttribute.Value, out id))
                {
                    // Rel.ID is looked up in the system-wide link table, not among the links
                    // BuildLinks created, so the name written may belong to a relationship that
                    // BuildLinks dropped.
                    PXmlLink xmlLink = xmlSysInfo.XmlLinks.GetXmlEntityById(id);
                    if (xmlLink != null)
                    {
                        relationshipElement.Attributes.RemoveNamedItem("Rel.ID");
                        relationshipElement.SetAttribute("name", xmlLink.Name);
                    }
                }
            }
        }
        
        #endregion
    }
}
