/*
 * Lets a comment node be edited through its comment field and deleted, and labels it in the tree
 * with its own text.
 */
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of comment nodes in the pin map.
    /// </summary>
    class CommentNodeEditor : DeletableNodeEditor
    {
        /// <override/>
        protected override void Setup(bool insertingNewElement = false)
        {
            ShowField(NodeFields.Comment);
        }

        /// <override/>
        public override string DisplayName
        {
            get
            {
                // An empty comment would leave a blank label, so a localized placeholder is shown
                // until some text is typed.
                if (Node.Value.Length == 0)
                    return Properties.LocalizedStrings.EmptyComment;
                else
                    return Node.Value;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                return NodeFields.Comment;
            }
        }
    }
}
