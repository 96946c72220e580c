/*
 * Turns the QUERY_STRUCT section of a query file into a PXmlSysInfo. Dictionaries and classes are
 * read first, then relationships and forms are resolved against the classes already collected.
 * Each entity takes its name from the name attribute and its id from the id attribute, with 0
 * mapped to null so that id lookups skip it. Elements that are unnamed, duplicated, lack a type
 * attribute or point to an unknown class are dropped without notice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PortretXmlLibrary
{
    internal class PXmlSysInfoBuilder
    {
        #region public constructors

        /// <summary>
        /// Only the path is captured here; the file is checked and read later, in BuildXmlSysInfo.
        /// </summary>
        public PXmlSysInfoBuilder(string xmlFilePath)
        {
            xmlFile = new FileInfo(xmlFilePath);
        } 

        #endregion

        #region public methods

        public PXmlSysInfo BuildXmlSysInfo()
        {
            // If the file has no QUERY_STRUCT directly under the expected root, the helper returns
            // null and the first builder step throws NullReferenceException.
            if (!xmlFile.Exists) throw new FileNotFoundException(xmlFile.FullName);

            XmlElement queryStructElement = PXmlHelper.GetQueryStructElement(xmlFile.FullName);
            PXmlSysInfo xmlSysInfo = new PXmlSysInfo();
            // Order matters: links and forms look up classes in XmlObjects, so BuildXmlObjects
            // must run before them, while dictionaries are independent.
            BuildXmlDictionaries(queryStructElement, xmlSysInfo);
            BuildXmlObjects(queryStructElement, xmlSysInfo);
            BuildXmlLinks(queryStructElement, xmlSysInfo);
            BuildXmlForms(queryStructElement, xmlSysInfo);

            return xmlSysInfo;
        }

        #endregion

        #region private static methods

        private static void BuildXmlDictionaries(XmlElement queryStructElement, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] dictionaryElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Dictionary");
            foreach (XmlElement dictionaryElement in dictionaryElements)
            {
                uint id = PXmlHelper.GetIdAttributeValue(dictionaryElement);
                string name = dictionaryElement.Attributes["name"].Value;
                PXmlDictionary xmlDictionary = new PXmlDictionary(name, id > 0 ? id : (uint?)null);
                // A duplicate name or id makes Add return false, and the dictionary is discarded.
                xmlSysInfo.XmlDictionaries.Add(xmlDictionary);
            }
        }

        private static void BuildXmlObjects(XmlElement queryStructElement, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] objectElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Class");
            foreach (XmlElement objectElement in objectElements)
            {
                uint id = PXmlHelper.GetIdAttributeValue(objectElement);
                string name = objectElement.Attributes["name"].Value;
                PXmlObject xmlObject = new PXmlObject(name, id > 0 ? id : (uint?)null);
                // Attributes are read only for a newly added class, so a duplicate class element
                // contributes nothing, not even extra attributes.
                if (xmlSysInfo.XmlObjects.Add(xmlObject))  
                {
                    BuildXmlAttributes(objectElement, xmlObject, xmlSysInfo);
                }
            }
        }
        
        private static void BuildXmlAttributes(XmlElement classElement, PXmlObject xmlObject, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] attributeElements = PXmlHelper.GetChildElementsWithNameAttribute(classElement, "Attribute");
            foreach (XmlElement attributeElement in attributeElements)
            {
                uint id = PXmlHelper.GetIdAttributeValue(attributeElement);
                XmlAttribute typeAttribute = attributeElement.Attributes["type"];
                // Attributes without a type attribute are skipped; an empty type still reaches
                // PXmlAttribute, whose constructor throws ArgumentException and aborts the whole
                // build.
                if (typeAttribute != null)
                {
                    string name = attributeElement.Attributes["name"].Value;
                    PXmlAttribute xmlAttribute = new PXmlAttribute(name, id > 0 ? id : (uint?)null, typeAttribute.Value);
                    xmlObject.XmlAttributes.Add(xmlAttribute);
                }
            }

        }
        
        private static void BuildXmlLinks(XmlElement queryStructElement, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] relationshipElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Relationship");
            foreach (XmlElement relationshipElement in relationshipElements)
            {
                // The indexer takes the first direct child element with each name; a relationship
                // missing either end is skipped.
                XmlElement parentElement = relationshipElement["Parent"];
                XmlElement childElement = relationshipElement["Child"];
                if (parentElement != null && childElement != null)
                {
                    PXmlObject parentXmlObject = null;
                    XmlAttribute nameAttribute = parentElement.Attributes["name"];
                    // The name attribute wins over class.ID; when a name is present but unknown,
                    // the id is not tried and the relationship is dropped.
                    if (nameAttribute != null)
                    {
                        parentXmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(nameAttribute.Value);
                    }
                    else
                    {
                        XmlAttribute idAttribute = parentElement.Attributes["class.ID"];
                        uint objectId;
                        if (idAttribute != null && UInt32.TryParse(idAttribute.Value, out objectId))
                        {
                            parentXmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(objectId);
                        }
                    }
                    if (parentXmlObject != null)
                    {
                        PXmlObject childXmlObject = null;
                        nameAttribute = childElement.Attributes["name"];
                        if (nameAttribute != null)
                        {
                            childXmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(nameAttribute.Value);
                        }
                        else
                        {
                            // Without a name, the child end is given as an attribute id, so the
                            // owning class is found by searching each class's attributes in list
                            // order. Example: attr.ID="17" picks the first class that holds an
                            // attribute with id 17.
                            XmlAttribute idAttribute = childElement.Attributes["attr.ID"];
                            uint childObjectAttributeId;
                            if (idAttribute != null && UInt32.TryParse(idAttribute.Value, out childObjectAttributeId))
                            {
                                // The loop stops as soon as childXmlObject is set, so later classes
                                // are not searched.
                                for (int i = 0; i < xmlSysInfo.XmlObjects.Count && childXmlObject == null; ++i)
                                {
                                    PXmlObject tmpXmlObject = xmlSysInfo.XmlObjects[i];
                                    PXmlAttribute tmpXmlAttribute = tmpXmlObject.XmlAttributes.GetXmlEntityById(childObjectAttributeId);
                                    if (tmpXmlAttribute != null)
                                    {
                                        childXmlObject = tmpXmlObject;
                                    }
                                }
                            }
                        }
                        // A relationship whose two ends resolve to the same class object is not
                        // recorded, and the link keeps only the relationship's name and id.
                        if (childXmlObject != null && !ReferenceEquals(parentXmlObject, childXmlObject))
                        {
                            uint id = PXmlHelper.GetIdAttributeValue(relationshipElement);
                            string name = relationshipElement.Attributes["name"].Value;
                            PXmlLink xmlLink = new PXmlLink(name, id > 0 ? id : (uint?)null);
                            // Links with a duplicate name or id are dropped by Add.
                            xmlSysInfo.XmlLinks.Add(xmlLink);
                        }
                    }
                }
            }
        }

        private static void BuildXmlForms(XmlElement queryStructElement, PXmlSysInfo xmlSysInfo)
        {
            XmlElement[] formElements = PXmlHelper.GetChildElementsWithNameAttribute(queryStructElement, "Form");
            foreach (XmlElement formElement in formElements)
            {
                PXmlObject xmlObject = null;
                XmlAttribute classAttribute = formElement.Attributes["class"];
                // The class attribute takes precedence over class.ID, as in the parent lookup in
                // BuildXmlLinks; a class name that is present but unknown is not retried by id.
                if (classAttribute != null)
                {
                    xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityByName(classAttribute.Value);
                }
                else
                {
                    XmlAttribute idAttribute = formElement.Attributes["class.ID"];
                    uint objectId;
                    if (idAttribute != null && UInt32.TryParse(idAttribute.Value, out objectId))
                    {
                        xmlObject = xmlSysInfo.XmlObjects.GetXmlEntityById(objectId);
                    }
                }
                // Forms whose class cannot be resolved are ignored; resolved forms are attached to
                // that class, not to PXmlSysInfo.
                if (xmlObject != null)
                {
                    uint id = PXmlHelper.GetIdAttributeValue(formElement);
                    String name = formElement.Attributes["name"].Value;
                    PXmlForm xmlForm = new PXmlForm(name, id > 0 ? id : (uint?)null);
                    xmlObject.XmlForms.Add(xmlForm);
                }
            }

        }
        #endregion

        #region private fields

        private readonly FileInfo xmlFile;

        #endregion
    }
}
