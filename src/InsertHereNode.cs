using System.Linq;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The placeholder child, shown in italics, from which the user inserts children into its parent.
    /// It lives only in the edited document: it is never written to the file or the XML text.
    /// </summary>
    class InsertHereNode : XmlElement
    {
        public InsertHereNode(XmlDocument document)
            : base(string.Empty, PinMapXmlNodes.InsertHere, string.Empty, document)
        {
        }

        public override XmlNode CloneNode(bool deep)
        {
            return new InsertHereNode(OwnerDocument);
        }

        /// <summary>
        /// Removes the placeholders below a node, as from a copy that is written out;
        /// an element left without children is written as an empty tag.
        /// </summary>
        internal static void RemoveAll(XmlNode node)
        {
            foreach (XmlNode insertHere in node.SelectNodes(".//*[local-name()='InsertHere']").Cast<XmlNode>().ToList())
            {
                XmlElement parent = (XmlElement)insertHere.ParentNode;
                parent.RemoveChild(insertHere);
                parent.IsEmpty = !parent.HasChildNodes;
            }
        }
    }
}
