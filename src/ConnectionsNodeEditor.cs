using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of the connections node in the pin map.
    /// </summary>
    class ConnectionsNodeEditor : NodeEditor
    {
        /// <override/>
        public override System.Windows.Forms.UserControl GetEditPanel()
        {
            if (mEditPanel == null)
            {
                mEditPanel = new ConnectionsEditor(this);
            }
            return mEditPanel;
        }

        /// <override/>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            bool result = data != null
                          && (data.LocalName == PinMapXmlNodes.Comment
                              || data.LocalName == PinMapXmlNodes.Connection
                              || data.LocalName == PinMapXmlNodes.SystemConnection
                              || data.LocalName == PinMapXmlNodes.MultiplexedConnection
                              || data.LocalName == PinMapXmlNodes.SwitchExecutiveConnection
                              || data.LocalName == PinMapXmlNodes.RelayConnection
                              || data.LocalName == PinMapXmlNodes.SystemRelayConnection);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddConnectionsHere;
            }
        }

        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.Connection,
                new EventHandler(OnInsertConnection));
            AddMenuItem(result, LocalizedStrings.SystemConnection,
                new EventHandler(OnInsertSystemConnection));
            AddMenuItem(result, LocalizedStrings.MultiplexedConnection,
                new EventHandler(OnInsertMultiplexedConnection));
            if (SwitchMode == SwitchMode.Matrix)
            {
                AddMenuItem(result, LocalizedStrings.SwitchExecutiveConnection,
                    new EventHandler(OnInsertSwitchExecutiveConnection));
            }
            AddMenuItem(result, LocalizedStrings.RelayConnection,
                new EventHandler(OnInsertRelayConnection));
            AddMenuItem(result, LocalizedStrings.SystemRelayConnection,
                new EventHandler(OnInsertSystemRelayConnection));

            return result;
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.Connection, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSystemConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SystemConnection, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertMultiplexedConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.MultiplexedConnection, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSwitchExecutiveConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SwitchExecutiveConnection, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertRelayConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.RelayConnection, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSystemRelayConnection(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SystemRelayConnection, null);
        }
        #endregion
    }
}
