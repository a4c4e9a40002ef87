/*
 * Edits a generic instrument element in the pin map. A new element gets a unique name and an empty
 * instrumentTypeId. The node accepts comments, channels and channel groups as children, whether
 * pasted or inserted from its menu. Each insertion goes through the base InsertElement, so it is
 * one undo step, placed after the selected child or else before the insertion placeholder.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region CustomInstrumentNodeEditor Source
    class CustomInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region Public override

        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // The base CreateAttribute adds an attribute only when the element lacks it and is not
            // an existing element being set up, so a converted instrument whose name was copied
            // over keeps that name.
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.CustomInstrument, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.instrumentTypeId, string.Empty);
        }

        #endregion

        #region Properties

        /// <summary>Gets the display text for inserting a sub-element.</summary>
        public override string GetInsertChildNodeDisplayText
        {
            get { return LocalizedStrings.AddChannelOrChannelGroupHere; }
        }
        #endregion

        #region public override
        protected override bool CanPasteAsChild(XmlNode data)
        {
            if (data == null) return false;

            // Null data is refused above. Other element kinds get false here, though the base
            // CanPaste may still place them after this node under the parent's rules.
            return (
                (data.LocalName == PinMapXmlNodes.Comment) ||
                (data.LocalName == PinMapXmlNodes.Channel) ||
                (data.LocalName == PinMapXmlNodes.ChannelGroup)
            );
        }

        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            // The base menu already holds a comment item, because this editor has insert text, so
            // the channel and channel group items follow it.
            ContextMenuStrip ctxMenu = base.GetInsertionMenuItems(disposalKey);

            //Select between insert channel or group
            AddMenuItem(ctxMenu, LocalizedStrings.Channel, OnInsertChannel);
            AddMenuItem(ctxMenu, LocalizedStrings.ChannelGroup, OnInsertChannelGroup);
            return ctxMenu;
        }
        #endregion

        #region CustomInstrumentNodeEditor

        /// <summary>
        /// Inserts a new channel group element into the source tree.
        /// </summary>
        public virtual void OnInsertChannelGroup(object o, EventArgs args)
        {
            this.InsertElement(PinMapXmlNodes.ChannelGroup, null);
        }

        /// <summary>
        /// Inserts a new channel element into the source tree.
        /// </summary>
        public virtual void OnInsertChannel(object o, EventArgs args)
        {
            this.InsertElement(PinMapXmlNodes.Channel, null);
        }
        #endregion
    }
    #endregion
}
