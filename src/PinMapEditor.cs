/*
 * Edits a pin map or connections XML file through a FileEditingController, which owns the editing
 * model. The form and its tree view both register with that controller as file views. The
 * controller then calls UpdateView to refresh the path box, the XML text, the error pane and the
 * title. Typing in the XML tab only marks a direct edit as pending. CommitXmlText hands that text
 * to the controller, either from the timer after a second with no edits, or before save, undo,
 * redo, new, open, OK and close. The static Show methods build a modal instance, run ShowDialog,
 * then read PressedOk and the controller's path before the using block disposes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// <para>
    /// The PinMapEditor form is a GUI for editing pinmap and connections XML
    /// files. This form saves to and loads from files. Use the
    /// static <see cref="ShowPinMapEditor(string,string,IWin32Window,IEngineProvider)"/> or the
    /// <see cref="ShowPinMapEditor(string,string,IEngineProvider)"/> method to access this form.
    /// </para>
    /// <para>
    /// See the instrument driver programming manual for
    /// documentation on the algorithms and descriptions for pinmaps and connections
    /// used by the pinmap editor.
    /// </para>
    /// </summary>
    public class PinMapEditor : Form, IFileView
    {
        #region Fields

        /// <summary>
        /// Created in the constructor and disposed and set to null in Dispose. All editing goes
        /// through it, mostly by way of the IFileEditingController property.
        /// </summary>
        private FileEditingController mFileEditingController;
        /// <summary>
        /// Never null after construction, because a DefaultEngineProvider is used when none is
        /// passed. It supplies the open and save dialogs and the help topic.
        /// </summary>
        private readonly IEngineProvider mEngineProvider;
        /// <summary>
        /// When true, unsaved changes trigger a Yes/No discard prompt and OK saves without asking.
        /// When false, a Yes/No/Cancel save prompt is used. It also decides the taskbar entry and
        /// the minimize and maximize boxes.
        /// </summary>
        private readonly bool mIsDialog;
        /// <summary>
        /// When true, the open, new and save buttons are hidden. DoSave then writes to the current
        /// path, creating its folder if needed, instead of falling back to Save As, and OK saves
        /// even an unmodified file that does not exist yet.
        /// </summary>
        private readonly bool mOnlyEditSpecificFile;

        // Used to track the amount of elapsed time needed for the 'update'
        // event for the XML edit text box - so the error checking doesn't happen
        // as often as each keystroke.
        private long mLastEditTime;

        // Selection start and length before and after an edit to the XML.
        // These will be used for undo/redo selection saving/restoring.
        private int mXmlSelectionStartBeforeEdit;
        /// <summary>
        /// The before values are captured on KeyDown only while no edit is pending, so they keep
        /// the selection from the first keystroke of a batch of typing. The after values are
        /// overwritten on every TextChanged, so they keep the selection from the last keystroke.
        /// </summary>
        private int mXmlSelectionLengthBeforeEdit;
        private int mXmlSelectionStartAfterEdit;
        private int mXmlSelectionLengthAfterEdit;

        // Set from a Ctrl+Z or Ctrl+Y that the form handled to its key up, so that the characters of that key are dropped.
        private bool mSuppressKeyPress;
        #endregion Fields

        #region Controls

        private IContainer components;
        private TextBox pinMapPathTextBox;
        private Label pinMapFileLabel;
        private Button helpButton;
        private Button cancelButton;
        private Button okButton;
        private Button newFileButton;
        private Button saveButton;
        private Button openButton;
        /// <summary>
        /// Set in InitializeComponent to tick every 1000 ms from the start. Each tick may commit
        /// the pending XML text.
        /// </summary>
        private Timer xmlEditUpdateTimer;
        private ToolTip openToolTip;
        private ToolTip saveToolTip;
        private ToolTip newToolTip;
        private Button undoButton;
        private Button redoButton;
        private ToolTip undoToolTip;
        private ToolTip redoToolTip;
        private TabControl tabControl;
        private TabPage pinMapTabPage;
        private SplitContainer splitContainer;
        /// <summary>
        /// Receives the controller and is registered as a second file view in the constructor.
        /// </summary>
        private PinMapFileTreeView pinMapFileTreeView;
        private TabPage xmlTabPage;
        private RichTextBox xmlRichTextBox;
        private Button gotoRuntimeErrorLineButton;
        private Button gotoErrorLineButton;
        /// <summary>
        /// Shows file errors in red, warnings and runtime errors in dark orange, and is empty
        /// otherwise. Double-clicking it jumps to the reported line.
        /// </summary>
        private RichTextBox errorTextBox;
        private ToolTip gotoErrorToolTip;
        private ToolTip gotoWarningToolTip;
        private ToolTip pathToolTip;
        /// <summary>
        /// Splits the window vertically: the tab control sits above, and the error box with its two
        /// go-to buttons sits below.
        /// </summary>
        private SplitContainerWithSplitterNotTabStop outermostSplitContainer;
        #endregion Controls

        #region Interface

        /// <summary>
        /// Returns null once Dispose has run, because the field is cleared there.
        /// </summary>
        internal IFileEditingController IFileEditingController
        {
            get { return mFileEditingController; }
        }

        /// <summary>
        /// Set to true only by okButton_Click, just before Close. FormClosing uses it to skip the
        /// unsaved-changes prompt, and the static Show methods read it after ShowDialog returns.
        /// </summary>
        internal bool PressedOk
        {
            get; set;
        }
        #endregion Interface

        #region Implementation

        /// <summary>
        /// Shows the pin map editor
        /// </summary>
        /// <param name="path">The pin map file path</param>
        /// <param name="absolutePath">The absolute pin map file path</param>
        /// <param name="owner">The owning window or control of the pin map editor dialog </param>
        /// <param name="engineProvider">The engine provider</param>
        /// <returns>If user selects Cancel, null is returned. Otherwise, the
        /// path to the file that is being edited is returned.</returns>
        public static string ShowPinMapEditor(string path, string absolutePath, IWin32Window owner,
           IEngineProvider engineProvider)
        {
            // The owner overload always runs as a dialog, so unsaved changes use the discard
            // prompt.
            return ShowPinMapEditor(path, absolutePath, owner, true, engineProvider);
        }

        /// <summary>
        /// Shows the pin map editor
        /// </summary>
        /// <param name="path">The pin map file path</param>
        /// <param name="absolutePath">The absolute pin map file path</param>
        /// <param name="engineProvider">The engine provider</param>
        /// <returns>If user selects Cancel, null is returned. Otherwise, the
        /// path to the file that is being edited is returned.</returns>
        public static string ShowPinMapEditor(string path, string absolutePath, IEngineProvider engineProvider)
        {
            // Passes no owner and isDialog false, so the form gets a taskbar entry and offers to
            // save unsaved changes instead of discarding them.
            return ShowPinMapEditor(path, absolutePath, null, false, engineProvider);
        }

        /// <summary>
        /// The controller path is read inside the using block, before disposal clears the
        /// controller. It reflects whatever file was last loaded or saved, which can differ from
        /// the path passed in.
        /// </summary>
        internal static string ShowPinMapEditor(string path, string absolutePath, IWin32Window owner,
            bool isDialog, IEngineProvider engineProvider)
        {
            // Passing false for onlyEditSpecificFile keeps the open, new and save buttons
            // available.
            using (PinMapEditor pinMapEditor = new PinMapEditor(path, absolutePath, isDialog, engineProvider, false))
            {
                pinMapEditor.ShowDialog(owner);
                if (pinMapEditor.PressedOk)
                {
                    // This is the controller's Path, which may be relative, not its AbsolutePath.
                    return pinMapEditor.IFileEditingController.Path;
                }
                return null;
            }
        }

        /// <summary>
        /// Shows the dialog for editing a connection file at the specified path.
        /// Will also be able to edit the pinmap file specified in the connections.xml file.
        /// </summary>
        /// <param name="absolutePath">The absolute pin map file path</param>
        /// <returns>The absolute pin map file path if Ok is pressed, otherwise null</returns>
        public static string ShowPinMapEditorForSpecificPinMapFileAndReturnAbsolutePath(string absolutePath,
            IEngineProvider engineProvider)
        {
            // Runs as a dialog with the discard prompt for unsaved changes.
            return ShowPinMapEditorForSpecificPinMapFileAndReturnAbsolutePath(absolutePath, engineProvider, true);
        }

        /// <summary>
        /// Shows the dialog for editing a connection file at the specified path.
        /// Will also be able to edit the pinmap file specified in the connections.xml file.
        /// </summary>
        /// <param name="absolutePath">The absolute pin map file path</param>
        /// <returns>The absolute pin map file path if Ok is pressed, otherwise null</returns>
        public static string ShowStandalonePinMapEditorForSpecificPinMapFileAndReturnAbsolutePath(string absolutePath,
            IEngineProvider engineProvider)
        {
            // Same as the method above except isDialog is false, so the window shows in the
            // taskbar and prompts to save.
            return ShowPinMapEditorForSpecificPinMapFileAndReturnAbsolutePath(absolutePath, engineProvider, false);
        }

        /// <summary>
        /// The one absolute path is used as both the relative and the absolute path. The form is
        /// shown without an owner, and the controller's AbsolutePath is returned on OK.
        /// </summary>
        private static string ShowPinMapEditorForSpecificPinMapFileAndReturnAbsolutePath(string absolutePath,
            IEngineProvider engineProvider, bool isDialog)
        {
            using (PinMapEditor pinMapEditor = new PinMapEditor(absolutePath, absolutePath, isDialog, engineProvider, false))
            {
                pinMapEditor.ShowDialog();
                if (pinMapEditor.PressedOk)
                {
                    return pinMapEditor.IFileEditingController.AbsolutePath;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the dialog for editing a connection file at the specified path.
        /// Will also be able to edit the pinmap file specified in the connections.xml file.
        /// </summary>
        /// <returns>true if Ok is pressed, otherwise false</returns>
        public static bool ShowPinMapEditorForSpecificPinMapFile(IWin32Window owner, string absolutePath)
        {
            // A null engine provider is replaced by DefaultEngineProvider in the constructor.
            // Specific-file mode hides the file buttons.
            using (PinMapEditor pinMapEditor = new PinMapEditor(absolutePath, absolutePath, true, null, true))
            {
                pinMapEditor.ShowDialog(owner);
                return pinMapEditor.PressedOk;
            }
        }

        /// <summary>
        /// Shows the dialog for editing a connection file at the specified path.
        /// Will also be able to edit the pinmap file specified in the connections.xml file.
        /// </summary>
        /// <returns>true if Ok is pressed, otherwise false</returns>
        public static bool ShowPinMapEditorForSpecificPinMapFile(IWin32Window owner, string absolutePath, IEngineProvider engineProvider)
        {
            using (PinMapEditor pinMapEditor = new PinMapEditor(absolutePath, absolutePath, true, engineProvider, true))
            {
                pinMapEditor.ShowDialog(owner);
                return pinMapEditor.PressedOk;
            }
        }

        /// <summary>
        /// Order matters here. InitializeComponent must run before tooltips, images and layout
        /// touch the controls. The controller must exist before the views register with it.
        /// New(true) sets up an empty document before the optional load, so a load that fails
        /// (reported through DisplayException) still leaves a usable new document.
        /// </summary>
        internal PinMapEditor(string path, string absolutePath, bool isDialog, IEngineProvider engineProvider,
            bool onlyEditSpecificFile,
            SwitchMode switchMode, IModelBasedLibrariesProvider modelBasedLibrariesProvider)
        {
            mIsDialog = isDialog;
            // The fallback means every later use of mEngineProvider can skip a null check.
            mEngineProvider = engineProvider ?? new DefaultEngineProvider();

            // Dialog mode removes the minimize and maximize boxes.
            if (isDialog)
            {
                MinimizeBox = false;
                MaximizeBox = false;
            }

            ShowInTaskbar = !isDialog; //In VS2017 when this window triggers VS to open the associated xml file
                                       //this window will be left on top and the VS gets deactivated. However, it
                                       //still holds an entry in the taskbar that will be highlighted orange, which is a bit confusing.
                                       //If we set this window to not show in the taskbar, it will perform offline edit without losing focus.

            InitializeComponent();

            // The help button is shown only when the provider supports help. UpdateDimming keeps
            // its Enabled state in line with the same flag.
            helpButton.Visible = mEngineProvider.IsHelpSupported;

            undoToolTip.SetToolTip(undoButton, LocalizedStrings.Undo);
            redoToolTip.SetToolTip(redoButton, LocalizedStrings.Redo);
            openToolTip.SetToolTip(openButton, LocalizedStrings.Open);
            saveToolTip.SetToolTip(saveButton, LocalizedStrings.Save);
            newToolTip.SetToolTip(newFileButton, LocalizedStrings.New);
            gotoErrorToolTip.SetToolTip(gotoErrorLineButton, LocalizedStrings.GotoError);
            gotoWarningToolTip.SetToolTip(gotoRuntimeErrorLineButton, LocalizedStrings.GotoWarning);
            
            // A null provider is replaced here. The ModelLibrary of whichever provider is used
            // goes to the controller alongside the model.
            modelBasedLibrariesProvider ??= new ModelBasedLibrariesProvider();

            // The model is built with the switch mode chosen by the delegating constructor, or
            // passed in directly.
            mFileEditingController = new FileEditingController(new PinMapEditingModel(
                modelBasedLibrariesProvider, switchMode),
                modelBasedLibrariesProvider.ModelLibrary);
            Icon = EmbeddedResourceLoader.LoadIcon("Resources.Icon1.ico");
            
            newFileButton.Image = EmbeddedResourceLoader.LoadImage("Resources.newFileButton.png");
            saveButton.Image = EmbeddedResourceLoader.LoadImage("Resources.saveButton.png");
            openButton.Image = EmbeddedResourceLoader.LoadImage("Resources.openButton.png");
            undoButton.Image = EmbeddedResourceLoader.LoadImage("Resources.undoButton.png");
            redoButton.Image = EmbeddedResourceLoader.LoadImage("Resources.redoButton.png");
            gotoRuntimeErrorLineButton.Image = EmbeddedResourceLoader.LoadImage("Resources.gotoRuntimeErrorLineButton.png");
            gotoErrorLineButton.Image = EmbeddedResourceLoader.LoadImage("Resources.gotoErrorLineButton.png");

            Translator.TranslateControlsText(this);

            // The tree view needs the controller before it is registered as a view.
            pinMapFileTreeView.IFileEditingController = this.IFileEditingController;

            mFileEditingController.AddFileView(pinMapFileTreeView);

            mFileEditingController.AddFileView(this);

            //Initialize edit control holder
            this.IFileEditingController.NodeEditingViewContainer = splitContainer.Panel2;           
            ConnectionEditorWithDeEmbeddingFilePath.InitializeForNewEditSession();
                        
            // Places controls once from the designer sizes. The Resize handler recomputes the
            // layout afterwards.
            LayoutControls();

            mOnlyEditSpecificFile = onlyEditSpecificFile;
            // Only visibility changes here. DoSave and okButton_Click read the same flag to change
            // how saving works.
            if (mOnlyEditSpecificFile)
            {
                // Hide buttons that allow pointing the editor to a new
                // pinmap or connections file to edit.
                openButton.Visible = false;
                newFileButton.Visible = false;
                saveButton.Visible = false;
            }

            // Runs before any load, so the form always starts with a document, even when path is
            // empty or loading throws.
            this.IFileEditingController.New(true);
            // Loading happens only when both paths are non-empty; otherwise the editor opens on
            // the new, untitled document.
            if(!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(absolutePath))
            {
                DoLoad(path, absolutePath);
            }

            // Cleared at the end so that only an OK click during the dialog sets it.
            PressedOk = false;
        }

        /// <summary>
        /// Passes a null libraries provider, which the main constructor replaces with a
        /// ModelBasedLibrariesProvider.
        /// </summary>
        internal PinMapEditor(string path, string absolutePath, bool isDialog, IEngineProvider engineProvider,
            bool onlyEditSpecificFile)
            : this(path, absolutePath, isDialog, engineProvider, onlyEditSpecificFile, null)
        {
        }

        /// <summary>
        /// Uses SwitchMode.TerminalBased when the ExtendedTopologies feature is on in the extension
        /// settings file, and SwitchMode.Normal otherwise.
        /// </summary>
        internal PinMapEditor(string path, string absolutePath, bool isDialog,
            IEngineProvider engineProvider, bool onlyEditSpecificFile, IModelBasedLibrariesProvider modelBasedLibrariesProvider)
            : this(path, absolutePath, isDialog, engineProvider, onlyEditSpecificFile,
                ExtensionSettings.IsFeatureEnabledInSettingsFile(ExtensionSettingsFeature.ExtendedTopologies) ?
                    SwitchMode.TerminalBased : SwitchMode.Normal,
                modelBasedLibrariesProvider)
        {
        }

        /// <summary>
        /// Gaps are derived from the designer positions. With the designer values (label top 14,
        /// container left 13, client 959x659, buttons 30 wide and OK 23 high): the container top is
        /// 57+14=71 and its height is 659-23-28-71=537. The gaps are 12 and 4. The path box width
        /// is 959-13-(24+12+150)-13=747, so undo, redo, open, save and new land at 772, 806, 848,
        /// 882 and 916. OK, Cancel and Help go to 608+14=622.
        /// </summary>
        private void LayoutControls()
        {
            int visibleVerticalGap = pinMapFileLabel.Top;
 
            // Outermost splitcontainer
            outermostSplitContainer.Top = newFileButton.Bottom + visibleVerticalGap;
            // Leaves room below the container for the button row plus one gap above and one below
            // it.
            outermostSplitContainer.Height = ClientRectangle.Bottom - okButton.Height - visibleVerticalGap * 2 -
                outermostSplitContainer.Top;
            
            int outermostSplitContainmerLeft = outermostSplitContainer.Left;
            // One pixel less than the container's left margin, used before the undo and open
            // buttons. The visible gap of 8 less is used between buttons of the same group.
            int invisibleHorizontalGap = outermostSplitContainmerLeft - 1;
            int visibleHorizontalGap = invisibleHorizontalGap - 8;

            // Draw from right to left from outermost splitcontainer's right edge line.
            pinMapPathTextBox.Width = Math.Max(30, ClientRectangle.Right - pinMapPathTextBox.Left - (2 * invisibleHorizontalGap +
                3 * visibleHorizontalGap + 5 * undoButton.Width) - outermostSplitContainmerLeft);
            undoButton.Left = pinMapPathTextBox.Right + invisibleHorizontalGap;
            redoButton.Left = undoButton.Right + visibleHorizontalGap;
            openButton.Left = redoButton.Right + invisibleHorizontalGap;
            saveButton.Left = openButton.Right + visibleHorizontalGap;
            newFileButton.Left = saveButton.Right + visibleHorizontalGap;
            
            // Set the vertical positions of the OK and Cancel buttons.
            int verticalPositionOfOkButtonAndCancelButton = outermostSplitContainer.Bottom + visibleVerticalGap;
            cancelButton.Top = verticalPositionOfOkButtonAndCancelButton;
            helpButton.Top = verticalPositionOfOkButtonAndCancelButton;
            okButton.Top = verticalPositionOfOkButtonAndCancelButton;

            // Set the width of the error text box depending on whether a GoTo error line button is visible as well
            bool goToButtonVisible = gotoRuntimeErrorLineButton.Visible || gotoErrorLineButton.Visible;
            // Only one button width is subtracted, whether one or both go-to buttons are visible.
            // Both buttons are docked right in the same panel.
            errorTextBox.Width = errorTextBox.Parent.ClientRectangle.Width - (goToButtonVisible ? gotoErrorLineButton.Width : 0);
        }

        /// <summary>
        /// Recomputes positions on every resize, because the buttons and path box are not all
        /// anchored.
        /// </summary>
        private void PinMapEditor_Resize(object sender, EventArgs e)
        {
            LayoutControls();
        }

        /// <summary>
        /// Starts a new document only when the user saves, discards or has no changes. Cancel, or a
        /// failed save, leaves the current file open.
        /// </summary>
        private void newFileButton_Click(object sender, EventArgs e)
        {
            if (IfModifiedPromptToSaveOrDiscard())
            {
                this.IFileEditingController.New(true);
            }
        }

        /// <summary>
        /// Load failures are reported in the error box through the controller instead of
        /// propagating. This lets the constructor and the open button carry on.
        /// </summary>
        private void DoLoad(string path, string absolutePath)
        {
            try
            {
                this.IFileEditingController.Load(path, absolutePath);
            }
            catch (Exception exception)
            {
                DisplayException(exception);
            }
        }

        /// <summary>
        /// The provider is told whether the current path is rooted, and returns both a possibly
        /// relative path and an absolute path. Nothing is loaded if the dialog is cancelled.
        /// </summary>
        private void openButton_Click(object sender, EventArgs e)
        {
            if (IfModifiedPromptToSaveOrDiscard())
            {
                string title = LocalizedStrings.SelectPinMapFile;
                string filter = LocalizedStrings.PinMapOpenFileFilter;
                bool currentPathIsAbsolute = Path.IsPathRooted(this.IFileEditingController.Path);

                string path, absolutePath;

                if (mEngineProvider.OpenFileDialog(title, LocalizedStrings.Open, filter, 
                    this.IFileEditingController.AbsolutePath, currentPathIsAbsolute, out path, out absolutePath))
                {
                    DoLoad(path, absolutePath);
                }
            }
        }

        /// <summary>
        /// Returns true only when something was saved. In specific-file mode, a missing file gets
        /// its folder created and is written in place, and a read-only file is refused with a
        /// message. Otherwise, a missing file (including an untitled one with an empty path) goes
        /// to Save As, and a read-only file goes to Save As only if the user answers Yes.
        /// </summary>
        private bool DoSave()
        {
            if (mOnlyEditSpecificFile)
            {
                if (!File.Exists(this.IFileEditingController.AbsolutePath))
                {
                    // If the folder cannot be created, the exception is shown and the save stops.
                    if (!TryCreateFolderForFile(this.IFileEditingController.AbsolutePath))
                    {
                        return false;
                    }
                }
                else if (new FileInfo(this.IFileEditingController.AbsolutePath).IsReadOnly)
                {
                    // Specific-file mode offers no Save As, so a read-only target simply cannot be
                    // saved.
                    MessageBox.Show(LocalizedStrings.CannotSaveReadOnly, LocalizedStrings.PinMapEditor,
                        MessageBoxButtons.OK);
                    return false;
                }
            }
            else
            {
                if (!File.Exists(this.IFileEditingController.AbsolutePath))
                {
                    // File.Exists returns false for an empty path, so a new document always goes
                    // through the Save As dialog.
                    return DoSaveAs();
                }
                if (new FileInfo(this.IFileEditingController.AbsolutePath).IsReadOnly)
                {
                    // Short-circuits: answering No returns false without opening the Save As
                    // dialog.
                    return PromptAboutReadOnlyFile() == DialogResult.Yes && DoSaveAs();
                }
            }

            try
            {
                // Saves to the current path pair. Any exception is shown and turned into a false
                // result.
                this.IFileEditingController.Save(this.IFileEditingController.Path, this.IFileEditingController.AbsolutePath);
                return true;
            }
            catch (Exception exception)
            {
                DisplayException(exception);
                return false;
            }
        }

        /// <summary>
        /// Menu handler; the save result is not needed here.
        /// </summary>
        private void OnSave(object o, EventArgs args)
        {
            DoSave();
        }

        /// <summary>
        /// Path.GetDirectoryName returns an empty string for a bare file name, and in that case
        /// nothing is created and true is returned. Creation failures are shown and give false.
        /// </summary>
        private bool TryCreateFolderForFile(string filePath)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return true;
            }
            catch (Exception exception)
            {
                DisplayException(exception);
                return false;
            }
        }

        /// <summary>
        /// The title depends on whether the document has a path yet. The dialog starts from the
        /// current Path. The result is false both when the dialog is cancelled and when the save
        /// throws.
        /// </summary>
        private bool DoSaveAs()
        {
            string title = this.IFileEditingController.Path.Length == 0 ? LocalizedStrings.SaveNewPinMapFile : LocalizedStrings.SavePinMapFile;
            string filter = LocalizedStrings.PinMapSaveFileFilter;

            string path, absolutePath;
            if (mEngineProvider.SaveAsDialog(title, LocalizedStrings.Save, filter, 
                this.IFileEditingController.Path, true, out path, out absolutePath))
            {
                try
                {
                    this.IFileEditingController.Save(path, absolutePath);
                    return true;
                }
                catch (Exception exception)
                {
                    DisplayException(exception);
                }
            }
            return false;
        }

        private void OnSaveAs(object o, EventArgs args)
        {
            DoSaveAs();
        }

        /// <summary>
        /// Pending XML text is committed first, so the Save item's enabled state reflects it. A
        /// fresh context menu is built on each click. Save is enabled only for a modified or new
        /// document; Save As is always enabled.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            CommitXmlText();
            ContextMenuStrip menu = this.IFileEditingController.NewContextMenuStrip("FileEditingController:saveButton_Click");
            ToolStripItem menuItem = menu.Items.Add(LocalizedStrings.Save);
            menuItem.Click += OnSave;
            menuItem.Enabled = this.IFileEditingController.Modified || this.IFileEditingController.IsNew();
            menu.Items.Add(LocalizedStrings.SaveAs).Click += OnSaveAs;
            // The menu flips above the button if its bottom would pass the primary screen's
            // working-area height. For example, a button bottom at screen y 1000, a menu 50 high
            // and a working area 1040 high give 1050 > 1040, so the menu opens at -50 relative to
            // the button.
            if (saveButton.Parent.PointToScreen(new Point(saveButton.Left, saveButton.Bottom)).Y + menu.Height >
                Screen.PrimaryScreen.WorkingArea.Height)
            {
                // Display the menu above the button.
                menu.Show(saveButton, new Point(0, -menu.Size.Height));
            }
            else
            {
                // Display the menu below the button.
                menu.Show(saveButton, new Point(0, saveButton.Height));
            }
        }

        /// <summary>
        /// While typed XML is pending, the go-to buttons and the tree and editor split container
        /// stay disabled until the text is committed. The split container is also disabled when the
        /// controller has no root node.
        /// </summary>
        private void UpdateDimming()
        {
            helpButton.Enabled = mEngineProvider.IsHelpSupported;
            gotoErrorLineButton.Enabled = !this.IFileEditingController.DirectXmlEditPending;
            gotoRuntimeErrorLineButton.Enabled = !this.IFileEditingController.DirectXmlEditPending;
            splitContainer.Enabled =
                this.IFileEditingController.GetRootNode() != null && !this.IFileEditingController.DirectXmlEditPending;
            undoButton.Enabled = this.IFileEditingController.CanUndo();
            redoButton.Enabled = this.IFileEditingController.CanRedo();
        }

        /// <summary>
        /// Called by the controller when the document changes. Both parameters are ignored by this
        /// view.
        /// </summary>
        void IFileView.UpdateView(bool isInitialUpdate, bool ensureSelectedTreeViewNodeIsVisible)
        {
            UpdateDimming();
            pinMapPathTextBox.Text = this.IFileEditingController.Path;

            // Only display a tooltip for the pat text box if its relative path doesn't match its absolute one.
            if (this.IFileEditingController.AbsolutePath != this.IFileEditingController.Path)
            {
                // A tooltip with the absolute path appears only when it differs from the displayed
                // Path. Otherwise all tooltips on this ToolTip component are removed.
                this.pathToolTip.SetToolTip(pinMapPathTextBox, this.IFileEditingController.AbsolutePath);
            }
            else
            {
                this.pathToolTip.RemoveAll();
            }

            IPinMapEditingModel model = this.IFileEditingController.IPinMapEditingModel;

            // Since the exception isn't really related to a treenode hide the goto button
            // by default.
            gotoErrorLineButton.Visible = false;
            // Since the exception isn't related to a treenode, hide the goto runtime error button.
            gotoRuntimeErrorLineButton.Visible = false;

            // Synchronised before the error text so the XML box matches the model the errors
            // describe.
            UpdateXmlTextBox();
            
            // A file error takes precedence: warnings and runtime errors are not shown while one
            // exists.
            if (model.FileError != null)
            {
                errorTextBox.ForeColor = Color.Red;
                errorTextBox.Text = LocalizedStrings.FileErrorLabel +
                        GetExceptionMessage(model.FileError);

                // Only a PinMapException yields a line number of zero or more.
                if (GetExceptionLineNumber(model.FileError) >= 0)
                {
                    // See if the exception has a line number. It will be used with the Goto
                    // error button.
                    gotoErrorLineButton.Visible = true;
                }
            }
            else if (model.RuntimeError != null || !string.IsNullOrEmpty(model.WarningMessage))
            {
                // The warning comes first, then the runtime error with its label, each followed by
                // a line break where present.
                string messages = String.Empty;

                if (!string.IsNullOrEmpty(model.WarningMessage))
                {
                    messages += model.WarningMessage + Environment.NewLine;
                }

                if (model.RuntimeError != null)
                {
                    messages += LocalizedStrings.RuntimeError + Environment.NewLine + GetExceptionMessage(model.RuntimeError);
                }

                errorTextBox.Text = messages;
                errorTextBox.ForeColor = Color.DarkOrange;

                // With only a warning, RuntimeError is null, GetExceptionLineNumber returns -1,
                // and the button stays hidden.
                if (GetExceptionLineNumber(model.RuntimeError) >= 0)
                {
                    // See if the exception has a line number, it will be used with the Goto
                    // warning button
                    gotoRuntimeErrorLineButton.Visible = true;
                }
            }
            else
            {
                errorTextBox.ForeColor = SystemColors.ControlText;
                errorTextBox.Text = String.Empty;
            }

            // The title is built as "PinMapEditor - name.xml*". Path.GetFileName returns an empty
            // string for an untitled document, so the dash and name are left out.
            string text = LocalizedStrings.PinMapEditor;
            string filename = Path.GetFileName(this.IFileEditingController.Path);
            if (filename.Length > 0)
            {
                text += " - " + filename;
            }

            // The asterisk follows UserModified, the same flag that drives the save prompts.
            if (this.IFileEditingController.UserModified)
            {
                text += "*";
            }

            Text = text;

            // Layout runs again because the go-to buttons' visibility, and so the error box width,
            // may have just changed.
            LayoutControls();
        }

        /// <summary>
        /// Nothing to do here; this form refreshes only through UpdateView.
        /// </summary>
        void IFileView.NotifyEndEdit(EditType editType, bool expandSelectedTreeViewNode)
        {
        }

        /// <summary>
        /// Returns true only for Yes, meaning it is fine to drop the changes.
        /// </summary>
        private static bool PromptToDiscardChanges()
        {
            return MessageBox.Show(LocalizedStrings.DiscardChanges, LocalizedStrings.PinMapEditor,
                MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// An untitled document is named with the localized Untitled string in the prompt.
        /// </summary>
        private DialogResult PromptToSaveChanges()
        {
            string path = (this.IFileEditingController.Path.Length == 0) ? LocalizedStrings.Untitled : this.IFileEditingController.Path;

            // The string resource has a {0} format string required for me to pass out the variable.
            return MessageBox.Show(
                string.Format(
                    LocalizedStrings.SaveChangesPrompt, path), LocalizedStrings.PinMapEditor,
                MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Yes means the caller should offer Save As.
        /// </summary>
        private static DialogResult PromptAboutReadOnlyFile()
        {
            return MessageBox.Show(LocalizedStrings.SaveChangesReadOnlyPrompt, LocalizedStrings.PinMapEditor,
                MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// Strips only trailing carriage returns and line feeds; inner line breaks stay. For
        /// example, "Bad pin\r\n" becomes "Bad pin", and an empty message stays empty.
        /// </summary>
        private static string GetExceptionMessage(Exception exception)
        {
            string text = exception.Message;

            for (; ; )
            {
                if (text.Length == 0)
                {
                    break;
                }
                char last = text[text.Length - 1];
                if (last != '\n' && last != '\r')
                {
                    break;
                }
                text = text.Substring(0, text.Length - 1);
            }
            return text;
        }

        /// <summary>
        /// Returns -1 for null or for any exception that is not a PinMapException. The go-to
        /// handlers subtract 1 before passing it on as a zero-based line.
        /// </summary>
        private static int GetExceptionLineNumber(Exception exception)
        {
            int lineNumber = -1;
            PinMapException pinMapException = exception as PinMapException;
            if (pinMapException != null)
            {
                lineNumber = pinMapException.LineNumber;
            }
            return lineNumber;
        }

        /// <summary>
        /// Errors go through the controller so they appear in the same place as its own messages.
        /// </summary>
        private void DisplayException(Exception exception)
        {
            this.IFileEditingController.DisplayError(GetExceptionMessage(exception));
        }

        /// <summary>
        /// Saves when the user has modified the document, or in specific-file mode when the file
        /// does not exist yet, so OK always creates it. Dialog mode saves without asking. Otherwise
        /// the user gets Yes/No/Cancel, where No closes without saving. A failed save, or Cancel,
        /// keeps the form open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            CommitXmlText();
            if (this.IFileEditingController.UserModified || (mOnlyEditSpecificFile && !File.Exists(this.IFileEditingController.AbsolutePath)))
            {
                // Check for it being a child dialog first because of the 
                // convoluted logic that IfModifiedPromptToSaveOrDiscard()
                // has. It will basically check for changes again.
                if (mIsDialog)
                {
                    if (!DoSave())
                    {
                        return;
                    }
                }
                else
                {
                    DialogResult dialogResult = PromptToSaveChanges();
                    if (dialogResult == DialogResult.Yes)
                    {
                        if (!DoSave())
                        {
                            return;
                        }
                    }
                    else if (dialogResult == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            // Set before Close so FormClosing does not prompt a second time.
            this.PressedOk = true;
            Close();
        }

        /// <summary>
        /// Handlers are detached while the text is set in code, so loading text does not mark a
        /// direct edit as pending or overwrite the saved selection.
        /// </summary>
        private void UpdateXmlTextBox()
        {
            this.xmlRichTextBox.KeyDown -= xmlRichTextBox_SelectionChanged;
            this.xmlRichTextBox.TextChanged -= xmlRichTextBox_TextChanged;

            string xmlText = this.IFileEditingController.GetXml();
            // Make sure that we don't update the contents just because of the mix between \r\n and \n.
            if (xmlText.Replace("\r\n", "\n") != this.xmlRichTextBox.Text.Replace("\r\n", "\n"))
            {
                this.xmlRichTextBox.Text = xmlText;
                // Restores the selection the controller recorded, such as the one saved with an
                // undo step.
                this.xmlRichTextBox.Select(this.IFileEditingController.XmlSelectionStart, this.IFileEditingController.XmlSelectionLength);
            }

            this.xmlRichTextBox.KeyDown += xmlRichTextBox_SelectionChanged;
            this.xmlRichTextBox.TextChanged += xmlRichTextBox_TextChanged;
        }

        /// <summary>
        /// Runs for each user edit. It records the time used by the timer, disables the structured
        /// views through UpdateDimming, and keeps the latest caret position for the undo record.
        /// </summary>
        private void xmlRichTextBox_TextChanged(object sender, EventArgs e)
        {
            this.IFileEditingController.DirectXmlEditPending = true;
            mLastEditTime = DateTime.Now.Ticks;
            UpdateDimming();

            // Grab the selection/caret position after the edit.
            mXmlSelectionStartAfterEdit = this.xmlRichTextBox.SelectionStart;
            mXmlSelectionLengthAfterEdit = this.xmlRichTextBox.SelectionLength;
        }

        /// <summary>
        /// Wired to the box's KeyDown in UpdateXmlTextBox. It runs before the keystroke changes the
        /// text, so the selection it stores is the one from before the edit.
        /// </summary>
        private void xmlRichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            // Grab and remember the selection/caret position before any
            // edit has taken place.
            if (!this.IFileEditingController.DirectXmlEditPending)
            {
                mXmlSelectionStartBeforeEdit = this.xmlRichTextBox.SelectionStart;
                mXmlSelectionLengthBeforeEdit = this.xmlRichTextBox.SelectionLength;
            }
        }

        /// <summary>
        /// A commit needs more than 1000 ms since the last edit. With an edit at t=0 and ticks at
        /// 1000 and 2000, the first tick sees exactly 1000 and waits, and the second commits. So
        /// text is committed one to two seconds after typing stops.
        /// </summary>
        private void xmlEditUpdateTimer_Tick(object sender, EventArgs e)
        {
            if (((DateTime.Now.Ticks - mLastEditTime) / TimeSpan.TicksPerMillisecond > 1000) && this.IFileEditingController.DirectXmlEditPending)
            {
                CommitXmlText();
            }
        }

        /// <summary>
        /// The flag is cleared before EditXml runs, so anything that reads it during that call sees
        /// no pending edit. Both selection pairs are passed so undo and redo can restore the caret.
        /// </summary>
        private void CommitXmlText()
        {
            if (this.IFileEditingController.DirectXmlEditPending)
            {
                this.IFileEditingController.DirectXmlEditPending = false;
                this.IFileEditingController.EditXml(mXmlSelectionStartBeforeEdit, mXmlSelectionLengthBeforeEdit,
                    this.xmlRichTextBox.Text, mXmlSelectionStartAfterEdit, mXmlSelectionLengthAfterEdit);
            }
        }

        /// <summary>
        /// Returns true when the caller may go on and replace or close the document. Dialog mode
        /// asks only whether to discard. Otherwise Yes saves and continues only if the save worked,
        /// No continues, and Cancel stops.
        /// </summary>
        private bool IfModifiedPromptToSaveOrDiscard()
        {
            CommitXmlText();
            if (this.IFileEditingController.UserModified)
            {
                if (mIsDialog)
                {
                    return PromptToDiscardChanges();
                }
                else
                {
                    DialogResult dialogResult = PromptToSaveChanges();
                    if (dialogResult == DialogResult.Yes && !DoSave())
                    {
                        return false;
                    }
                    return (dialogResult != DialogResult.Cancel);
                }
            }

            // Don't prompt if it's not modified.
            return true;
        }

        /// <summary>
        /// Cancel, the close box and Close all pass through here. After OK the prompt is skipped;
        /// otherwise closing is cancelled when the user stops or the save fails.
        /// </summary>
        private void PinMapEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !PressedOk && !IfModifiedPromptToSaveOrDiscard();
        }

        /// <summary>
        /// Same action as F1 in PinMapEditor_KeyDown.
        /// </summary>
        private void helpButton_Click(object sender, EventArgs e)
        {
            mEngineProvider.DisplayPinMapEditorHelpTopic();
        }

        /// <summary>
        /// Committing first makes the pending typed text its own undo step before Undo runs.
        /// </summary>
        private void undoButton_Click(object sender, EventArgs e)
        {
            CommitXmlText();
            this.IFileEditingController.Undo();
        }

        /// <summary>
        /// Commits typed text first. Redo history may be affected by that commit, as any new edit
        /// would be.
        /// </summary>
        private void redoButton_Click(object sender, EventArgs e)
        {
            CommitXmlText();
            this.IFileEditingController.Redo();
        }

        /// <summary>
        /// KeyPreview lets the form see these keys before the focused control does. Ctrl+Z and
        /// Ctrl+Y always commit pending text. They are marked handled only when the controller can
        /// undo or redo; otherwise the key passes on to the focused control. F1 opens help from
        /// anywhere in the form.
        /// </summary>
        private void PinMapEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.Z || e.KeyCode == Keys.Y)
                {
                    CommitXmlText();
                }
                if (e.KeyCode == Keys.Z && this.IFileEditingController.CanUndo())
                {
                    this.IFileEditingController.Undo();
                    e.Handled = mSuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.Y && this.IFileEditingController.CanRedo())
                {
                    this.IFileEditingController.Redo();
                    e.Handled = mSuppressKeyPress = true;
                }
            }
            else if (e.KeyCode == Keys.F1)
            {
                mEngineProvider.DisplayPinMapEditorHelpTopic();
            }
        }

        private void PinMapEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Not SuppressKeyPress: Mono keeps it for the characters of later keys that the form does not preview,
            // such as those typed into a grid's cell.
            e.Handled = mSuppressKeyPress;
        }

        /// <summary>
        /// Clears the flag once the handled Ctrl+Z or Ctrl+Y key is released, so later characters
        /// reach their controls.
        /// </summary>
        private void PinMapEditor_KeyUp(object sender, KeyEventArgs e)
        {
            mSuppressKeyPress = false;
        }

        /// <summary>
        /// Does nothing when GetLineExtent finds no such line, for example a line past the end or a
        /// negative one. Otherwise it switches to the XML tab and selects that line.
        /// </summary>
        private void HiliteXmlError(int lineNumber)
        {
            int start, length;
            if (GetLineExtent(this.xmlRichTextBox.Text, lineNumber, out start, out length))
            {
                this.tabControl.SelectedTab = xmlTabPage;
                this.xmlRichTextBox.Focus();
                this.xmlRichTextBox.Select(start, length);
            }
        }

        /// <summary>
        /// Subtracts 1 because GetLineExtent takes a zero-based line.
        /// </summary>
        private void gotoRuntimeErrorLineButton_Click(object sender, EventArgs e)
        {
            Exception runTimeException = this.IFileEditingController.IPinMapEditingModel.RuntimeError;
            HiliteXmlError(GetExceptionLineNumber(runTimeException) - 1);
        }

        /// <summary>
        /// A missing line number becomes -2 here, and GetLineExtent rejects it. The button is
        /// hidden in that case anyway.
        /// </summary>
        private void gotoErrorLineButton_Click(object sender, EventArgs e)
        {
            Exception exception = this.IFileEditingController.IPinMapEditingModel.FileError;
            HiliteXmlError(GetExceptionLineNumber(exception) - 1);
        }

        // Returns the extent of a line (relative to the CRLF or LF line terminator prefix)
        // starting at zero-based line.
        private static bool GetLineExtent(string text, int line, out int start, out int length)
        {
            int index = 0; // index within text
            int i = 0; // index including line terminators.

            int matchedLine = 0; // line we're matching to

            start = -1;
            length = -1;

            if (line == 0)
            {
                start = 0;
            }

            while (length < 0 && index < text.Length)
            {
                if (matchedLine == line && start < 0)
                {
                    start = i;
                }

                // A lone CR and a lone LF each end a line. An LF right after a CR is skipped, so
                // the pair counts as one line break.
                if ((text[index] == '\n') || (text[index] == '\r'))
                {
                    if (matchedLine == line && start >= 0)
                    {
                        length = i - start;
                    }

                    index++;
                    i++;

                    if (index < text.Length)
                    {
                        if (text[index - 1] == '\r' && text[index] == '\n')
                        {
                            index++;
                        }
                    }

                    matchedLine++;
                }
                else
                {
                    index++;
                    i++;
                }
            }

            // The last line has no terminator, so its length runs to the end of the text.
            if (length < 0 && start >= 0)
            {
                length = i - start;
            }

            return length >= 0;
        }

        /// <summary>
        /// If both go-to buttons could apply, the file error is preferred over the runtime error.
        /// </summary>
        private void errorTextBox_DoubleClick(object sender, EventArgs e)
        {
            if (this.gotoErrorLineButton.Visible)
            {
                this.gotoErrorLineButton.PerformClick();
            }
            else if (this.gotoRuntimeErrorLineButton.Visible)
            {
                this.gotoRuntimeErrorLineButton.PerformClick();
            }
        }

        /// <summary>
        /// The controller is disposed whatever the disposing flag says. It is then set to null so a
        /// second Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (mFileEditingController != null)
            {
                mFileEditingController.Dispose();
                mFileEditingController = null;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Implementation

        #region Designer

        /// <summary>
        /// Designer layout. LayoutControls later overwrites most of the positions and sizes set
        /// here. The form-level settings still matter: KeyPreview for the shortcut handlers, Cancel
        /// as the CancelButton, the enabled 1000 ms timer, and the key, closing and resize
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pinMapPathTextBox = new TextBox();
            this.pinMapFileLabel = new Label();
            this.helpButton = new Button();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.newFileButton = new Button();
            this.saveButton = new Button();
            this.openButton = new Button();
            this.xmlEditUpdateTimer = new Timer(this.components);
            this.openToolTip = new ToolTip(this.components);
            this.saveToolTip = new ToolTip(this.components);
            this.newToolTip = new ToolTip(this.components);
            this.undoButton = new Button();
            this.redoButton = new Button();
            this.undoToolTip = new ToolTip(this.components);
            this.redoToolTip = new ToolTip(this.components);
            this.gotoErrorToolTip = new ToolTip(this.components);
            this.gotoWarningToolTip = new ToolTip(this.components);
            this.pathToolTip = new ToolTip(this.components);
            this.outermostSplitContainer = new SplitContainerWithSplitterNotTabStop();
            this.tabControl = new TabControl();
            this.pinMapTabPage = new TabPage();
            this.splitContainer = new SplitContainer();
            this.pinMapFileTreeView = new PinMapFileTreeView();
            this.xmlTabPage = new TabPage();
            this.xmlRichTextBox = new RichTextBox();
            this.gotoRuntimeErrorLineButton = new Button();
            this.gotoErrorLineButton = new Button();
            this.errorTextBox = new RichTextBox();
            ((ISupportInitialize)this.outermostSplitContainer).BeginInit();
            this.outermostSplitContainer.Panel1.SuspendLayout();
            this.outermostSplitContainer.Panel2.SuspendLayout();
            this.outermostSplitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.pinMapTabPage.SuspendLayout();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.xmlTabPage.SuspendLayout();
            this.SuspendLayout();
            //
            // pinMapPathTextBox
            //
            this.pinMapPathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pinMapPathTextBox.Location = new Point(13, 34);
            this.pinMapPathTextBox.Name = "pinMapPathTextBox";
            this.pinMapPathTextBox.ReadOnly = true;
            this.pinMapPathTextBox.Size = new Size(746, 20);
            this.pinMapPathTextBox.TabIndex = 2;
            //
            // pinMapFileLabel
            //
            this.pinMapFileLabel.AutoSize = true;
            this.pinMapFileLabel.Location = new Point(13, 14);
            this.pinMapFileLabel.Name = "pinMapFileLabel";
            this.pinMapFileLabel.Size = new Size(121, 13);
            this.pinMapFileLabel.TabIndex = 6;
            this.pinMapFileLabel.Text = "PinMapFileLabel";
            //
            // helpButton
            //
            this.helpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpButton.Location = new Point(13, 624);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new Size(75, 23);
            this.helpButton.TabIndex = 11;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new EventHandler(this.helpButton_Click);
            //
            // cancelButton
            //
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(873, 624);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new Point(792, 624);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            //
            // newFileButton
            //
            this.newFileButton.Location = new Point(919, 32);
            this.newFileButton.Name = "newFileButton";
            this.newFileButton.Size = new Size(30, 25);
            this.newFileButton.TabIndex = 7;
            this.newFileButton.UseVisualStyleBackColor = true;
            this.newFileButton.Click += new EventHandler(this.newFileButton_Click);
            //
            // saveButton
            //
            this.saveButton.Location = new Point(883, 32);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(30, 25);
            this.saveButton.TabIndex = 6;
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            //
            // openButton
            //
            this.openButton.Location = new Point(847, 32);
            this.openButton.Name = "openButton";
            this.openButton.Size = new Size(30, 25);
            this.openButton.TabIndex = 5;
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new EventHandler(this.openButton_Click);
            //
            // xmlEditUpdateTimer
            //
            this.xmlEditUpdateTimer.Enabled = true;
            this.xmlEditUpdateTimer.Interval = 1000;
            this.xmlEditUpdateTimer.Tick += new EventHandler(this.xmlEditUpdateTimer_Tick);
            //
            // undoButton
            //
            this.undoButton.Location = new Point(775, 32);
            this.undoButton.Name = "undoButton";
            this.undoButton.Size = new Size(30, 25);
            this.undoButton.TabIndex = 3;
            this.undoButton.UseVisualStyleBackColor = true;
            this.undoButton.Click += new EventHandler(this.undoButton_Click);
            //
            // redoButton
            //
            this.redoButton.Location = new Point(811, 32);
            this.redoButton.Name = "redoButton";
            this.redoButton.Size = new Size(30, 25);
            this.redoButton.TabIndex = 4;
            this.redoButton.UseVisualStyleBackColor = true;
            this.redoButton.Click += new EventHandler(this.redoButton_Click);
            //
            // outermostSplitContainer
            //
            this.outermostSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.outermostSplitContainer.Location = new Point(13, 66);
            this.outermostSplitContainer.Name = "outermostSplitContainer";
            this.outermostSplitContainer.Orientation = Orientation.Horizontal;
            this.outermostSplitContainer.Panel1.Controls.Add(this.tabControl);
            this.outermostSplitContainer.Panel2.Controls.Add(this.gotoRuntimeErrorLineButton);
            this.outermostSplitContainer.Panel2.Controls.Add(this.gotoErrorLineButton);
            this.outermostSplitContainer.Panel2.Controls.Add(this.errorTextBox);
            this.outermostSplitContainer.Size = new Size(935, 545);
            this.outermostSplitContainer.SplitterDistance = 484;
            this.outermostSplitContainer.SplitterWidth = 2;
            this.outermostSplitContainer.TabIndex = 8;
            this.outermostSplitContainer.TabStop = false;
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.pinMapTabPage);
            this.tabControl.Controls.Add(this.xmlTabPage);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(935, 484);
            this.tabControl.TabIndex = 9;
            //
            // pinMapTabPage
            //
            this.pinMapTabPage.Controls.Add(this.splitContainer);
            this.pinMapTabPage.Location = new Point(4, 22);
            this.pinMapTabPage.Name = "pinMapTabPage";
            this.pinMapTabPage.Padding = new Padding(3);
            this.pinMapTabPage.Size = new Size(927, 458);
            this.pinMapTabPage.TabIndex = 0;
            this.pinMapTabPage.Text = "PinMapTab";
            this.pinMapTabPage.UseVisualStyleBackColor = true;
            //
            // splitContainer
            //
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(3, 3);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.pinMapFileTreeView);
            this.splitContainer.Size = new Size(921, 452);
            this.splitContainer.SplitterDistance = 302;
            this.splitContainer.TabIndex = 9;
            //
            // pinMapFileTreeView
            //
            this.pinMapFileTreeView.Dock = DockStyle.Fill;
            this.pinMapFileTreeView.IFileEditingController = null;
            this.pinMapFileTreeView.Location = new Point(0, 0);
            this.pinMapFileTreeView.Name = "pinMapFileTreeView";
            this.pinMapFileTreeView.Size = new Size(302, 452);
            this.pinMapFileTreeView.TabIndex = 0;
            //
            // xmlTabPage
            //
            this.xmlTabPage.Controls.Add(this.xmlRichTextBox);
            this.xmlTabPage.Location = new Point(4, 22);
            this.xmlTabPage.Name = "xmlTabPage";
            this.xmlTabPage.Padding = new Padding(3);
            this.xmlTabPage.Size = new Size(927, 458);
            this.xmlTabPage.TabIndex = 1;
            this.xmlTabPage.Text = "XMLTab";
            this.xmlTabPage.UseVisualStyleBackColor = true;
            //
            // xmlRichTextBox
            //
            this.xmlRichTextBox.AcceptsTab = true;
            this.xmlRichTextBox.Dock = DockStyle.Fill;
            this.xmlRichTextBox.Font = new Font("Consolas", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.xmlRichTextBox.Location = new Point(3, 3);
            this.xmlRichTextBox.Name = "xmlRichTextBox";
            this.xmlRichTextBox.Size = new Size(921, 452);
            this.xmlRichTextBox.TabIndex = 0;
            this.xmlRichTextBox.Text = "";
            //
            // gotoRuntimeErrorLineButton
            //
            this.gotoRuntimeErrorLineButton.Dock = DockStyle.Right;
            this.gotoRuntimeErrorLineButton.Location = new Point(879, 0);
            this.gotoRuntimeErrorLineButton.Name = "gotoRuntimeErrorLineButton";
            this.gotoRuntimeErrorLineButton.Size = new Size(28, 59);
            this.gotoRuntimeErrorLineButton.TabIndex = 13;
            this.gotoRuntimeErrorLineButton.UseVisualStyleBackColor = true;
            this.gotoRuntimeErrorLineButton.Click += new EventHandler(this.gotoRuntimeErrorLineButton_Click);
            //
            // gotoErrorLineButton
            //
            this.gotoErrorLineButton.Dock = DockStyle.Right;
            this.gotoErrorLineButton.Location = new Point(907, 0);
            this.gotoErrorLineButton.Name = "gotoErrorLineButton";
            this.gotoErrorLineButton.Size = new Size(28, 59);
            this.gotoErrorLineButton.TabIndex = 12;
            this.gotoErrorLineButton.UseVisualStyleBackColor = true;
            this.gotoErrorLineButton.Click += new EventHandler(this.gotoErrorLineButton_Click);
            //
            // errorTextBox
            //
            this.errorTextBox.DetectUrls = false;
            this.errorTextBox.Dock = DockStyle.Left;
            this.errorTextBox.Location = new Point(0, 0);
            this.errorTextBox.Name = "errorTextBox";
            this.errorTextBox.ReadOnly = true;
            this.errorTextBox.Size = new Size(859, 59);
            this.errorTextBox.TabIndex = 11;
            this.errorTextBox.Text = "";
            this.errorTextBox.DoubleClick += new EventHandler(this.errorTextBox_DoubleClick);
            //
            // PinMapEditor
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(959, 659);
            this.Controls.Add(this.outermostSplitContainer);
            this.Controls.Add(this.redoButton);
            this.Controls.Add(this.undoButton);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.newFileButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.pinMapFileLabel);
            this.Controls.Add(this.pinMapPathTextBox);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.MinimumSize = new Size(500, 400);
            this.Name = "PinMapEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PinMapEditor";
            this.FormClosing += new FormClosingEventHandler(this.PinMapEditor_FormClosing);
            this.KeyDown += new KeyEventHandler(this.PinMapEditor_KeyDown);
            this.KeyPress += new KeyPressEventHandler(this.PinMapEditor_KeyPress);
            this.KeyUp += new KeyEventHandler(this.PinMapEditor_KeyUp);
            this.Resize += new EventHandler(this.PinMapEditor_Resize);
            this.outermostSplitContainer.Panel1.ResumeLayout(false);
            this.outermostSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.outermostSplitContainer).EndInit();
            this.outermostSplitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.pinMapTabPage.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.xmlTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer
    }
}
