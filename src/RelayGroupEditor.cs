/*
 * A Windows Forms control that edits which references a relay group, or a pin group, holds.
 * Populate fills three checkable lists from the editing model and checks the items already
 * referenced by the group named in the node's Name field. Each user check or uncheck is queued in
 * an add list or a delete list, and a deferred call hands both lists to the node editor. Focus,
 * selection and the active tab live in static fields, so every instance shares them and the next
 * Populate reapplies them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
	class RelayGroupEditor : UserControl
	{
		/// <summary>
		/// Index of the focused item in each list, -1 for none; static, so it outlives this
		/// instance and is reapplied by Populate.
		/// </summary>
		static int sSiteRelayListViewItemFocusIndex = -1;
		static int sSystemRelayListViewItemFocusIndex = -1;
		static int sRelayGroupsListViewItemFocusIndex = -1;

		/// <summary>
		/// Positions, not names, are saved, so after a list's contents change the same positions
		/// are reselected even if they now hold other names.
		/// </summary>
		static HashSet<int> sSiteRelayListViewSelectedItems = new HashSet<int>();
		static HashSet<int> sSystemRelayListViewSelectedItems = new HashSet<int>();
		static HashSet<int> sRelayGroupsListViewSelectedItems = new HashSet<int>();
		/// <summary>
		/// Tab to restore; -1 until the user changes tabs, and treated as the first tab in the
		/// meantime.
		/// </summary>
		static int sActiveTabIndex = -1;

		/// <summary>
		/// Set while PopulateList adds items, so the check and selection events this raises are not
		/// taken as user edits or saved as state.
		/// </summary>
		bool mPopulatingList;

		/// <summary>
		/// Pending edits: a name is in at most one of these two lists, and both are emptied after
		/// each hand-off to the node editor.
		/// </summary>
		List<string> mRelayReferencesToAdd = new List<string>();
		List<string> mRelayReferencesToDelete = new List<string>();

		INodeEditor? mNodeEditor;
		/// <summary>
		/// Every name shown, in list order (first tab, second tab, then the other groups); used to
		/// order added references.
		/// </summary>
		List<string> mAllRelayReferencesInOrder = new List<string>();

		private IContainer? components = null;
		private TabControl relayReferenceSourcesTabControl;
		private TabPage siteRelaysTabPage;
		private TabPage systemRelaysTabPage;
		private TabPage relayGroupsTabPage;
		private ListView siteRelayListView;
		private ColumnHeader siteColumn;
		private ListView systemRelayListView;
		private ColumnHeader columnHeader1;
		private ListView relayGroupsListView;
		private ColumnHeader columnHeader2;
		private CheckBox mSelectAllSiteRelays;
		private CheckBox mSelectAllSystemRelays;
		private CheckBox mSelectAllRelayGroups;

		// True when the edited group is a pin group: the lists are then the DUT pins, system pins and pin groups.
		readonly bool mEditsPinGroup;

		public RelayGroupEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Makes the editor of a pin group, the pin counterpart of the relay group's, when editsPinGroup is true.
		/// </summary>
		internal RelayGroupEditor(bool editsPinGroup)
			: this()
		{
			mEditsPinGroup = editsPinGroup;
			if (editsPinGroup)
			{
				siteRelaysTabPage.Text = "DUTPins";
				mSelectAllSiteRelays.Text = "SelectAllDUTPins";
				systemRelaysTabPage.Text = "SystemPins";
				mSelectAllSystemRelays.Text = "SelectAllSystemPins";
				relayGroupsTabPage.Text = "PinGroups";
				mSelectAllRelayGroups.Text = "SelectAllPinGroups";
			}
		}

		/// <summary>
		/// Adds each name as an item, checked when the reference set contains it, selected when its
		/// position is in selectedIndices, and focused when its position equals focusItemIndex. A
		/// null set leaves every item unchecked. Items are only added, so the caller clears the
		/// list first.
		/// </summary>
		private void PopulateList(ListView listView, IEnumerable<string> relayNames, HashSet<string>? relayReferenceSet,
			HashSet<int> selectedIndices, int focusItemIndex)
		{
			mPopulatingList = true;
			int index = 0;
			foreach (string name in relayNames)
			{
				var item = listView.Items.Add(name);
				if (relayReferenceSet != null && relayReferenceSet.Contains(name))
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
			// While a list is being filled, its partial selection would overwrite the state being
			// restored.
			if (mPopulatingList)
				return;

            sSiteRelayListViewItemFocusIndex = siteRelayListView.FocusedItem == null ? -1 : siteRelayListView.FocusedItem.Index;
            sSystemRelayListViewItemFocusIndex = systemRelayListView.FocusedItem == null ? -1 : systemRelayListView.FocusedItem.Index;
            sRelayGroupsListViewItemFocusIndex = relayGroupsListView.FocusedItem == null ? -1 : relayGroupsListView.FocusedItem.Index;

			sSiteRelayListViewSelectedItems.Clear();
			foreach (int index in siteRelayListView.SelectedIndices)
			{
				sSiteRelayListViewSelectedItems.Add(index);
			}
			
			sSystemRelayListViewSelectedItems.Clear();
			foreach (int index in systemRelayListView.SelectedIndices)
			{
				sSystemRelayListViewSelectedItems.Add(index);
			}

			sRelayGroupsListViewSelectedItems.Clear();
			foreach (int index in relayGroupsListView.SelectedIndices)
			{
				sRelayGroupsListViewSelectedItems.Add(index);
			}
		}

		/// <summary>
		/// If the reference dictionary has no entry for the group's name, relayReferencesSet stays
		/// null and nothing is checked.
		/// </summary>
		internal void Populate(INodeEditor nodeEditor)
		{
			mNodeEditor = nodeEditor;
			siteRelayListView.Items.Clear();
			systemRelayListView.Items.Clear();
			relayGroupsListView.Items.Clear();

			mAllRelayReferencesInOrder.Clear();
			IPinMapEditingModel pinMapEditingModel = nodeEditor.IFileEditingController.IPinMapEditingModel;
			string name = nodeEditor.GetFieldDisplayValue(NodeFields.Name);
			HashSet<string>? relayReferencesSet = null;
			IEnumerable<string> siteRelays = mEditsPinGroup ? pinMapEditingModel.DUTPins : pinMapEditingModel.SiteRelays;
			IEnumerable<string> systemRelays = mEditsPinGroup ? pinMapEditingModel.SystemPins : pinMapEditingModel.SystemRelays;
            (mEditsPinGroup ? pinMapEditingModel.PinReferences : pinMapEditingModel.RelayReferences).TryGetValue(name, out relayReferencesSet);
			PopulateList(siteRelayListView, siteRelays, relayReferencesSet,
				sSiteRelayListViewSelectedItems, sSiteRelayListViewItemFocusIndex);
			PopulateList(systemRelayListView, systemRelays, relayReferencesSet,
				sSystemRelayListViewSelectedItems, sSystemRelayListViewItemFocusIndex);

			List<string> relayGroups = new List<string>();
			relayGroups.AddRange(mEditsPinGroup ? pinMapEditingModel.PinGroups : pinMapEditingModel.RelayGroups);
			// List.Remove drops only the first entry with this name, so a group is not offered as
			// a reference to itself.
			relayGroups.Remove(name); // remove the one we are editing 
			PopulateList(relayGroupsListView, relayGroups, relayReferencesSet,
				sRelayGroupsListViewSelectedItems, sRelayGroupsListViewItemFocusIndex);

			mAllRelayReferencesInOrder.AddRange(siteRelays);
			mAllRelayReferencesInOrder.AddRange(systemRelays);
			mAllRelayReferencesInOrder.AddRange(relayGroups);

			// Do this at the end, after the above lists have been changed, and thus all the relevent handlers have been rewired.
			if (sActiveTabIndex != -1)
			{
				relayReferenceSourcesTabControl.SelectedIndex = sActiveTabIndex;
			}
		}

		/// <summary>
		/// Runs from the message queue after a check change. It saves focus and selection, then
		/// passes the added names in the order of mAllRelayReferencesInOrder and the deleted names
		/// in click order. The Intersect also drops added names shown in no list. Example: shown
		/// [A, B, C] and added [C, A] give A, C.
		/// </summary>
		private void AddOrRemoveRelayReferences()
		{

			// When several check changes each queued a call, the first call handles them all and
			// the later ones stop here.
			if (mRelayReferencesToAdd.Count == 0 && mRelayReferencesToDelete.Count == 0)
				return;

			SaveFocusAndSelection();

			// I decided to keep the reference order this way for 2 reasons:
			// 1) I know for sure that allRefsInOrder is in the correct order!
			// 2) The intersect will wind up being faster when there are more refs added than deleted (it depends on which list has fewer elements)
			if (mEditsPinGroup)
			{
				mNodeEditor?.AddAndRemovePinReferences(mAllRelayReferencesInOrder.Intersect(mRelayReferencesToAdd), mRelayReferencesToDelete);
			}
			else
			{
				mNodeEditor?.AddAndRemoveRelayReferences(mAllRelayReferencesInOrder.Intersect(mRelayReferencesToAdd), mRelayReferencesToDelete);
			}

			mRelayReferencesToAdd.Clear();
			mRelayReferencesToDelete.Clear();
		}

		/// <summary>
		/// Clears the select-all box of the active tab; -1 means the tab has not changed yet, so
		/// the first tab is used, and any other index does nothing.
		/// </summary>
		void UncheckSelectAllCheckboxOnActiveTab()
		{
			CheckBox selectAllCheckBox;
			switch (sActiveTabIndex)
			{
				case -1:
				case 0:
					selectAllCheckBox = mSelectAllSiteRelays;
					break;
				case 1:
					selectAllCheckBox = mSelectAllSystemRelays;
					break;
				case 2:
					selectAllCheckBox = mSelectAllRelayGroups;
					break;
				default:
					return;
			}
			selectAllCheckBox.Checked = false;
		}

		void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			// We don't have a way of detecting state change from code, so we will exclude code changes with mPopulatingList
			if (mPopulatingList || e.Item == null) return;

			if (!e.Item.Checked)
			{
				UncheckSelectAllCheckboxOnActiveTab();
			}

			// Taking the name out of both lists before adding it to one keeps only its latest
			// state: checking and then unchecking X before the deferred call runs leaves X only in
			// the delete list.
			mRelayReferencesToDelete.Remove(e.Item.Text);
			mRelayReferencesToAdd.Remove(e.Item.Text);
			if (e.Item.Checked)
			{
				mRelayReferencesToAdd.Add(e.Item.Text);
			}
			else
			{
				mRelayReferencesToDelete.Add(e.Item.Text);
			}
			// Make sure we wait until after the click handlers are done before we try to move all the elements around
			// as that makes Last Index go crazy. Invoking a delegate accomplishes this.
			BeginInvoke(new Action(AddOrRemoveRelayReferences));
		}

		private void siteRelayListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			SaveFocusAndSelection();
		}

		private void siteRelayListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			SaveFocusAndSelection();
		}

		private void relayReferenceSourcesTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			sActiveTabIndex = relayReferenceSourcesTabControl.SelectedIndex;
		}

		private void mSelectAllSiteRelays_CheckedChanged(object sender, EventArgs e)
		{
			HandleSelectAllCheckedChange(mSelectAllSiteRelays, siteRelayListView);
		}

		/// <summary>
		/// Checking the box checks every item. Unchecking it clears every item only when all were
		/// checked, so the box can be cleared after one item is unchecked without the rest
		/// following. Example: with 3 items checked and one unchecked, CheckedItems is 2 of 3, so
		/// nothing more changes. Each item changed here raises listView_ItemChecked.
		/// </summary>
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

		private void mSelectAllSystemRelays_CheckedChanged(object sender, EventArgs e)
		{
			HandleSelectAllCheckedChange(mSelectAllSystemRelays, systemRelayListView);
		}

		private void mSelectAllRelayGroups_CheckedChanged(object sender, EventArgs e)
		{
			HandleSelectAllCheckedChange(mSelectAllRelayGroups, relayGroupsListView);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds three tab pages, each with a select-all box docked on top and a checkable list
		/// filling the rest; all three lists send check changes to listView_ItemChecked.
		/// </summary>
		private void InitializeComponent()
		{
			relayReferenceSourcesTabControl = new TabControl();
			siteRelaysTabPage = new TabPage();
			siteRelayListView = new ListView();
			siteColumn = new ColumnHeader();
			mSelectAllSiteRelays = new CheckBox();
			systemRelaysTabPage = new TabPage();
			systemRelayListView = new ListView();
			columnHeader1 = new ColumnHeader();
			mSelectAllSystemRelays = new CheckBox();
			relayGroupsTabPage = new TabPage();
			relayGroupsListView = new ListView();
			columnHeader2 = new ColumnHeader();
			mSelectAllRelayGroups = new CheckBox();
			relayReferenceSourcesTabControl.SuspendLayout();
			siteRelaysTabPage.SuspendLayout();
			systemRelaysTabPage.SuspendLayout();
			relayGroupsTabPage.SuspendLayout();
			SuspendLayout();
			//
			// relayReferenceSourcesTabControl
			//
			relayReferenceSourcesTabControl.Controls.Add(siteRelaysTabPage);
			relayReferenceSourcesTabControl.Controls.Add(systemRelaysTabPage);
			relayReferenceSourcesTabControl.Controls.Add(relayGroupsTabPage);
			relayReferenceSourcesTabControl.Dock = DockStyle.Fill;
			relayReferenceSourcesTabControl.Location = new Point(0, 0);
			relayReferenceSourcesTabControl.Name = "relayReferenceSourcesTabControl";
			relayReferenceSourcesTabControl.SelectedIndex = 0;
			relayReferenceSourcesTabControl.Size = new Size(715, 337);
			relayReferenceSourcesTabControl.TabIndex = 0;
			relayReferenceSourcesTabControl.SelectedIndexChanged += new EventHandler(relayReferenceSourcesTabControl_SelectedIndexChanged);
			//
			// siteRelaysTabPage
			//
			siteRelaysTabPage.Controls.Add(siteRelayListView);
			siteRelaysTabPage.Controls.Add(mSelectAllSiteRelays);
			siteRelaysTabPage.Location = new Point(4, 22);
			siteRelaysTabPage.Name = "siteRelaysTabPage";
			siteRelaysTabPage.Padding = new Padding(3);
			siteRelaysTabPage.Size = new Size(707, 311);
			siteRelaysTabPage.TabIndex = 0;
			siteRelaysTabPage.Text = "SiteRelays";
			siteRelaysTabPage.UseVisualStyleBackColor = true;
			//
			// siteRelayListView
			//
			siteRelayListView.CheckBoxes = true;
			siteRelayListView.Columns.AddRange(new ColumnHeader[] { siteColumn });
			siteRelayListView.Dock = DockStyle.Fill;
			siteRelayListView.HideSelection = false;
			siteRelayListView.Location = new Point(3, 20);
			siteRelayListView.Name = "siteRelayListView";
			siteRelayListView.Size = new Size(701, 288);
			siteRelayListView.TabIndex = 1;
			siteRelayListView.UseCompatibleStateImageBehavior = false;
			siteRelayListView.View = View.Details;
			siteRelayListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
			siteRelayListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(siteRelayListView_ItemSelectionChanged);
			siteRelayListView.SelectedIndexChanged += new EventHandler(siteRelayListView_SelectedIndexChanged);
			//
			// siteColumn
			//
			siteColumn.Width = -1;
			//
			// mSelectAllSiteRelays
			//
			mSelectAllSiteRelays.AutoSize = true;
			mSelectAllSiteRelays.Dock = DockStyle.Top;
			mSelectAllSiteRelays.Location = new Point(3, 3);
			mSelectAllSiteRelays.Name = "mSelectAllSiteRelays";
			mSelectAllSiteRelays.Size = new Size(701, 17);
			mSelectAllSiteRelays.TabIndex = 0;
			mSelectAllSiteRelays.Text = "SelectAllSiteRelays";
			mSelectAllSiteRelays.UseVisualStyleBackColor = true;
			mSelectAllSiteRelays.CheckedChanged += new EventHandler(mSelectAllSiteRelays_CheckedChanged);
			//
			// systemRelaysTabPage
			//
			systemRelaysTabPage.Controls.Add(systemRelayListView);
			systemRelaysTabPage.Controls.Add(mSelectAllSystemRelays);
			systemRelaysTabPage.Location = new Point(4, 22);
			systemRelaysTabPage.Name = "systemRelaysTabPage";
			systemRelaysTabPage.Padding = new Padding(3);
			systemRelaysTabPage.Size = new Size(707, 311);
			systemRelaysTabPage.TabIndex = 1;
			systemRelaysTabPage.Text = "SystemRelays";
			systemRelaysTabPage.UseVisualStyleBackColor = true;
			//
			// systemRelayListView
			//
			systemRelayListView.CheckBoxes = true;
			systemRelayListView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
			systemRelayListView.Dock = DockStyle.Fill;
			systemRelayListView.HideSelection = false;
			systemRelayListView.Location = new Point(3, 20);
			systemRelayListView.Name = "systemRelayListView";
			systemRelayListView.Size = new Size(701, 288);
			systemRelayListView.TabIndex = 1;
			systemRelayListView.UseCompatibleStateImageBehavior = false;
			systemRelayListView.View = View.Details;
			systemRelayListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
			//
			// columnHeader1
			//
			columnHeader1.Width = -1;
			//
			// mSelectAllSystemRelays
			//
			mSelectAllSystemRelays.AutoSize = true;
			mSelectAllSystemRelays.Dock = DockStyle.Top;
			mSelectAllSystemRelays.Location = new Point(3, 3);
			mSelectAllSystemRelays.Name = "mSelectAllSystemRelays";
			mSelectAllSystemRelays.Size = new Size(701, 17);
			mSelectAllSystemRelays.TabIndex = 0;
			mSelectAllSystemRelays.Text = "SelectAllSystemRelays";
			mSelectAllSystemRelays.UseVisualStyleBackColor = true;
			mSelectAllSystemRelays.CheckedChanged += new EventHandler(mSelectAllSystemRelays_CheckedChanged);
			//
			// relayGroupsTabPage
			//
			relayGroupsTabPage.Controls.Add(relayGroupsListView);
			relayGroupsTabPage.Controls.Add(mSelectAllRelayGroups);
			relayGroupsTabPage.Location = new Point(4, 22);
			relayGroupsTabPage.Name = "relayGroupsTabPage";
			relayGroupsTabPage.Padding = new Padding(3);
			relayGroupsTabPage.Size = new Size(707, 311);
			relayGroupsTabPage.TabIndex = 2;
			relayGroupsTabPage.Text = "RelayGroups";
			relayGroupsTabPage.UseVisualStyleBackColor = true;
			//
			// relayGroupsListView
			//
			relayGroupsListView.CheckBoxes = true;
			relayGroupsListView.Columns.AddRange(new ColumnHeader[] { columnHeader2 });
			relayGroupsListView.Dock = DockStyle.Fill;
			relayGroupsListView.HideSelection = false;
			relayGroupsListView.Location = new Point(3, 20);
			relayGroupsListView.Name = "relayGroupsListView";
			relayGroupsListView.Size = new Size(701, 288);
			relayGroupsListView.TabIndex = 1;
			relayGroupsListView.UseCompatibleStateImageBehavior = false;
			relayGroupsListView.View = View.Details;
			relayGroupsListView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
			//
			// columnHeader2
			//
			columnHeader2.Width = -1;
			//
			// mSelectAllRelayGroups
			//
			mSelectAllRelayGroups.AutoSize = true;
			mSelectAllRelayGroups.Dock = DockStyle.Top;
			mSelectAllRelayGroups.Location = new Point(3, 3);
			mSelectAllRelayGroups.Name = "mSelectAllRelayGroups";
			mSelectAllRelayGroups.Size = new Size(701, 17);
			mSelectAllRelayGroups.TabIndex = 0;
			mSelectAllRelayGroups.Text = "SelectAllRelayGroups";
			mSelectAllRelayGroups.UseVisualStyleBackColor = true;
			mSelectAllRelayGroups.CheckedChanged += new EventHandler(mSelectAllRelayGroups_CheckedChanged);
			//
			// RelayGroupEditor
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(relayReferenceSourcesTabControl);
			Name = "RelayGroupEditor";
			Size = new Size(715, 337);
			relayReferenceSourcesTabControl.ResumeLayout(false);
			siteRelaysTabPage.ResumeLayout(false);
			siteRelaysTabPage.PerformLayout();
			systemRelaysTabPage.ResumeLayout(false);
			systemRelaysTabPage.PerformLayout();
			relayGroupsTabPage.ResumeLayout(false);
			relayGroupsTabPage.PerformLayout();
			ResumeLayout(false);
		}
	}
}
