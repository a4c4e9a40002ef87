using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// This class is used to show the insertion buttons used in the pin map editor
    /// </summary>
    internal class InsertionButtonsControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox insertionGroupBox;
        private FlowLayoutPanel flowLayoutPanel;

        /// <summary>
        /// Constructor of the Insertion Buttons class
        /// </summary>
        public InsertionButtonsControl()
        {
            InitializeComponent();
            this.SizeChanged += new System.EventHandler(this.InsertionButtonsControl_SizeChanged);
        }

        /// <summary>
        /// This function is invoked when the size of the Insertion Buttons Control changes
        /// </summary>
        private void InsertionButtonsControl_SizeChanged(object sender, EventArgs e)
        {
            UpdateHeights();
        }

        /// <summary>
        /// This function updates the heights of the panel and group box to fit the buttons.
        /// </summary>
        private void UpdateHeights()
        {
            int maxBottom = 0;
            int minTop = int.MaxValue;

            foreach (Button button in this.flowLayoutPanel.Controls)
            {
                maxBottom = Math.Max(maxBottom, button.Bottom);
                minTop = Math.Min(minTop, button.Top);
            }

            if (maxBottom > 0)
            {
                flowLayoutPanel.Height = maxBottom + minTop * 2;
                insertionGroupBox.Height = flowLayoutPanel.Height + 2 * (flowLayoutPanel.Top - insertionGroupBox.Top) - 10;
            }

            this.Height = insertionGroupBox.Height;
        }

        /// <summary>
        /// This function populates the insertion buttons from the entries of the given menu
        /// </summary>
        public void Populate(ContextMenuStrip menu)
        {
            int buttonWidth = 0;
            int buttonHeight = 0;

            List<Button> buttons = new List<Button>();
            //creates a new button for every menu item
            foreach (ToolStripMenuItem item in menu.Items)
            {
                ToolStripMenuItem itemCapturedInClosure = item;
                Button newButton = new Button();

                //the button is added temporarily so that its auto size can be measured
                flowLayoutPanel.Controls.Add(newButton);
                newButton.Text = item.Text;
                newButton.AutoSize = true;

                //when the button is clicked, the corresponding menu item is executed
                newButton.Click += delegate (Object o, EventArgs args)
                {
                    itemCapturedInClosure.PerformClick();
                };

                buttonWidth = Math.Max(buttonWidth, newButton.Width);
                buttonHeight = Math.Max(buttonHeight, newButton.Height);

                buttons.Add(newButton);

                flowLayoutPanel.Controls.Remove(newButton);
            }

            //if what is already in the scene and canvas is identical to what is passed to populate, don't need to do anything

            // 1. Is there any difference between menu and FlayoutPanels entries
            bool areEntriesDifferent = false;
            int nbrOfFlowPanelControls = flowLayoutPanel.Controls.Count;
            int nbrOfMenuEntries = buttons.Count;
            // Compare entries only when nbrOfFlowPanelControls == nbrOfMenuEntries, otherwise, its already different
            if (nbrOfFlowPanelControls == nbrOfMenuEntries)
            {
                // We know number of entries in list and flow panel are same, so no need for boundary check
                for (int i = 0; i < nbrOfMenuEntries && !areEntriesDifferent; ++i)
                {
                    if (flowLayoutPanel.Controls[i].Text != buttons[i].Text)
                        areEntriesDifferent = true;
                }
            }
            else
            {
                areEntriesDifferent = true;
            }

            if (areEntriesDifferent)
            {
                // Resize and clear controls
                flowLayoutPanel.SuspendLayout();
                flowLayoutPanel.Width = insertionGroupBox.Width - 2 * (flowLayoutPanel.Left - insertionGroupBox.Left);
                flowLayoutPanel.Height = 10000;
                List<Control> oldButtons = flowLayoutPanel.Controls.Cast<Control>().ToList();
                flowLayoutPanel.Controls.Clear();
                oldButtons.ForEach(oldButton => oldButton.Dispose());

                // Add a button for each entry
                foreach (Button button in buttons)
                {
                    button.AutoSize = false;
                    button.Width = buttonWidth;
                    button.Height = buttonHeight;
                    flowLayoutPanel.Controls.Add(button);
                }
                flowLayoutPanel.ResumeLayout(true);
                UpdateHeights();
            }
            else
            {
                buttons.ForEach(button => button.Dispose());
            }
        }

        /// <summary>
        /// This function disposes the components of the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This function initializes the components of the insertion buttons control.
        /// </summary>
        private void InitializeComponent()
        {
            this.insertionGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.insertionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // insertionGroupBox
            // 
            this.insertionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.insertionGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.insertionGroupBox.Controls.Add(this.flowLayoutPanel);
            this.insertionGroupBox.Location = new System.Drawing.Point(0, 0);
            this.insertionGroupBox.Name = "insertionGroupBox";
            this.insertionGroupBox.Size = new System.Drawing.Size(412, 224);
            this.insertionGroupBox.TabIndex = 0;
            this.insertionGroupBox.TabStop = false;
            this.insertionGroupBox.Text = "Insert";
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel.Location = new System.Drawing.Point(14, 20);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(383, 188);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // InsertionButtonsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.insertionGroupBox);
            this.Name = "InsertionButtonsControl";
            this.Size = new System.Drawing.Size(412, 224);
            this.insertionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
