/*
 * A dialog that shows one folder at a time, starting in the user's Personal folder, and lists it
 * when the form loads and again whenever a folder is opened. Folders and ".." carry image index 0
 * and files carry -1, and the handlers tell them apart by that index. Selecting a file copies its
 * name into the name box. Activating a folder opens it, while activating a file runs the OK
 * handler. That handler opens a typed folder name, or for a file name sets Path and closes with
 * OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace kbdconfig
{
	/// <summary>
	/// Browses the folders for a file to open or, in save mode, to write. Lists the subfolders and
	/// the files that match Filters; OK gives the full path in Path.
	/// </summary>
	public class SelectFileDlg : Form
	{
		/// <summary>
		/// Where browsing starts; OpenFolder later replaces it with a full path.
		/// </summary>
		private string currentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		/// <summary>
		/// Set only by btnOK_Click when the dialog closes with OK; a cancel leaves its initial
		/// value.
		/// </summary>
		private string path = "";
		private List<string> filters = new List<string>();
		private string defaultExt = "";
		private bool saveMode = false;

		private IContainer components;
		private MainMenu mainMenu1;
		private MenuItem btnOK;
		private MenuItem btnCancel;
		private Label folderLabel;
		private ListView filesList;
		private ColumnHeader nameHeader;
		private ImageList icons;
		private Panel panel1;
		private Label fileNameLabel;
		private TextBox fileName;

		public string Path
		{
			get { return path; }
		}

		/// <summary>
		/// Patterns such as "*.xml"; the files matching any of them are listed.
		/// </summary>
		public List<string> Filters
		{
			get { return filters; }
		}

		/// <summary>
		/// Added in save mode to a typed name that has no extension.
		/// </summary>
		public string DefaultExt
		{
			get { return defaultExt; }
			set { defaultExt = value; }
		}

		public string DefaultName
		{
			get { return fileName.Text; }
			set { fileName.Text = value; }
		}

		/// <summary>
		/// In save mode choosing an existing file asks before it is overwritten.
		/// </summary>
		public bool SaveMode
		{
			get { return saveMode; }
			set { saveMode = value; }
		}

		public SelectFileDlg()
		{
			InitializeComponent();

			fileNameLabel.Text = Localization.GetString("SelectFile_FileNameLabel");
			btnOK.Text = Localization.GetString("OK");
			btnCancel.Text = Localization.GetString("Cancel");

			// The folder icon becomes image 0 in the list's image list, the index that FillList
			// gives to folders and that the handlers test for.
			icons.Images.Add(Properties.Resources.folderico);
		}

		private void SelectFileDlg_Load(object sender, EventArgs e)
		{
			FillList();
		}

		/// <summary>
		/// Lists the parent (".."), the subfolders with the folder icon, then the matching files.
		/// </summary>
		private void FillList()
		{
			folderLabel.Text = currentFolder;
			filesList.BeginUpdate();
			filesList.Items.Clear();
			try
			{
				if (Directory.GetParent(currentFolder) != null)
					filesList.Items.Add(new ListViewItem("..", 0));

				string[] folders = Directory.GetDirectories(currentFolder);
				Array.Sort(folders);
				foreach (string folder in folders)
				{
					filesList.Items.Add(new ListViewItem(System.IO.Path.GetFileName(folder), 0));
				}

				List<string> files = new List<string>();
				foreach (string filter in filters)
				{
					// A file matched by two patterns, such as "*.xml" and "a.*", is added only
					// once.
					foreach (string file in Directory.GetFiles(currentFolder, filter))
					{
						if (!files.Contains(file))
							files.Add(file);
					}
				}
				files.Sort();
				foreach (string file in files)
				{
					filesList.Items.Add(new ListViewItem(System.IO.Path.GetFileName(file), -1));
				}
			}
			catch (Exception)
			{
				// An unreadable folder shows what was listed before the failure.
			}
			filesList.EndUpdate();
		}

		private void OpenFolder(string name)
		{
			// GetFullPath resolves "..", so opening ".." from \a\b moves the dialog to \a.
			currentFolder = System.IO.Path.GetFullPath(System.IO.Path.Combine(currentFolder, name));
			FillList();
		}

		private void filesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (filesList.SelectedIndices.Count != 0)
			{
				ListViewItem item = filesList.Items[filesList.SelectedIndices[0]];
				// Folders keep the typed name; a file's name replaces it.
				if (item.ImageIndex == -1)
					fileName.Text = item.Text;
			}
		}

		private void filesList_ItemActivate(object sender, EventArgs e)
		{
			if (filesList.SelectedIndices.Count != 0)
			{
				ListViewItem item = filesList.Items[filesList.SelectedIndices[0]];
				if (item.ImageIndex == 0)
					OpenFolder(item.Text);
				else
					btnOK_Click(sender, e);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = fileName.Text.Trim();
			if (name.Length == 0)
				return;

			// Combine returns name as it stands when name is rooted, so a typed full path is used
			// unchanged.
			string fullPath = System.IO.Path.Combine(currentFolder, name);
			// A folder name opens that folder and keeps the dialog up, and the box is cleared so
			// the folder name isn't left as a file name.
			if (Directory.Exists(fullPath))
			{
				fileName.Text = "";
				OpenFolder(name);
				return;
			}

			if (saveMode)
			{
				// In save mode with DefaultExt ".xml", "config" becomes "config.xml"; open mode
				// takes the name as typed.
				if (!System.IO.Path.HasExtension(fullPath))
					fullPath += defaultExt;

				// No is the default button, and any answer but Yes keeps the dialog open with
				// nothing chosen.
				if (File.Exists(fullPath) && MessageBox.Show(Localization.GetString("Msg_FileOverwritePropmt"), this.Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
					return;
			}

			path = fullPath;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.mainMenu1 = new MainMenu();
			this.btnOK = new MenuItem();
			this.btnCancel = new MenuItem();
			this.folderLabel = new Label();
			this.filesList = new ListView();
			this.nameHeader = new ColumnHeader();
			this.icons = new ImageList(this.components);
			this.panel1 = new Panel();
			this.fileNameLabel = new Label();
			this.fileName = new TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.btnOK);
			this.mainMenu1.MenuItems.Add(this.btnCancel);
			// 
			// btnOK
			// 
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// folderLabel
			// 
			this.folderLabel.Dock = DockStyle.Top;
			this.folderLabel.Location = new Point(0, 0);
			this.folderLabel.Name = "folderLabel";
			this.folderLabel.Size = new Size(480, 40);
			// 
			// filesList
			// 
			this.filesList.Columns.Add(this.nameHeader);
			this.filesList.Dock = DockStyle.Fill;
			this.filesList.FullRowSelect = true;
			this.filesList.HeaderStyle = ColumnHeaderStyle.None;
			this.filesList.Location = new Point(0, 40);
			this.filesList.Name = "filesList";
			this.filesList.Size = new Size(480, 451);
			this.filesList.SmallImageList = this.icons;
			this.filesList.TabIndex = 1;
			this.filesList.View = View.Details;
			this.filesList.SelectedIndexChanged += new EventHandler(this.filesList_SelectedIndexChanged);
			this.filesList.ItemActivate += new EventHandler(this.filesList_ItemActivate);
			// 
			// nameHeader
			// 
			this.nameHeader.Width = 475;
			// 
			// icons
			// 
			this.icons.ImageSize = new Size(16, 16);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.fileName);
			this.panel1.Controls.Add(this.fileNameLabel);
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Location = new Point(0, 491);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(480, 45);
			// 
			// fileNameLabel
			// 
			this.fileNameLabel.Location = new Point(0, 1);
			this.fileNameLabel.Name = "fileNameLabel";
			this.fileNameLabel.Size = new Size(150, 40);
			this.fileNameLabel.Text = "File name:";
			// 
			// fileName
			// 
			this.fileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.fileName.Location = new Point(156, 0);
			this.fileName.Name = "fileName";
			this.fileName.Size = new Size(324, 41);
			this.fileName.TabIndex = 2;
			// 
			// SelectFileDlg
			// 
			this.AutoScaleDimensions = new SizeF(192F, 192F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(480, 536);
			this.Controls.Add(this.filesList);
			this.Controls.Add(this.folderLabel);
			this.Controls.Add(this.panel1);
			this.Location = new Point(0, 52);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "SelectFileDlg";
			this.Text = "Select file";
			this.Load += new EventHandler(this.SelectFileDlg_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
