using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Node editor that enables the ability change the DeembeddingFilePath edit field's visibility based on whether the pin map editor supports an instrument.
    /// </summary>
    class ConnectionEditorWithDeEmbeddingFilePath : DeletableNodeEditor
    {
        #region Fields

        bool mObsoleteDeembeddingControls;

        static HashSet<XmlNode> sNodesToAlwaysShow = new HashSet<XmlNode>();
        #endregion

        #region constructors

        /// <summary>
        /// Constructor of the <see cref="ConnectionEditorWithDeEmbeddingFilePath"/> class.
        /// </summary>
        /// <param name="obsoleteDeembeddingControls">
        /// If true, the control(s) representing a de-embedding file will only be visible if the de-embedding file path attribute is not empty or the control was already visible in the UI this editing session. 
        /// The reason for this kind of control is to put UI controls that load de-embedding files in the <see cref="Program.NIPinMapEditor"/> program into a hidden state if they are already present in the UI but not populated.
        /// </param>
        public ConnectionEditorWithDeEmbeddingFilePath(bool obsoleteDeembeddingControls)
        {
            mObsoleteDeembeddingControls = obsoleteDeembeddingControls;
        }

        #endregion

        #region DeEmbeddingControlMethods

        /// <summary>
        /// Updates the DeEmbedding related controls.
        /// </summary>
        void UpdateDeembedding(FieldUpdateContext updateContext)
        {
            if(IFileEditingController == null)
            {
                return;
            }

            bool instrumentTargetsDeEmbedding = false;

            XmlNode nodeToCheckForInstrument = Node.LocalName == PinMapXmlNodes.MultiplexedDUTPinRoute ?
                Node.ParentNode : Node;

            string instrument = PinMapEditingModel.GetAttributeValueOrEmptyString(nodeToCheckForInstrument, PinMapXmlAttributes.instrument);
            //only show the editor if the instrument's type supports a de-embedding file path
            if (!string.IsNullOrEmpty(instrument))
            {
                string instrumentType;
                IFileEditingController.IPinMapEditingModel.InstrumentTypes.TryGetValue(instrument, out instrumentType);

                //if the instrument is model based, check for the "STS.Deembedding" model property whose model values are instrument specific.
                if (instrumentType == PinMapXmlNodes.NIModelBasedInstrument)
                {
                    instrumentTargetsDeEmbedding = CheckIfModelBasedInstrumentTargetsDeembedding(instrument);
                }
                else if (instrumentType == PinMapXmlNodes.NIRFPMInstrument)
                {
                    instrumentTargetsDeEmbedding = true;
                }
            }

            bool showDeEmbeddingControls;

            if(mObsoleteDeembeddingControls)
            {
                showDeEmbeddingControls = CalculateControlVisibilityWhenDeembeddingIsObsolete(instrumentTargetsDeEmbedding, nodeToCheckForInstrument);
            }
            else
            {
                showDeEmbeddingControls = instrumentTargetsDeEmbedding;
            }

            ShowHideDeembeddingControls(updateContext, showDeEmbeddingControls);
        }

        static bool CalculateControlVisibilityWhenDeembeddingIsObsolete(bool instrumentSupportsDeembedding, XmlNode nodeToCheckForInstrument)
        {
            bool deEmbeddingControlVisible = false;
            if (instrumentSupportsDeembedding)
            {
                deEmbeddingControlVisible = true;

                string deembeddingFilePath = PinMapEditingModel.GetAttributeValueOrEmptyString(nodeToCheckForInstrument, PinMapXmlAttributes.deembeddingFilePath);

                if (!sNodesToAlwaysShow.Contains(nodeToCheckForInstrument))
                {
                    if (string.IsNullOrEmpty(deembeddingFilePath))
                    {
                        deEmbeddingControlVisible = false;
                    }
                    else
                    {
                        sNodesToAlwaysShow.Add(nodeToCheckForInstrument);
                    }
                }
            }

            return deEmbeddingControlVisible;
        }

        /// <summary>
        /// Initializes the <see cref="ConnectionEditorWithDeEmbeddingFilePath"/> class for use.
        /// </summary>
        internal static void InitializeForNewEditSession()
        {
            sNodesToAlwaysShow.Clear();
        }

        /// <summary>
        /// Shows or hides the DeEmbeddingFilePath field value.
        /// </summary>
        /// <param name="show">True to show, false to hide.</param>
        void ShowHideDeembeddingControls(FieldUpdateContext updateContext, bool show)
        {
            if (show)
            {
                ShowField(NodeFields.DeembeddingFilePath);
                ShowField(NodeFields.DeembeddingOrientation);
                CreateAttributeOrRemoveIfEmpty(updateContext, NodeFields.DeembeddingOrientation);
                CreateAttributeOrRemoveIfEmpty(updateContext, NodeFields.DeembeddingFilePath);
            }
            else
            {
                HideField(NodeFields.DeembeddingFilePath);
                HideField(NodeFields.DeembeddingOrientation);
                RemoveAttributeForNodeField(NodeFields.DeembeddingOrientation);
                RemoveAttributeForNodeField(NodeFields.DeembeddingFilePath);
            }
        }

        /// <summary>
        /// evaluates a Model Property of a Model Based STS Instrument to determine if it supports deembedding.
        /// </summary>
        /// <param name="instrument"></param>
        /// <returns></returns>
        private bool CheckIfModelBasedInstrumentTargetsDeembedding(string instrument)
        {
            string instrumentModel;
            IFileEditingController.IPinMapEditingModel.InstrumentModels.TryGetValue(instrument, out instrumentModel);

            bool instrumentModelSupportsDeembedding = false;
            string targetsDeEmbedding;

            if (IFileEditingController.ModelLibrary.TryGetModelPropertyValue(instrumentModel, "STS.Deembedding", out targetsDeEmbedding))
            {
                bool.TryParse(targetsDeEmbedding, out instrumentModelSupportsDeembedding);

                return instrumentModelSupportsDeembedding;
            }

            return instrumentModelSupportsDeembedding;
        }

        #endregion

        /// <summary>
        /// Removes the attribute for the corresponding node field.
        /// </summary>
        /// <param name="nodeField">The NodeField to remove from the Xml</param>
        void RemoveAttributeForNodeField(NodeFields nodeField)
        {
            string attribute = PinMapXmlAttributes.FromNodeField(nodeField);
            RemoveAttribute(attribute);
        }

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            UpdateDeembedding(FieldUpdateContext.ForSetup);
        }

        protected override void OnFieldValueChange(NodeFields nodeField, string value)
        {
            base.OnFieldValueChange(nodeField, value);
            UpdateDeembedding(FieldUpdateContext.ForFieldValueChange);
        }
    }
}
