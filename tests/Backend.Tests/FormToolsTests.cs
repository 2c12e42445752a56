/*
 * Drives the FormTools window in process: Open shows it and pumps its messages, then each test
 * clicks menu items and toolbar buttons by control name and reads the rich text box the window
 * writes its output to. A click that opens a modal dialog does not return until that dialog
 * closes, so WhenModal is armed before the click, and its timer, ticking inside the dialog's own
 * loop, finds the dialog and acts on it. Tests whose dialog saves open a ScopeFile before the
 * window, while the cancel test compares the file's text before and after.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using SolteRex.Tools;
using SqlSyncUtility;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The window of SolteRex.Tools under Xvfb, with the scope.xml that ships beside it; each test
    /// puts that file back as it was.
    /// </summary>
    public class FormToolsTests
    {
        /// <summary>
        /// The search covers the whole control tree below parent; where no control has that name
        /// the [0] index throws IndexOutOfRangeException, and a control of another type throws
        /// InvalidCastException, so a renamed control fails the test here.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// This is the whole output so far, and each action appends to what earlier ones wrote, so
        /// the tests check it with Contains or count occurrences.
        /// </summary>
        static string Box(Form form)
        {
            return Find<RichTextBox>(form, "richTextBox1").Text;
        }

        /// <summary>
        /// menu is the key of a top-level item of menuStrip1 and item the key of an entry in its
        /// drop-down; PerformClick runs the Click handlers on this thread before it returns.
        /// </summary>
        static void Click(Form form, string menu, string item)
        {
            MenuStrip strip = Find<MenuStrip>(form, "menuStrip1");
            ((ToolStripMenuItem)strip.Items[menu]).DropDownItems[item].PerformClick();
        }

        static void ClickButton(Form form, string button)
        {
            Find<ToolStrip>(form, "synctoolbar").Items[button].PerformClick();
        }

        /// <summary>
        /// Hands the next modal dialog to act once it is open, from a timer of this thread's loop.
        /// </summary>
        static void WhenModal(Action<Form> act)
        {
            // A Windows Forms timer ticks through the message loop of the thread that created it,
            // and a modal dialog's loop keeps pumping those messages, so act runs while the click
            // that opened the dialog is still blocked.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Only a form shown with ShowDialog is Modal; the main window is shown
                    // modeless and never matches.
                    if (f.Modal && f.Visible)
                    {
                        // Disposing the timer before act stops further ticks, so act runs at most
                        // once even if it opens another dialog.
                        timer.Dispose();
                        act(f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        static FormTools Open()
        {
            FormTools form = new FormTools();
            form.Show();
            // DoEvents runs the messages queued by showing the window before any test reads or
            // clicks.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Window_ShowsTheVersionsAndLoadsTheScopes()
        {
            using (FormTools form = Open())
            {
                Assert.Contains("SolteRex.Tools, Version=", Box(form));
                Assert.Contains("SqlSyncUtility, Version=", Box(form));

                ClickButton(form, "buttonLoadConfig");
                // These counts come from the bundled scope.xml: one scope, Sales, with two tables
                // and one hidden field, which the HideColumn test raises to 2.
                Assert.Contains("Scope Count:1", Box(form));
                Assert.Contains("Scope:Sales", Box(form));
                Assert.Contains("Tables:2", Box(form));
                Assert.Contains("TableHide Fields:1", Box(form));
                Assert.Contains("Server:Data Source=127.0.0.1;Initial Catalog=SyncServer;", Box(form));
                Assert.Contains("LoadConfig Finish.", Box(form));
            }
        }

        [Fact]
        public void ServerInit_WithoutAServerTipsTheErrorAndTheWindowStaysUsable()
        {
            using (FormTools form = Open())
            {
                // Before any load, server init only prints a tip; after a load it fails because no
                // server answers, and the window must still take the next command.
                Click(form, "同步ToolStripMenuItem", "MenuItemSyncServerInit");
                Assert.Contains("No LoadConfig", Box(form));

                ClickButton(form, "buttonLoadConfig");
                ClickButton(form, "buttonServerInit");
                Assert.Contains("服务端 检查基础表 ScopeInfo 和 ScopeTableMap出错,程序终止", Box(form));

                Click(form, "同步ToolStripMenuItem", "MenuItemLoadConfig");
                // Splitting on the marker gives one piece more than it occurs: the button's load
                // plus this menu's load make 3 pieces, so Length - 1 is 2.
                Assert.Equal(2, Box(form).Split(new[] { "LoadConfig Finish." }, StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void ChangesApplied_CountsOnTheStatusStrip()
        {
            using (FormTools form = Open())
            {
                // m_controller is private, so it is read by reflection; calling
                // OnSyncChangesApplied twice checks that the window counts each event, with no
                // sync run.
                SyncController controller = (SyncController)typeof(FormTools)
                    .GetField("m_controller", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(form);
                controller.OnSyncChangesApplied(controller, null);
                controller.OnSyncChangesApplied(controller, null);
                Assert.Equal("Transaction Count:2", Find<StatusStrip>(form, "statusStrip1").Items["toolStripStatusLabel1"].Text);
            }
        }

        [Fact]
        public void About_ShowsTheNameAndVersions()
        {
            using (FormTools form = Open())
            {
                string shown = null;
                // Armed before the click, since the about box is modal: by the time Click returns,
                // the callback has filled shown and closed the box.
                WhenModal(about =>
                {
                    // Mono's message box form keeps its text in this field and draws it.
                    shown = about.Text + "\n" + about.GetType()
                        .GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .GetValue(about);
                    about.Close();
                });
                Click(form, "帮助ToolStripMenuItem", "MenuItemHelpAbout");
                // shown joins the caption and the message text with a newline, so this checks the
                // caption and the start of the message together.
                Assert.StartsWith("关于\nSolteRex.Tools", shown);
                Assert.Contains("SolteRex.Tools, Version=", shown);
                Assert.Contains("SqlSyncUtility, Version=", shown);
            }
        }

        [Fact]
        public void Config_OkSavesTheNewServerEncodedAndReloads()
        {
            // Usings dispose in reverse order, so the window is disposed before the ScopeFile.
            using (new ScopeFile(File.ReadAllText(ScopeFile.Path)))
            using (FormTools form = Open())
            {
                WhenModal(dialog =>
                {
                    foreach (DataGridViewRow row in Find<DataGridView>(dialog, "gridConfig").Rows)
                    {
                        // Only the ServerConnectionString row changes; the check first confirms
                        // that the grid holds the connection string loaded from the file.
                        if (row.Cells["Key"].Value.ToString() == "ServerConnectionString")
                        {
                            Assert.Contains("Initial Catalog=SyncServer", row.Cells["Value"].Value.ToString());
                            row.Cells["Value"].Value = ScopeFile.Absent;
                        }
                    }
                    // OK saves and then reloads, which is why the box shows the new server once
                    // the click returns; the saved file no longer holds the plain address and
                    // gains a ConnectionStringMode key.
                    Find<Button>(dialog, "buttonOK").PerformClick();
                });
                ClickButton(form, "buttonConfig");

                Assert.Contains("Server:Data Source=127.0.0.1,1;Initial Catalog=db;", Box(form));
                string saved = File.ReadAllText(ScopeFile.Path);
                Assert.DoesNotContain("127.0.0.1", saved);
                Assert.Contains("<Key>ConnectionStringMode</Key>", saved);
            }
        }

        [Fact]
        public void Config_CancelChangesNothing()
        {
            string before = File.ReadAllText(ScopeFile.Path);
            using (FormTools form = Open())
            {
                WhenModal(dialog =>
                {
                    // After this edit, Cancel must neither reload, so the box holds no LoadConfig
                    // text, nor write the file, which is compared once the window is disposed.
                    Find<DataGridView>(dialog, "gridConfig").Rows[0].Cells["Value"].Value = "ini";
                    Find<Button>(dialog, "buttonCancel").PerformClick();
                });
                Click(form, "帮助ToolStripMenuItem", "MenuItemConfig");
                Assert.DoesNotContain("LoadConfig", Box(form));
            }
            Assert.Equal(before, File.ReadAllText(ScopeFile.Path));
        }

        [Fact]
        public void HideColumn_OkSavesTheNewRowAndTheReloadCountsIt()
        {
            using (new ScopeFile(File.ReadAllText(ScopeFile.Path)))
            using (FormTools form = Open())
            {
                WhenModal(dialog =>
                {
                    // The grid is bound to this DataTable, so a row added to the table is what OK
                    // saves; the four values follow the table's column order.
                    DataTable hide = (DataTable)Find<DataGridView>(dialog, "gridHide").DataSource;
                    hide.Rows.Add("Sales", "Orders", "Amount", "0");
                    Find<Button>(dialog, "buttonOK").PerformClick();
                });
                Click(form, "帮助ToolStripMenuItem", "MenuItemTableHide");

                Assert.Contains("TableHide Fields:2", Box(form));
                Assert.Contains("已经更新数据表隐藏字段保护值", Box(form));
                Assert.Contains("<column_name>Amount</column_name>", File.ReadAllText(ScopeFile.Path));
            }
        }
    }
}
