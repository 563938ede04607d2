/*
 * Edits three string lists of window exceptions (window class, window text and process name),
 * working on copies taken from settings. A combo chooses which list the ListView shows.
 * exceptionsList points at that copy, and FlushList writes the ListView rows back into it before
 * each switch and on OK. New rows come from WindowSelectionForm, reading the property named by the
 * current list's wrapper, and the text box edits the selected row in place. OK copies all three
 * lists back into settings, and Cancel discards them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace kbdconfig
{
	public class WindowExceptionsForm : Form
	{
		Settings settings;

		/// <summary>
		/// Working copies, so Cancel leaves the settings lists as they were.
		/// </summary>
		List<string> classExceptions = new List<string>();
		List<string> textExceptions = new List<string>();
		List<string> processExceptions = new List<string>();

		/// <summary>
		/// The copy currently shown, and null until the first combo selection. Between flushes the
		/// ListView rows hold the current contents, not this list.
		/// </summary>
		List<string> exceptionsList = null;

		private IContainer components;
		private MainMenu mainMenu1;
		private MenuItem btnOK;
		private MenuItem btnCancel;
		private ContextMenu listMenu;
		private MenuItem btnAdd;
		private MenuItem menuItem3;
		private MenuItem btnRemoveAll;
		private TextBox windowClass;
		private ListView windowsList;
		private ColumnHeader listHeader;
		private MenuItem btnRemove;
		private Panel panel1;
		private ComboBox activeList;
		private Label targetLabel;
		
		public WindowExceptionsForm(Settings settings)
		{
			InitializeComponent();

			this.Text = Localization.GetString("Exceptions_Title");
			targetLabel.Text = Localization.GetString("Exceptions_TargetLabel");
			btnAdd.Text = Localization.GetString("Exceptions_MenuAdd");
			btnRemove.Text = Localization.GetString("Exceptions_MenuRemove");
			btnRemoveAll.Text = Localization.GetString("Exceptions_MenuRemoveAll");
			btnOK.Text = Localization.GetString("OK");
			btnCancel.Text = Localization.GetString("Cancel");

			this.settings = settings;
			classExceptions.AddRange(settings.WindowClassExceptions);
			textExceptions.AddRange(settings.WindowTextExceptions);
			processExceptions.AddRange(settings.ProcessExceptions);

			activeList.Items.Add(new ListWrapper(classExceptions, Localization.GetString("Exceptions_TargetClass"), "ClassName"));
			activeList.Items.Add(new ListWrapper(textExceptions, Localization.GetString("Exceptions_TargetText"), "WindowText"));
			activeList.Items.Add(new ListWrapper(processExceptions, Localization.GetString("Exceptions_TargetProcess"), "ProcessName"));
			// Setting the index raises activeList_SelectedIndexChanged, which loads the first
			// list; FlushList does nothing then because exceptionsList is still null.
			activeList.SelectedIndex = 0;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;

			// Flushing first moves edits made since the last list switch into the copy before it
			// is saved.
			FlushList();

			// Each settings list is cleared and refilled in place rather than replaced.
			settings.WindowClassExceptions.Clear();
			settings.WindowClassExceptions.AddRange(classExceptions);

			settings.WindowTextExceptions.Clear();
			settings.WindowTextExceptions.AddRange(textExceptions);

			settings.ProcessExceptions.Clear();
			settings.ProcessExceptions.AddRange(processExceptions);

			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Finds the first public property with exactly this name and returns its value, or null
		/// when there is none; "ProcessName" reads the selection form's ProcessName.
		/// </summary>
		private object GetProperty(object obj, string name) 
		{
			PropertyInfo[] props = obj.GetType().GetProperties();
			foreach (PropertyInfo info in props)
			{
				if (info.Name == name)
				{
					return info.GetValue(obj, null);
				}
			}
			return null;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			WindowSelectionForm wsf = new WindowSelectionForm();
			if (wsf.ShowDialog() == DialogResult.OK)
			{
				ListViewItem item = null;
				string itemText = (string)GetProperty(wsf, (activeList.SelectedItem as ListWrapper).Property);
				
				// A row whose text already matches (compared case-sensitively) is selected instead
				// of being added again.
				foreach (ListViewItem it in windowsList.Items)
				{
					if (it.Text == itemText)
					{
						item = it;
						break;
					}
				}

				if (item == null)
				{
					item = new ListViewItem(itemText);
					windowsList.Items.Add(item);
				}
				item.Selected = item.Focused = true;
			}
			wsf.Dispose();

			// Brings this form back to the foreground after the selection dialog closes.
			WinSDK.SetForegroundWindow(this.Handle);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (windowsList.SelectedIndices.Count != 0)
			{
				// Only the first selected row is removed.
				windowsList.Items.RemoveAt(windowsList.SelectedIndices[0]);
			}
		}

		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			if (windowsList.Items.Count != 0)
			{
                string str = Localization.GetString("Msg_RemoveAllExceptions") + "\r\n" + activeList.SelectedItem.ToString();
                if (MessageBox.Show(str, Localization.GetString("MainForm_Title"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					// The backing copy is emptied at once as well, but settings change only on OK.
					windowsList.Items.Clear();
					if (exceptionsList != null)
					{
						exceptionsList.Clear();
					}
				}
			}
		}

		private void windowsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemoveAll.Enabled = (windowsList.Items.Count != 0);

			int selIndex = windowsList.SelectedIndices.Count != 0 ? windowsList.SelectedIndices[0] : -1;
			// The edit box is enabled only while a row is selected; filling it raises
			// windowClass_TextChanged, which writes the same text back to the row.
			btnRemove.Enabled = windowClass.Enabled = selIndex != -1;

			string text = "";
			if (selIndex != -1)
			{
				text = windowsList.Items[selIndex].Text;
			}
			
			windowClass.Text = text;
		}

        private void windowClass_TextChanged(object sender, EventArgs e)
        {
            if (windowsList.SelectedIndices.Count != 0)
            {
                // The edit reaches the backing list only when FlushList next runs.
                windowsList.Items[windowsList.SelectedIndices[0]].Text = windowClass.Text;
            }
        }

		private void FlushList()
		{
			if (exceptionsList != null)
			{
				exceptionsList.Clear();
				foreach (ListViewItem it in windowsList.Items)
				{
					// Blank or whitespace-only rows are dropped, while kept rows are stored
					// untrimmed.
					if (it.Text.Trim().Length != 0)
					{
						exceptionsList.Add(it.Text);
					}
				}
			}
		}

		private void activeList_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListWrapper lw = activeList.SelectedItem as ListWrapper;
			if (lw != null)
			{
				FlushList();

				listHeader.Text = lw.ToString();
				// The switch happens after the flush, so the old rows go into the old list.
				this.exceptionsList = lw.List;

				windowsList.Items.Clear();
				foreach (string str in exceptionsList)
				{
					windowsList.Items.Add(new ListViewItem(str));
				}

				// Remove all is enabled only when the newly shown list has entries.
				btnRemoveAll.Enabled = exceptionsList.Count != 0;
			}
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
			this.mainMenu1 = new MainMenu();
			this.btnOK = new MenuItem();
			this.btnCancel = new MenuItem();
			this.listMenu = new ContextMenu();
			this.btnAdd = new MenuItem();
			this.menuItem3 = new MenuItem();
			this.btnRemove = new MenuItem();
			this.btnRemoveAll = new MenuItem();
			this.windowClass = new TextBox();
			this.windowsList = new ListView();
			this.listHeader = new ColumnHeader();
			this.panel1 = new Panel();
			this.activeList = new ComboBox();
			this.targetLabel = new Label();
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
			// listMenu
			// 
			this.listMenu.MenuItems.Add(this.btnAdd);
			this.listMenu.MenuItems.Add(this.menuItem3);
			this.listMenu.MenuItems.Add(this.btnRemove);
			this.listMenu.MenuItems.Add(this.btnRemoveAll);
			// 
			// btnAdd
			// 
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Enabled = false;
			this.btnRemoveAll.Text = "Remove all";
			this.btnRemoveAll.Click += new EventHandler(this.btnRemoveAll_Click);
			// 
			// windowClass
			// 
			this.windowClass.Dock = DockStyle.Bottom;
			this.windowClass.Enabled = false;
			this.windowClass.Location = new Point(0, 495);
			this.windowClass.Name = "windowClass";
			this.windowClass.Size = new Size(480, 41);
			this.windowClass.TabIndex = 1;
			this.windowClass.TextChanged += new EventHandler(this.windowClass_TextChanged);
			// 
			// windowsList
			// 
			this.windowsList.Columns.Add(this.listHeader);
			this.windowsList.ContextMenu = this.listMenu;
			this.windowsList.Dock = DockStyle.Fill;
			this.windowsList.FullRowSelect = true;
			this.windowsList.Location = new Point(0, 45);
			this.windowsList.Name = "windowsList";
			this.windowsList.Size = new Size(480, 450);
			this.windowsList.TabIndex = 3;
			this.windowsList.View = View.Details;
			this.windowsList.SelectedIndexChanged += new EventHandler(this.windowsList_SelectedIndexChanged);
			// 
			// listHeader
			// 
			this.listHeader.Text = "Window class";
			this.listHeader.Width = 475;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.activeList);
			this.panel1.Controls.Add(this.targetLabel);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(480, 45);
			// 
			// activeList
			// 
			this.activeList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.activeList.Location = new Point(226, 0);
			this.activeList.Name = "activeList";
			this.activeList.Size = new Size(254, 41);
			this.activeList.TabIndex = 1;
			this.activeList.SelectedIndexChanged += new EventHandler(this.activeList_SelectedIndexChanged);
			// 
			// targetLabel
			// 
			this.targetLabel.Location = new Point(0, 1);
			this.targetLabel.Name = "targetLabel";
			this.targetLabel.Size = new Size(220, 40);
			this.targetLabel.Text = "Edit exceptions for:";
			// 
			// WindowExceptionsForm
			// 
			this.AutoScaleDimensions = new SizeF(192F, 192F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(480, 536);
			this.Controls.Add(this.windowsList);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.windowClass);
			this.Location = new Point(0, 52);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "WindowExceptionsForm";
			this.Text = "Window exceptions";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Pairs one exception list with its display name and the name of the WindowSelectionForm
		/// property that supplies new entries for it.
		/// </summary>
		private class ListWrapper
		{
			List<string> list;
			string name = "";
			string property = "";

			public ListWrapper(List<string> list, string name, string property)
			{
				this.list = list;
				this.name = name;
				this.property = property;
			}

			public List<string> List
			{
				get { return list; }
			}

			public string Name
			{
				get { return name; }
			}

			public string Property 
			{
				get { return property; }
			}

			public override string ToString()
			{
				return name;
			}
		}
	}
}
