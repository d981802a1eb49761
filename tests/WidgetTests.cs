/*
 * Tests the mail and task list controls and the preview widget on a real, shown form. Each list is
 * placed in a MainUserControl and given its rows from a worker thread while this thread pumps
 * messages. It is then driven by simulated clicks and read back through its grid. Clicks go
 * through the protected OnMouseClick at coordinates worked out from fixed column and row sizes.
 * Check marks are read from the grid's cached source table by comparing each row's image with the
 * checked picture from the Resources folder. xUnit makes a new instance for each test and disposes
 * it afterwards, so each test has its own form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using GalneVan.Tools.SysButton;
using GalneVan.Tools.SysGridView2;
using GalneVan.Widgets.SysMessagingPreviewList;
using SysPreviewControls.UserControls.Journal;
using Xunit;

namespace Tests
{
    public class WidgetTests : IDisposable
    {
        private readonly Form m_objForm = new Form { Size = new Size(900, 700) };

        public void Dispose()
        {
            // Disposing the form also disposes the widgets added to it.
            m_objForm.Dispose();
        }

        private class Item
        {
            public string Subject { get; set; }
            public string Body { get; set; }

            /// <summary>
            /// Body is what the text preview is expected to show, and ToString returns it too.
            /// </summary>
            public override string ToString()
            {
                return Body;
            }
        }

        /// <summary>
        /// The columns that the lists read (0 "Select All", 9 "Tag", 11 "Mail Id", 12 "Deleted"), a row an item; item 1 is deleted
        /// </summary>
        private static DataTable Table(int p_intRows)
        {
            DataTable dtTable = new DataTable();
            dtTable.Columns.Add("Select All", typeof(Bitmap));
            for (int i = 1; i <= 8; i++)
                dtTable.Columns.Add("Column " + i).ExtendedProperties["Hidden"] = i > 2;
            foreach (string strName in new[] { "Tag", "Type", "Mail Id", "Deleted" })
                dtTable.Columns.Add(strName, strName == "Deleted" ? typeof(bool) : strName == "Tag" ? typeof(object) : typeof(string)).ExtendedProperties["Hidden"] = true;
            for (int i = 0; i < p_intRows; i++)
                dtTable.Rows.Add(new Bitmap(14, 14), "From " + i, "Subject " + i, null, null, null, null, null, null,
                    new Item { Subject = "Subject " + i, Body = "Body " + i }, "Mail", "id" + i, i == 1);
            return dtTable;
        }

        private MainUserControl Show(Control p_objList)
        {
            MainUserControl objWidget = new MainUserControl(p_objList) { Dock = DockStyle.Fill };
            m_objForm.Controls.Add(objWidget);
            m_objForm.Show();
            // Lets the form create its handles and lay out before a test reads or clicks its
            // controls.
            Application.DoEvents();
            return objWidget;
        }

        /// <summary>
        /// Runs a call on another thread, as the host hands the lists their rows, while this one pumps the messages
        /// </summary>
        private static void FromWorker(Action p_objAction)
        {
            Thread objThread = new Thread(() => p_objAction());
            objThread.Start();
            // A call the worker marshals to the UI thread runs only while this thread pumps
            // messages, so a plain Join could hang. The final DoEvents handles whatever the worker
            // queued just before it ended.
            while (objThread.IsAlive)
                Application.DoEvents();
            Application.DoEvents();
        }

        private static IEnumerable<Control> All(Control p_objParent)
        {
            // Yields each control and then all of its descendants, depth first.
            return p_objParent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static void Click(SysDataGridView2 p_objGrid, int p_intRow, int p_intVisibleColumn, MouseButtons p_objButton = MouseButtons.Left)
        {
            // The checkbox column is taken as 20 px wide and each other visible column as 100 px,
            // and x is the column's middle: column 0 gives 10, and column 2 gives 20 + 200 - 50 =
            // 170. y skips a 22 px header and lands mid-row, so row 1 gives 22 * 2 + 11 = 55.
            int x = p_intVisibleColumn == 0 ? 10 : 20 + 100 * p_intVisibleColumn - 50;
            // OnMouseClick is protected, so reflection calls it. This raises MouseClick with the
            // given button without any real input.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(p_objGrid, new object[] { new MouseEventArgs(p_objButton, 1, x, 22 * (p_intRow + 1) + 11, 0) });
        }

        private static byte[] Png(object p_objImage)
        {
            // Images compare by reference, so they are compared by their encoded bytes instead.
            return (byte[])new ImageConverter().ConvertTo(p_objImage, typeof(byte[]));
        }

        /// <summary>
        /// The checked picture is loaded from the Resources folder beside the assembly that holds
        /// MainUserControl.
        /// </summary>
        private static readonly byte[] m_objChecked = Png(Image.FromFile(Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(MainUserControl).Assembly.CodeBase).LocalPath), "Resources", "_checked.png")));

        private static bool[] Checks(SysDataGridView2 p_objGrid)
        {
            // Reads the check state from the grid's cached source table rather than its cells, one
            // entry per row in order.
            return p_objGrid.m_dtCacheSource.Rows.Cast<DataRow>().Select(r => Png(r["Select All"]).SequenceEqual(m_objChecked)).ToArray();
        }

        private SysDataGridView2 ShowMails(MailsViewUserControl p_objMails, DataTable p_dtRows)
        {
            MainUserControl objWidget = Show(p_objMails);
            // Wired before the rows arrive, so that a row click shows its item in the widget's
            // preview.
            p_objMails.eGetMailObject += o => objWidget.PreviewItem(o);
            FromWorker(() => p_objMails.AssignDataTable(p_dtRows));
            // The list is expected to hold exactly one grid.
            return All(p_objMails).OfType<SysDataGridView2>().Single();
        }

        [Fact]
        public void MailsListShowsRowsAndAClickPreviewsTheRowsItemInBothTabs()
        {
            DataTable dtRows = Table(3);
            MailsViewUserControl objMails = new MailsViewUserControl(dtRows);
            SysDataGridView2 objGrid = ShowMails(objMails, dtRows);
            objMails.UpdateCurrentFolderName("Inbox");

            Assert.Equal(3, objGrid.Rows.Count);
            Assert.Equal("Subject 2", objGrid.Rows[2].Cells[2].Value);
            // The check column's header text is empty, and the hidden columns are left out.
            Assert.Equal(new[] { "", "Column 1", "Column 2" }, objGrid.PrimaryGrid.Columns.Where(c => c.Visible).Select(c => c.HeaderText));
            Assert.Contains(All(objMails).OfType<Label>(), l => l.Text == "Inbox");
            // Clicks row 2, column 2. ShowMails forwards the raised item to PreviewItem, so the
            // text tab shows its Body and the property grid holds the same Item object.
            Click(objGrid, 2, 2);
            RichTextBox objText = All(m_objForm).OfType<RichTextBox>().Single();
            Assert.Equal("Body 2", objText.Text);
            Assert.True(objText.Visible);
            Assert.Same(dtRows.Rows[2]["Tag"], All(m_objForm).OfType<PropertyGrid>().Single().SelectedObject);
        }

        [Fact]
        public void MailsListTogglesARowsCheckAndTheHeaderBoxChecksAll()
        {
            DataTable dtRows = Table(3);
            MailsViewUserControl objMails = new MailsViewUserControl(dtRows);
            SysDataGridView2 objGrid = ShowMails(objMails, dtRows);

            // A click in a row's check column flips that row's check and the cell shows the
            // checked picture. A second click clears it.
            Click(objGrid, 1, 0);
            Assert.Equal(new[] { false, true, false }, Checks(objGrid));
            Assert.True(Png(objGrid.Rows[1].Cells[0].Value).SequenceEqual(m_objChecked));
            Click(objGrid, 1, 0);
            Assert.Equal(new[] { false, false, false }, Checks(objGrid));

            // The header's check box sets or clears every row at once.
            CheckBox objHeaderBox = All(objGrid).OfType<CheckBox>().Single();
            objHeaderBox.Checked = true;
            Assert.Equal(new[] { true, true, true }, Checks(objGrid));
            objHeaderBox.Checked = false;
            Assert.Equal(new[] { false, false, false }, Checks(objGrid));
        }

        [Fact]
        public void MailsListRaisesRightClickAndExportAndDrawsTheDeletedRowRed()
        {
            DataTable dtRows = Table(3);
            MailsViewUserControl objMails = new MailsViewUserControl(dtRows);
            SysDataGridView2 objGrid = ShowMails(objMails, dtRows);
            object objRightClicked = null, objExported = null;
            objMails.evt_RightClick += (o, r, c) => objRightClicked = o;
            objMails.eve_del_Export_From_Grid += (o, r, c) => objExported = o;
            // Row 1 is the deleted row, so all its cells are red, while other rows have no text
            // color.
            Assert.All(objGrid.Rows[1].Cells, c => Assert.Equal(Color.Red, c.CellStyles.Styles[0].TextColor));
            Assert.All(objGrid.Rows[2].Cells, c => Assert.True(c.CellStyles.Styles[0].TextColor.IsEmpty));

            // A right click on row 0 raises evt_RightClick with that row's Tag.
            Click(objGrid, 0, 1, MouseButtons.Right);
            Assert.Same(dtRows.Rows[0]["Tag"], objRightClicked);
            // Row 1 is checked, then the list's only button raises the export event with that
            // row's Tag.
            Click(objGrid, 1, 0);
            All(objMails).OfType<SysButton>().Single().PerformClick();
            Assert.Same(dtRows.Rows[1]["Tag"], objExported);
            // Checking and exporting leave the deleted row red and row 0 plain.
            Assert.All(objGrid.Rows[1].Cells, c => Assert.Equal(Color.Red, c.CellStyles.Styles[0].TextColor));
            Assert.All(objGrid.Rows[0].Cells, c => Assert.True(c.CellStyles.Styles[0].TextColor.IsEmpty));

            objMails.ClearMailsViewUserCtrl();
            Assert.Empty(objGrid.Rows);
            // Clearing empties both the grid and the DataTable the rows came from.
            Assert.Equal(0, dtRows.Rows.Count);
        }

        [Fact]
        public void TasksListShowsRowsRaisesTheClickedTaskAndTogglesItsCheck()
        {
            DataTable dtRows = Table(2);
            TasksViewUserControl objTasks = new TasksViewUserControl(dtRows);
            Show(objTasks);
            object objClicked = null, objRightClicked = null;
            objTasks.eGetTaskObject += o => objClicked = o;
            objTasks.evt_RightClick += (o, r, c) => objRightClicked = o;
            // The handlers are attached before the rows arrive from the worker.
            FromWorker(() => objTasks.AssignDataTable(dtRows));
            SysDataGridView2 objGrid = All(objTasks).OfType<SysDataGridView2>().Single();

            Assert.Equal(2, objGrid.Rows.Count);
            // A left click on a data column raises eGetTaskObject with that row's Tag.
            Click(objGrid, 1, 1);
            Assert.Same(dtRows.Rows[1]["Tag"], objClicked);
            // Column 0 toggles the check, as in the mail list.
            Click(objGrid, 0, 0);
            Assert.Equal(new[] { true, false }, Checks(objGrid));
            Click(objGrid, 0, 0);
            Assert.Equal(new[] { false, false }, Checks(objGrid));
            Click(objGrid, 0, 2, MouseButtons.Right);
            Assert.Same(dtRows.Rows[0]["Tag"], objRightClicked);

            objTasks.ClearTasksViewUserCtrl();
            Assert.Empty(objGrid.Rows);
        }

        [Fact]
        public void PreviewTabsShowTheItemAndHideForNothingToShow()
        {
            MainUserControl objWidget = Show(new Panel());
            RichTextBox objText = All(objWidget).OfType<RichTextBox>().Single();
            PropertyGrid objProperties = All(objWidget).OfType<PropertyGrid>().Single();
            Item objItem = new Item { Subject = "Hello", Body = "Line one\nLine two" };

            objWidget.PreviewItem(objItem);
            Assert.Equal("Line one\nLine two", objText.Text);
            Assert.True(objText.Visible);
            objWidget.PreviewItem(new Item { Body = @"{\rtf1\ansi Hello \b bold\b0  world}" });
            // An RTF body is shown as its plain text, and trailing white space is ignored.
            Assert.Equal("Hello bold world", objText.Text.TrimEnd());
            objWidget.PreviewItem(new Item { Body = "" });
            // An empty body hides the text box.
            Assert.False(objText.Visible);

            // With the second tab selected, the item goes to the property grid, and a null item
            // hides it.
            All(objWidget).OfType<TabControl>().Single().SelectedIndex = 1;
            objWidget.PreviewItem(objItem);
            Assert.True(objProperties.Visible);
            Assert.Same(objItem, objProperties.SelectedObject);
            objWidget.PreviewItem(null);
            Assert.False(objProperties.Visible);
        }

        [Fact]
        public void MailsTagHelpersSplitOnTheDelimiterAndDropExtraSpaces()
        {
            // Commas split the string, and the spaces after them are kept.
            Assert.Equal(new[] { "red", "  blue", "green" }, MailsViewUserControl.GetTagListFromString("red,  blue,green"));
            // When the upper-case delimiter word is present, the string is split on that word
            // instead, keeping the single spaces around it.
            Assert.Equal(new[] { "red ", " blue" }, MailsViewUserControl.GetTagListFromString("red PRINOVEXCOMMADELIMITER blue"));
            // Without any delimiter, the whole string is the one tag.
            Assert.Equal(new[] { "single" }, MailsViewUserControl.GetTagListFromString("single"));
            // Runs of spaces shrink to one, and null comes back as null.
            Assert.Equal("a b c", MailsViewUserControl.RemoveExtraSpacesFromString("a   b  c"));
            Assert.Null(MailsViewUserControl.RemoveExtraSpacesFromString(null));
        }

        [Fact]
        public void MySystemRendererDrawsNoBorderWhereTheSystemRendererDrawsOne()
        {
            // Draws only the strip's border onto a 200 by 25 bitmap that is first filled with
            // magenta.
            Func<ToolStripRenderer, Bitmap> Render = r =>
            {
                Bitmap bmpStrip = new Bitmap(200, 25);
                using (ToolStrip objStrip = new ToolStrip { Size = bmpStrip.Size })
                using (Graphics objGraphics = Graphics.FromImage(bmpStrip))
                {
                    objGraphics.Clear(Color.Magenta);
                    r.DrawToolStripBorder(new ToolStripRenderEventArgs(objGraphics, objStrip));
                }
                return bmpStrip;
            };
            // Counts pixels that are no longer magenta, walking index i as x = i % width and y = i
            // / width, so i = 205 is pixel (5, 1).
            Func<Bitmap, int> Painted = b => Enumerable.Range(0, b.Width * b.Height).Count(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb() != Color.Magenta.ToArgb());

            // The system renderer leaves some painted pixels and MySystemRenderer leaves none, so
            // MySystemRenderer draws no border.
            Assert.NotEqual(0, Painted(Render(new ToolStripSystemRenderer())));
            Assert.Equal(0, Painted(Render(new MySystemRenderer())));
        }
    }
}
