using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Edits the references of a pin group: the DUT pins, system pins and other pin groups, each on a tab as a
    /// checked list, checked where the group refers to them. Checking or unchecking adds or removes the references.
    /// </summary>
    class PinGroupEditor : UserControl
    {
        #region Fields

        // The focus, selection and tab are kept across the editors made for each pin group,
        // so that they stay where they were when the panel is made again.
        static int sDUTPinListViewItemFocusIndex = -1;
        static int sSystemPinListViewItemFocusIndex = -1;
        static int sPinGroupsListViewItemFocusIndex = -1;

        static HashSet<int> sDUTPinListViewSelectedItems = new HashSet<int>();
        static HashSet<int> sSystemPinListViewSelectedItems = new HashSet<int>();
        static HashSet<int> sPinGroupsListViewSelectedItems = new HashSet<int>();
        static int sActiveTabIndex = -1;

        bool mPopulatingList;

        List<string> mPinReferencesToAdd = new List<string>();
        List<string> mPinReferencesToDelete = new List<string>();

        INodeEditor? mNodeEditor;
        List<string> mAllPinReferencesInOrder = new List<string>();

        private IContainer? components = null;
        private TabControl pinReferenceSourcesTabControl;
        private TabPage dutPinsTabPage;
        private TabPage systemPinsTabPage;
        private TabPage pinGroupsTabPage;
        private ListView dutPinListView;
        private ColumnHeader dutPinColumn;
        private ListView systemPinListView;
        private ColumnHeader systemPinColumn;
        private ListView pinGroupsListView;
        private ColumnHeader pinGroupColumn;
        private CheckBox mSelectAllDUTPins;
        private CheckBox mSelectAllSystemPins;
        private CheckBox mSelectAllPinGroups;

        #endregion

        public PinGroupEditor()
        {
            InitializeComponent();
        }

        #region Populate

        private void PopulateList(ListView listView, IEnumerable<string> pinNames, HashSet<string>? pinReferenceSet,
            HashSet<int> selectedIndices, int focusItemIndex)
        {
            mPopulatingList = true;
            int index = 0;
            foreach (string name in pinNames)
            {
                var item = listView.Items.Add(name);
                if (pinReferenceSet != null && pinReferenceSet.Contains(name))
                {
                    item.Checked = true;
                }

                if (selectedIndices.Contains(index))
                {
                    item.Selected = true;
                }

                if (index == focusItemIndex)
                {
                    item.Focused = true;
                }

                index++;
            }
            // Mono does not size a column of width -1 to its items.
            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            mPopulatingList = false;
        }

        private void SaveFocusAndSelection()
        {
            if (mPopulatingList)
                return;

            sDUTPinListViewItemFocusIndex = dutPinListView.FocusedItem == null ? -1 : dutPinListView.FocusedItem.Index;
            sSystemPinListViewItemFocusIndex = systemPinListView.FocusedItem == null ? -1 : systemPinListView.FocusedItem.Index;
            sPinGroupsListViewItemFocusIndex = pinGroupsListView.FocusedItem == null ? -1 : pinGroupsListView.FocusedItem.Index;

            sDUTPinListViewSelectedItems.Clear();
            foreach (int index in dutPinListView.SelectedIndices)
            {
                sDUTPinListViewSelectedItems.Add(index);
            }

            sSystemPinListViewSelectedItems.Clear();
            foreach (int index in systemPinListView.SelectedIndices)
            {
                sSystemPinListViewSelectedItems.Add(index);
            }

            sPinGroupsListViewSelectedItems.Clear();
            foreach (int index in pinGroupsListView.SelectedIndices)
            {
                sPinGroupsListViewSelectedItems.Add(index);
            }
        }

        /// <summary>
        /// Lists the DUT pins, system pins and the other pin groups, checked where the edited pin group refers to them.
        /// </summary>
        /// <param name="nodeEditor">The editor of the pin group.</param>
        internal void Populate(INodeEditor nodeEditor)
        {
            mNodeEditor = nodeEditor;
            dutPinListView.Items.Clear();
            systemPinListView.Items.Clear();
            pinGroupsListView.Items.Clear();

            mAllPinReferencesInOrder.Clear();
            IPinMapEditingModel pinMapEditingModel = nodeEditor.IFileEditingController.IPinMapEditingModel;
            string name = nodeEditor.GetFieldDisplayValue(NodeFields.Name);
            HashSet<string>? pinReferencesSet = null;
            pinMapEditingModel.PinReferences.TryGetValue(name, out pinReferencesSet);
            PopulateList(dutPinListView, pinMapEditingModel.DUTPins, pinReferencesSet,
                sDUTPinListViewSelectedItems, sDUTPinListViewItemFocusIndex);
            PopulateList(systemPinListView, pinMapEditingModel.SystemPins, pinReferencesSet,
                sSystemPinListViewSelectedItems, sSystemPinListViewItemFocusIndex);

            // A pin group does not refer to itself.
            List<string> pinGroups = pinMapEditingModel.PinGroups.Where(pinGroup => pinGroup != name).ToList();
            PopulateList(pinGroupsListView, pinGroups, pinReferencesSet,
                sPinGroupsListViewSelectedItems, sPinGroupsListViewItemFocusIndex);

            mAllPinReferencesInOrder.AddRange(pinMapEditingModel.DUTPins);
            mAllPinReferencesInOrder.AddRange(pinMapEditingModel.SystemPins);
            mAllPinReferencesInOrder.AddRange(pinGroups);

            // Selecting the tab last: the lists are filled by then.
            if (sActiveTabIndex != -1)
            {
                pinReferenceSourcesTabControl.SelectedIndex = sActiveTabIndex;
            }
        }

        #endregion

        #region Editing

        private void AddOrRemovePinReferences()
        {
            if (mPinReferencesToAdd.Count == 0 && mPinReferencesToDelete.Count == 0)
                return;

            SaveFocusAndSelection();

            // The added references follow the order of the lists (DUT pins, system pins, pin groups), not the order of the clicks.
            mNodeEditor?.AddAndRemovePinReferences(mAllPinReferencesInOrder.Intersect(mPinReferencesToAdd), mPinReferencesToDelete);

            mPinReferencesToAdd.Clear();
            mPinReferencesToDelete.Clear();
        }

        void UncheckSelectAllCheckboxOnActiveTab()
        {
            CheckBox selectAllCheckBox;
            switch (sActiveTabIndex)
            {
                case -1:
                case 0:
                    selectAllCheckBox = mSelectAllDUTPins;
                    break;
                case 1:
                    selectAllCheckBox = mSelectAllSystemPins;
                    break;
                case 2:
                    selectAllCheckBox = mSelectAllPinGroups;
                    break;
                default:
                    return;
            }
            selectAllCheckBox.Checked = false;
        }

        void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Checks made by PopulateList are not the user's.
            if (mPopulatingList || e.Item == null) return;

            if (!e.Item.Checked)
            {
                UncheckSelectAllCheckboxOnActiveTab();
            }

            mPinReferencesToDelete.Remove(e.Item.Text);
            mPinReferencesToAdd.Remove(e.Item.Text);
            if (e.Item.Checked)
            {
                mPinReferencesToAdd.Add(e.Item.Text);
            }
            else
            {
                mPinReferencesToDelete.Add(e.Item.Text);
            }
            // The edit fills the lists again: it waits until the check (or all the checks of "Select all") is done.
            BeginInvoke(new Action(AddOrRemovePinReferences));
        }

        private void dutPinListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveFocusAndSelection();
        }

        private void dutPinListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            SaveFocusAndSelection();
        }

        private void pinReferenceSourcesTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            sActiveTabIndex = pinReferenceSourcesTabControl.SelectedIndex;
        }

        private void mSelectAllDUTPins_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectAllCheckedChange(mSelectAllDUTPins, dutPinListView);
        }

        private static void HandleSelectAllCheckedChange(CheckBox checkBox, ListView listView)
        {
            bool allChecked = listView.CheckedItems.Count == listView.Items.Count;
            if (!checkBox.Checked && !allChecked)
                return;

            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = checkBox.Checked;
            }
        }

        private void mSelectAllSystemPins_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectAllCheckedChange(mSelectAllSystemPins, systemPinListView);
        }

        private void mSelectAllPinGroups_CheckedChanged(object sender, EventArgs e)
        {
            HandleSelectAllCheckedChange(mSelectAllPinGroups, pinGroupsListView);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pinReferenceSourcesTabControl = new TabControl();
            dutPinsTabPage = new TabPage();
            dutPinListView = new ListView();
            dutPinColumn = new ColumnHeader();
            mSelectAllDUTPins = new CheckBox();
            systemPinsTabPage = new TabPage();
            systemPinListView = new ListView();
            systemPinColumn = new ColumnHeader();
            mSelectAllSystemPins = new CheckBox();
            pinGroupsTabPage = new TabPage();
            pinGroupsListView = new ListView();
            pinGroupColumn = new ColumnHeader();
            mSelectAllPinGroups = new CheckBox();
            pinReferenceSourcesTabControl.SuspendLayout();
            dutPinsTabPage.SuspendLayout();
            systemPinsTabPage.SuspendLayout();
            pinGroupsTabPage.SuspendLayout();
            SuspendLayout();
            //
            // pinReferenceSourcesTabControl
            //
            pinReferenceSourcesTabControl.Controls.Add(dutPinsTabPage);
            pinReferenceSourcesTabControl.Controls.Add(systemPinsTabPage);
            pinReferenceSourcesTabControl.Controls.Add(pinGroupsTabPage);
            pinReferenceSourcesTabControl.Dock = DockStyle.Fill;
            pinReferenceSourcesTabControl.Location = new Point(0, 0);
            pinReferenceSourcesTabControl.Name = "pinReferenceSourcesTabControl";
            pinReferenceSourcesTabControl.SelectedIndex = 0;
            pinReferenceSourcesTabControl.Size = new Size(715, 337);
            pinReferenceSourcesTabControl.TabIndex = 0;
            pinReferenceSourcesTabControl.SelectedIndexChanged += new EventHandler(pinReferenceSourcesTabControl_SelectedIndexChanged);
            //
            // dutPinsTabPage
            //
            dutPinsTabPage.Controls.Add(dutPinListView);
            dutPinsTabPage.Controls.Add(mSelectAllDUTPins);
            dutPinsTabPage.Location = new Point(4, 22);
            dutPinsTabPage.Name = "dutPinsTabPage";
            dutPinsTabPage.Padding = new Padding(3);
            dutPinsTabPage.Size = new Size(707, 311);
            dutPinsTabPage.TabIndex = 0;
            dutPinsTabPage.Text = "DUTPins";
            dutPinsTabPage.UseVisualStyleBackColor = true;
            //
            // dutPinListView
            //
            dutPinListView.CheckBoxes = true;
            dutPinListView.Columns.AddRange(new ColumnHeader[] { dutPinColumn });
            dutPinListView.Dock = DockStyle.Fill;
            dutPinListView.HideSelection = false;
            dutPinListView.Location = new Point(3, 20);
            dutPinListView.Name = "dutPinListView";
            dutPinListView.Size = new Size(701, 288);
            dutPinListView.TabIndex = 1;
            dutPinListView.UseCompatibleStateImageBehavior = false;
            dutPinListView.View = View.Details;
            dutPinListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            dutPinListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(dutPinListView_ItemSelectionChanged);
            dutPinListView.SelectedIndexChanged += new EventHandler(dutPinListView_SelectedIndexChanged);
            //
            // dutPinColumn
            //
            dutPinColumn.Width = -1;
            //
            // mSelectAllDUTPins
            //
            mSelectAllDUTPins.AutoSize = true;
            mSelectAllDUTPins.Dock = DockStyle.Top;
            mSelectAllDUTPins.Location = new Point(3, 3);
            mSelectAllDUTPins.Name = "mSelectAllDUTPins";
            mSelectAllDUTPins.Size = new Size(701, 17);
            mSelectAllDUTPins.TabIndex = 0;
            mSelectAllDUTPins.Text = "SelectAllDUTPins";
            mSelectAllDUTPins.UseVisualStyleBackColor = true;
            mSelectAllDUTPins.CheckedChanged += new EventHandler(mSelectAllDUTPins_CheckedChanged);
            //
            // systemPinsTabPage
            //
            systemPinsTabPage.Controls.Add(systemPinListView);
            systemPinsTabPage.Controls.Add(mSelectAllSystemPins);
            systemPinsTabPage.Location = new Point(4, 22);
            systemPinsTabPage.Name = "systemPinsTabPage";
            systemPinsTabPage.Padding = new Padding(3);
            systemPinsTabPage.Size = new Size(707, 311);
            systemPinsTabPage.TabIndex = 1;
            systemPinsTabPage.Text = "SystemPins";
            systemPinsTabPage.UseVisualStyleBackColor = true;
            //
            // systemPinListView
            //
            systemPinListView.CheckBoxes = true;
            systemPinListView.Columns.AddRange(new ColumnHeader[] { systemPinColumn });
            systemPinListView.Dock = DockStyle.Fill;
            systemPinListView.HideSelection = false;
            systemPinListView.Location = new Point(3, 20);
            systemPinListView.Name = "systemPinListView";
            systemPinListView.Size = new Size(701, 288);
            systemPinListView.TabIndex = 1;
            systemPinListView.UseCompatibleStateImageBehavior = false;
            systemPinListView.View = View.Details;
            systemPinListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            //
            // systemPinColumn
            //
            systemPinColumn.Width = -1;
            //
            // mSelectAllSystemPins
            //
            mSelectAllSystemPins.AutoSize = true;
            mSelectAllSystemPins.Dock = DockStyle.Top;
            mSelectAllSystemPins.Location = new Point(3, 3);
            mSelectAllSystemPins.Name = "mSelectAllSystemPins";
            mSelectAllSystemPins.Size = new Size(701, 17);
            mSelectAllSystemPins.TabIndex = 0;
            mSelectAllSystemPins.Text = "SelectAllSystemPins";
            mSelectAllSystemPins.UseVisualStyleBackColor = true;
            mSelectAllSystemPins.CheckedChanged += new EventHandler(mSelectAllSystemPins_CheckedChanged);
            //
            // pinGroupsTabPage
            //
            pinGroupsTabPage.Controls.Add(pinGroupsListView);
            pinGroupsTabPage.Controls.Add(mSelectAllPinGroups);
            pinGroupsTabPage.Location = new Point(4, 22);
            pinGroupsTabPage.Name = "pinGroupsTabPage";
            pinGroupsTabPage.Padding = new Padding(3);
            pinGroupsTabPage.Size = new Size(707, 311);
            pinGroupsTabPage.TabIndex = 2;
            pinGroupsTabPage.Text = "PinGroups";
            pinGroupsTabPage.UseVisualStyleBackColor = true;
            //
            // pinGroupsListView
            //
            pinGroupsListView.CheckBoxes = true;
            pinGroupsListView.Columns.AddRange(new ColumnHeader[] { pinGroupColumn });
            pinGroupsListView.Dock = DockStyle.Fill;
            pinGroupsListView.HideSelection = false;
            pinGroupsListView.Location = new Point(3, 20);
            pinGroupsListView.Name = "pinGroupsListView";
            pinGroupsListView.Size = new Size(701, 288);
            pinGroupsListView.TabIndex = 1;
            pinGroupsListView.UseCompatibleStateImageBehavior = false;
            pinGroupsListView.View = View.Details;
            pinGroupsListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
            //
            // pinGroupColumn
            //
            pinGroupColumn.Width = -1;
            //
            // mSelectAllPinGroups
            //
            mSelectAllPinGroups.AutoSize = true;
            mSelectAllPinGroups.Dock = DockStyle.Top;
            mSelectAllPinGroups.Location = new Point(3, 3);
            mSelectAllPinGroups.Name = "mSelectAllPinGroups";
            mSelectAllPinGroups.Size = new Size(701, 17);
            mSelectAllPinGroups.TabIndex = 0;
            mSelectAllPinGroups.Text = "SelectAllPinGroups";
            mSelectAllPinGroups.UseVisualStyleBackColor = true;
            mSelectAllPinGroups.CheckedChanged += new EventHandler(mSelectAllPinGroups_CheckedChanged);
            //
            // PinGroupEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pinReferenceSourcesTabControl);
            Name = "PinGroupEditor";
            Size = new Size(715, 337);
            pinReferenceSourcesTabControl.ResumeLayout(false);
            dutPinsTabPage.ResumeLayout(false);
            dutPinsTabPage.PerformLayout();
            systemPinsTabPage.ResumeLayout(false);
            systemPinsTabPage.PerformLayout();
            pinGroupsTabPage.ResumeLayout(false);
            pinGroupsTabPage.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
