/*
 * Builds a demo window around the preview-list widget. Two DataTables in the column layout the
 * list views read, each row carrying a DemoItem in its Tag column, go to a mails view and a tasks
 * view, and each view is wrapped in its own MainUserControl. The form subscribes to the views'
 * events: the item-object events feed the matching widget's PreviewItem, and the right-click and
 * export events write the item's subject to the status label. Once the form is shown, a pool
 * thread sets each view's folder name and assigns its table, as a host's scanning thread would.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList;
using SysPreviewControls.UserControls.Journal;

namespace PreviewListDemo
{
    /// <summary>
    /// Does the host program's part for the preview-list widget: a form with a toolstrip drawn by
    /// MySystemRenderer and the widget twice, over a mails list and a tasks list of a few rows it makes
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for OLE features such
        /// as the clipboard and drag-and-drop.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new DemoForm());
        }
    }

    /// <summary>
    /// A mail or a task that a list row carries in its Tag column
    /// </summary>
    public class DemoItem
    {
        public string Subject { get; set; }
        public string From { get; set; }
        public DateTime Date { get; set; }
        public string Body { get; set; }

        public override string ToString()
        {
            // For M3 this gives "Lunch on Friday?", a blank line, then "Shall we meet at noon?".
            return Subject + Environment.NewLine + Environment.NewLine + Body;
        }
    }

    internal class DemoForm : Form
    {
        private readonly Label m_lblStatus = new Label { Dock = DockStyle.Bottom, Height = 24, Text = "Click a row to preview it." };

        public DemoForm()
        {
            Text = "Preview list demo";
            Size = new Size(1100, 700);
            // The two toolstrip buttons get no click handlers; the strip exists to show
            // MySystemRenderer's drawing.
            ToolStrip objToolStrip = new ToolStrip { Renderer = new MySystemRenderer(), BackColor = Color.AliceBlue };
            objToolStrip.Items.Add("Recover");
            objToolStrip.Items.Add("Export");

            // These same tables go to the view constructors and again to AssignDataTable once the
            // form is shown.
            DataTable dtMails = NewTable("From", "Subject", "Received");
            AddRow(dtMails, "M1", false, new DemoItem { From = "ann@example.org", Subject = "Quarterly report", Date = new DateTime(2026, 11, 2), Body = "Please find the report attached." });
            // M2 is the only row with true in the "Deleted" column.
            AddRow(dtMails, "M2", true, new DemoItem { From = "bob@example.com", Subject = "Old draft", Date = new DateTime(2026, 10, 28), Body = "This mail was deleted." });
            AddRow(dtMails, "M3", false, new DemoItem { From = "carl@test.net", Subject = "Lunch on Friday?", Date = new DateTime(2026, 11, 5), Body = "Shall we meet at noon?" });
            DataTable dtTasks = NewTable("Owner", "Subject", "Due Date");
            AddRow(dtTasks, "T1", false, new DemoItem { From = "ann", Subject = "Recover the NK2 contacts", Date = new DateTime(2026, 12, 1), Body = "Scan Outlook.NK2 and export a CSV." });
            AddRow(dtTasks, "T2", false, new DemoItem { From = "bob", Subject = "Write the WAB", Date = new DateTime(2026, 12, 3), Body = "Write the contacts to a .wab file." });

            MailsViewUserControl objMails = new MailsViewUserControl(dtMails);
            MainUserControl objMailsWidget = new MainUserControl(objMails) { Dock = DockStyle.Fill };
            // Each lambda captures its own widget, so a mail preview always lands in the left
            // widget and a task preview in the right one.
            objMails.eGetMailObject += o => objMailsWidget.PreviewItem(o);
            objMails.evt_RightClick += (o, r, c) => m_lblStatus.Text = "Right click on mail: " + Subject(o);
            objMails.eve_del_Export_From_Grid += (o, r, c) => m_lblStatus.Text = "Export Selected mail: " + Subject(o);
            TasksViewUserControl objTasks = new TasksViewUserControl(dtTasks);
            MainUserControl objTasksWidget = new MainUserControl(objTasks) { Dock = DockStyle.Fill };
            objTasks.eGetTaskObject += o => objTasksWidget.PreviewItem(o);
            objTasks.evt_RightClick += (o, r, c) => m_lblStatus.Text = "Right click on task: " + Subject(o);
            objTasks.eve_del_Export_From_Grid += (o, r, c) => m_lblStatus.Text = "Export Selected task: " + Subject(o);

            // The 540 is only a starting value; the pool thread resets it to half the split's
            // width after the form is shown.
            SplitContainer objSplit = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 540 };
            objSplit.Panel1.Controls.Add(objMailsWidget);
            objSplit.Panel2.Controls.Add(objTasksWidget);
            // The Fill control is added first because WinForms docks in reverse z-order. The
            // toolstrip and label, added after it, claim the top and bottom edges, and the split
            // takes what remains.
            Controls.Add(objSplit);
            Controls.Add(objToolStrip);
            Controls.Add(m_lblStatus);

            // the host hands the lists their rows from its scanning thread
            Shown += (s, e) => ThreadPool.QueueUserWorkItem(o =>
            {
                // This runs on a pool thread, so the splitter change goes through Invoke onto the
                // UI thread; a 1084-pixel-wide split gets 542.
                objSplit.Invoke((MethodInvoker)delegate { objSplit.SplitterDistance = objSplit.Width / 2; });
                objMails.UpdateCurrentFolderName("Inbox");
                objMails.AssignDataTable(dtMails);
                objTasks.UpdateCurrentFolderName("Tasks");
                objTasks.AssignDataTable(dtTasks);
            });
        }

        private static string Subject(object p_objItem)
        {
            DemoItem objItem = p_objItem as DemoItem;
            // A null or any non-DemoItem object gives "(none)".
            return objItem == null ? "(none)" : objItem.Subject;
        }

        /// <summary>
        /// The columns that the lists read: 0 "Select All" image, 9 "Tag", 11 "Mail Id", 12 "Deleted"; hidden ones marked
        /// </summary>
        internal static DataTable NewTable(string p_strWho, string p_strWhat, string p_strWhen)
        {
            // The table ends with 13 columns. Columns 1 to 3 take the caller's three names, 4 to 8
            // are the five hidden extras, and 10 is "Type". Columns without a given type hold
            // strings.
            DataTable dtTable = new DataTable();
            dtTable.Columns.Add("Select All", typeof(Bitmap));
            dtTable.Columns.Add(p_strWho);
            dtTable.Columns.Add(p_strWhat);
            dtTable.Columns.Add(p_strWhen);
            foreach (string strName in new[] { "Size", "Folder", "Importance", "Flag", "Categories" })
                dtTable.Columns.Add(strName).ExtendedProperties["Hidden"] = true;
            dtTable.Columns.Add("Tag", typeof(object)).ExtendedProperties["Hidden"] = true;
            dtTable.Columns.Add("Type").ExtendedProperties["Hidden"] = true;
            dtTable.Columns.Add("Mail Id").ExtendedProperties["Hidden"] = true;
            dtTable.Columns.Add("Deleted", typeof(bool)).ExtendedProperties["Hidden"] = true;
            return dtTable;
        }

        /// <summary>
        /// The host's own unchecked box, shown until a row is checked
        /// </summary>
        private static Bitmap Unchecked()
        {
            // A pen rectangle of width 13 covers 14 pixels, so drawing at 0,0,13,13 puts the
            // border on the bitmap's outermost pixels.
            Bitmap bmpBox = new Bitmap(14, 14);
            using (Graphics objGraphics = Graphics.FromImage(bmpBox))
            {
                objGraphics.Clear(Color.White);
                objGraphics.DrawRectangle(Pens.DimGray, 0, 0, 13, 13);
            }
            return bmpBox;
        }

        private static void AddRow(DataTable p_dtTable, string p_strId, bool p_blDeleted, DemoItem p_objItem)
        {
            // The values are positional against NewTable's 13 columns. The five nulls fill columns
            // 4 to 8, the item goes to Tag, "Mail" to Type, the id to Mail Id and the flag to
            // Deleted. Each row gets its own new bitmap, and the date text follows the current
            // culture's short format.
            p_dtTable.Rows.Add(Unchecked(), p_objItem.From, p_objItem.Subject, p_objItem.Date.ToShortDateString(),
                null, null, null, null, null, p_objItem, "Mail", p_strId, p_blDeleted);
        }
    }
}
