/*
 * Edits an instrument whose resources come from a model in the instrument model library. A new
 * element starts with a unique name and an empty model, category and subcategory. Choosing a model
 * through SetFieldValue stores it, then OnFieldValueChange rebuilds the node within the same undo
 * step: old resource elements are removed, category and subcategory are copied from the library,
 * and a resource element is appended for each non-empty property list the editing model returns,
 * holding one UserData child per property. Setup and the tree text show category and subcategory
 * only once they are set.
 */
using System;
using System.Linq;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIModelBasedInstrumentNodeEditor Source
    class NIModelBasedInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region Public override

        /// <summary>
        /// The base shows a field for each attribute present, which may include the empty category
        /// attributes of a new element. While no model is chosen, those fields and the resources
        /// field are hidden again; once a model is set, they are shown even where their attributes
        /// are missing.
        /// </summary>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            //if model is not set, hide relevant fields
            if (string.IsNullOrEmpty(PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.instrumentModel)))
            {
                HideField(NodeFields.Category);
                HideField(NodeFields.Subcategory);
                HideField(NodeFields.ModelBasedInstrumentResources);
            }
            else
            {
                //if model is set, show relevant fields
                ShowField(NodeFields.Category);
                ShowField(NodeFields.Subcategory);
                ShowField(NodeFields.ModelBasedInstrumentResources);
            }
        }

        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // Only a new or converted element gets defaults. A conversion copies the name first,
            // so CreateAttribute leaves that name alone and adds only the three empty attributes.
            if (insertingNewElement)
            {
                CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.ModelBasedInstrument, true));
                CreateAttribute(xmlNode, PinMapXmlAttributes.instrumentModel, string.Empty);
                CreateAttribute(xmlNode, PinMapXmlAttributes.category, string.Empty);
                CreateAttribute(xmlNode, PinMapXmlAttributes.subcategory, string.Empty);
            }
        }

        protected override void OnFieldValueChange(NodeFields nodeField, string value)
        {
            base.OnFieldValueChange(nodeField, value);
            // SetFieldValue has already stored the value before calling this. Only a model change
            // triggers the rebuild, so a rename or any other edit leaves the resource elements as
            // they are.
            if (nodeField == NodeFields.InstrumentModel)
            {
                ChangeInstrumentModel(value);
            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets the display name to be used on the TreeView. Will consist of the Name attirbute
        /// value, if any, plus a label to identify the node type.
        /// </summary>
        /// <returns>Display Name</returns>
        public override string DisplayName
        {
            // With name X1, category C and subcategory S this gives "X1 {C, S}", and with no name
            // just "C, S". An empty category falls back to the localized model-based label and
            // ignores any subcategory.
            get
            {
                String nameAttribute = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
                String categoryName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.category);
                String subcategoryName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.subcategory);
                String modelBasedInstrumentName = "";

                //construct model-based name string
                if (String.IsNullOrEmpty(categoryName))
                {
                    modelBasedInstrumentName = LocalizedStrings.ModelBasedInstrument;
                }
                else
                {
                    modelBasedInstrumentName = categoryName;
                    modelBasedInstrumentName += (string.IsNullOrEmpty(subcategoryName) ? string.Empty : ", " + subcategoryName);
                }

                if (nameAttribute.Length > 0)
                {
                    return nameAttribute + " {" + modelBasedInstrumentName + "}";
                }
                else
                {
                    return modelBasedInstrumentName;
                }
            }
        }

        #endregion

        #region NIModelBasedInstrumentNodeEditor

        /// <summary>
        /// Model based instruments get user properties from the FileEditingController during 
        /// get, but SetXmlNode is needed when changing models and LiveEditor cannot call 
        /// PinMapEditingModel.UpdateModelBasedInstrument because it does NOT have access 
        /// to the PinMap, just the XmlNode and FileEditingController, so must route request 
        /// through FileEditingController.
        /// </summary>
        /// <param name="targetModel">the target model of this instrument</param>
        private void ChangeInstrumentModel(string targetModel)
        {
            //show dependant fields
            ShowField(NodeFields.ModelBasedInstrumentResources);
            ShowField(NodeFields.Category);
            ShowField(NodeFields.Subcategory);

            //get rid of old user data element pool
            RemoveModelBasedInstrumentUserDataElements(Node);

            //update category and subcategory
            UpdateModelCategory(targetModel);

            //get instrument name from node and add new nodes
            string nameAttribute = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
            // The editing model supplies one property list per resource for this name and target
            // model. The old resources were removed and the category updated just above, so
            // nothing of the previous model remains when the new elements are added.
            PropertyItemList[] properties = this.IPinMapEditingModel.GetUserPropertiesForModelBasedInstrument(nameAttribute, targetModel);
            foreach (PropertyItemList propertyItemList in properties)
            {
                // A list with no properties yields no resource element at all.
                if (propertyItemList.Properties.Any())
                {
                    // The element is built detached and is appended to the instrument only after
                    // its UserData children are in place.
                    XmlElement resourceElement = CreateResourceElement(Node, propertyItemList.Name);
                    foreach (NationalInstruments.PinMapFramework.InstrumentLibrary.ATML.IPropertyItem property in propertyItemList.Properties)
                    {
                        CreateModelBasedInstrumentUserDataElement(resourceElement, property.Name, property.StringValue);
                    }
                    Node.AppendChild(resourceElement);
                }
            }
            // Called the way SetFieldValue calls it after a rename, but with an empty old name,
            // once the new resources are in the node.
            FileEditingController.UpdateFirstResourceNameOnModelBasedInstrument(Node, string.Empty, nameAttribute);
        }

        /// <summary>
        /// Creates, without attaching it, a resource element in the instrument's namespace whose
        /// resourceOwner attribute holds the given name. Returns null when the node has no owner
        /// document.
        /// </summary>
        protected static XmlElement CreateResourceElement(XmlNode xmlNode, string resourceName)
        {
            if (xmlNode.OwnerDocument != null)
            {
                XmlElement result = xmlNode.OwnerDocument.CreateElement(PinMapXmlNodes.NIModelBasedInstrumentResource, xmlNode.NamespaceURI);
                XmlAttribute ownerAttribute = xmlNode.OwnerDocument.CreateAttribute(PinMapXmlAttributes.resourceOwner);
                ownerAttribute.Value = resourceName;
                result.Attributes.Append(ownerAttribute);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Appends to the resource element one UserData element carrying propertyName and
        /// propertyValue attributes. Nothing is added when the element has no owner document.
        /// </summary>
        protected static void CreateModelBasedInstrumentUserDataElement(XmlElement resourceElement, String propertyName, String propertyValue)
        {
            if (resourceElement.OwnerDocument != null)
            {
                XmlElement result = resourceElement.OwnerDocument.CreateElement(PinMapXmlNodes.NIModelBasedInstrumentResourceUserData, resourceElement.NamespaceURI);
                XmlAttribute nameAttribute = resourceElement.OwnerDocument.CreateAttribute(PinMapXmlAttributes.propertyName);
                nameAttribute.Value = propertyName;
                result.Attributes.Append(nameAttribute);
                XmlAttribute valueAttribute = resourceElement.OwnerDocument.CreateAttribute(PinMapXmlAttributes.propertyValue);
                valueAttribute.Value = propertyValue;
                result.Attributes.Append(valueAttribute);
                resourceElement.AppendChild(result);
            }
        }

        //Allows for simple atomic execution of the process of changing the user data element origin of the model based instrument
        protected static void RemoveModelBasedInstrumentUserDataElements(XmlNode xmlNode)
        {
            var childNodeList = xmlNode.ChildNodes;
            // ChildNodes is live, so removing an item shifts later ones down. Walking from the
            // last index keeps every index not yet visited valid. Example: with resources at
            // positions 1 and 2 of 3 children, 2 is removed, then 1, and position 0 stays.
            for (int i = childNodeList.Count - 1; i >= 0; i--)
            {
                // Matching uses Name, which is the qualified name, and only direct children are
                // examined.
                if (childNodeList[i].Name == PinMapXmlNodes.NIModelBasedInstrumentResource)
                {
                    xmlNode.RemoveChild(childNodeList[i]);
                }
            }
        }

        private void UpdateModelCategory(string targetModel)
        {
            string category, subcategory;
            // The library fills both category strings for the target model.
            ModelLibrary.GetModelCategory(targetModel, out category, out subcategory);

            string cateogryAttributeName = PinMapXmlAttributes.FromNodeField(NodeFields.Category);
            SetOrCreateAttribute(Node, cateogryAttributeName, category);

            string subcateogryAttributeName = PinMapXmlAttributes.FromNodeField(NodeFields.Subcategory);
            // The category is written even when empty, but an empty subcategory removes the
            // attribute, so a subcategory left from the previous model does not remain.
            if(string.IsNullOrEmpty(subcategory))
            {
                this.RemoveAttribute(subcateogryAttributeName);
            }
            else
            {
                SetOrCreateAttribute(Node, subcateogryAttributeName, subcategory);
            }
        }

        #endregion
    }
    #endregion
}
