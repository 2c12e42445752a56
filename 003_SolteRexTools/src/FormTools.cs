/*
 * Each menu item and its matching toolbar button call the same private action, and each action
 * hands the work to one shared SyncController, so the two stay in step. When the form loads, it
 * subscribes to the controller's SyncTips event and writes each tip to the rich text box. It also
 * writes the assembly and controller version lines to both the box and the log helper. Download
 * and upload reset the transaction counter before calling the controller. The settings and
 * hidden-column dialogs reload the configuration only when they close with OK, so the controller
 * works from the saved values.
 */
using System;
using System.Windows.Forms;
using SqlSyncUtility;

namespace SolteRex.Tools
{
    public partial class FormTools : Form
    {
        /// <summary>
        /// A single controller serves the whole form, so loaded configuration and the Loaded flag
        /// carry over between actions until LoadConfig runs again.
        /// </summary>
        SyncController m_controller = new SyncController();
        /// <summary>
        /// Counts applied transactions for the status strip. SyncDownload and SyncUpload reset it
        /// to zero, and OnSyncChangesAppliedEvent increments it.
        /// </summary>
        int nCount = 0;
        public FormTools()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 文件 - 退出
        /// </summary>
        private void MenuItemFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// ToolBar 退出
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 服务端初始化 菜单
        /// </summary>
        private void MenuItemSyncServerInit_Click(object sender, EventArgs e)
        {
            ServerInit();
        }
        /// <summary>
        /// 服务端初始化
        /// </summary>
        private void buttonServerInit_Click(object sender, EventArgs e)
        {
            ServerInit();
        }
        /// <summary>
        /// 客户端初始化 菜单
        /// </summary>
        private void MenuItemSyncClientInit_Click(object sender, EventArgs e)
        {
            ClientInit();
        }
        /// <summary>
        /// 客户端初始化
        /// </summary>
        private void buttonClientInit_Click(object sender, EventArgs e)
        {
            ClientInit();
        }
        /// <summary>
        /// 装载配置参数
        /// </summary>
        private void MenuItemLoadConfig_Click(object sender, EventArgs e)
        {
            LoadConfig();
        }
        /// <summary>
        /// 装载配置参数
        /// </summary>
        private void buttonLoadConfig_Click(object sender, EventArgs e)
        {
            LoadConfig();
        }
        /// <summary>
        /// 下载服务器变更 菜单
        /// </summary>
        private void MenuItemSyncDownload_Click(object sender, EventArgs e)
        {
            SyncDownload();
        }
        /// <summary>
        /// 下载服务器变更
        /// </summary>
        private void buttonDownload_Click(object sender, EventArgs e)
        {
            SyncDownload();
        }
        /// <summary>
        /// 上传客户端变更 菜单
        /// </summary>
        private void MenuItemSyncUpload_Click(object sender, EventArgs e)
        {
            SyncUpload();
        }
        /// <summary>
        /// 上传客户端变更
        /// </summary>
        private void buttonUpload_Click(object sender, EventArgs e)
        {
            SyncUpload();
        }
        /// <summary>
        /// 清除服务端 菜单
        /// </summary>
        private void MenuItemSyncServerClear_Click(object sender, EventArgs e)
        {
            ServerClear();
        }
        /// <summary>
        /// 清除服务端
        /// </summary>
        private void buttonServerClear_Click(object sender, EventArgs e)
        {
            ServerClear();
        }
        /// <summary>
        /// 清除客户端 菜单
        /// </summary>
        private void MenuItemSyncClientClear_Click(object sender, EventArgs e)
        {
            ClientClear();
        }
        /// <summary>
        /// 清除客户端
        /// </summary>
        private void buttonClientClear_Click(object sender, EventArgs e)
        {
            ClientClear();
        }
        /// <summary>
        /// 同步域表映射 菜单
        /// </summary>
        private void MenuItemScopeModify_Click(object sender, EventArgs e)
        {
            ScopeModify();
        }
        /// <summary>
        /// 同步域表映射
        /// </summary>
        private void buttonScopeModify_Click(object sender, EventArgs e)
        {
            ScopeModify();
        }
        /// <summary>
        /// 关于 菜单
        /// </summary>
        private void MenuItemHelpAbout_Click(object sender, EventArgs e)
        {
            About();
        }
        /// <summary>
        /// 关于
        /// </summary>
        private void buttonAbout_Click(object sender, EventArgs e)
        {
            About();
        }
        /// <summary>
        /// 装载配置参数
        /// </summary>
        private void LoadConfig()
        {
            m_controller.LoadConfig();
        }
        /// <summary>
        /// 服务端初始化
        /// </summary>
        private void ServerInit()
        {
            m_controller.ServerInit();
        }
        /// <summary>
        /// 客户端初始化
        /// </summary>
        private void ClientInit()
        {
            m_controller.ClientInit();
        }
        /// <summary>
        /// 下载服务端变更
        /// </summary>
        private void SyncDownload()
        {
            // The count is reset before the controller starts, so each run numbers its
            // transactions from 1. After two applied changes the status strip reads "Transaction
            // Count:2".
            nCount = 0;
            m_controller.SyncDownload();
        }
        /// <summary>
        /// 上传客户端变更
        /// </summary>
        private void SyncUpload()
        {
            nCount = 0;
            m_controller.SyncUpload();
        }
        /// <summary>
        /// 清除服务端
        /// </summary>
        private void ServerClear()
        {
            m_controller.ServerClear();
        }
        /// <summary>
        /// 清除客户端
        /// </summary>
        private void ClientClear()
        {
            m_controller.ClientClear();
        }
        /// <summary>
        /// 同步域表映射
        /// </summary>
        private void ScopeModify()
        {
        }
        /// <summary>
        /// 关于
        /// </summary>
        private void About()
        {
            MessageBox.Show(this, "SolteRex.Tools\r\n\r\n" + System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString()
                + "\r\n" + m_controller.GetVersion(), "关于");
        }

        /// <summary>
        /// The tips and changes-applied handlers are subscribed before anything else, so messages the
        /// controller raises during later actions reach the log box and the status strip. The two
        /// version lines are then written to both the box and the log file.
        /// </summary>
        private void FormTools_Load(object sender, EventArgs e)
        {
            m_controller.SyncTips += new SyncTipsEventHandler(OnSyncTipsEvent);
            m_controller.SyncChangesApplied += new SyncChangesAppliedEventHandler(OnSyncChangesAppliedEvent);
            // GetName().ToString() returns the full display name, including the version, culture
            // and public key token, not just the simple name.
            string strVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString();
            TipsLine(strVer);
            MyHelper.LogHelper.Log(strVer);
            strVer = m_controller.GetVersion();
            TipsLine(strVer);
            MyHelper.LogHelper.Log(strVer);
        }

        /// <summary>
        /// A null argument still writes a fixed line to the box, so an event that carries no
        /// message does not pass unnoticed.
        /// </summary>
        private void OnSyncTipsEvent(Object sender, SyncTipsEventArgs e)
        {
            if (e != null)
                TipsLine(e.Message);
            else
                TipsLine("OnSyncTipsEvent SyncTipsEventArgs is Null");
        }

        /// <summary>
        /// The counter is raised before the text is built, so the first call shows 1. Refresh
        /// repaints the status strip at once instead of waiting for the next paint cycle.
        /// </summary>
        private void OnSyncChangesAppliedEvent(Object sender, SyncTipsEventArgs e)
        {
            nCount++;
            toolStripStatusLabel1.Text = "Transaction Count:" + nCount.ToString();
            statusStrip1.Refresh();
            MyHelper.LogHelper.Log("ChangesApplied:" + nCount.ToString());
        }

        /// <summary>
        /// Tips appends text with no line break, so several calls build up a single line. TipsLine
        /// is the variant that ends the line.
        /// </summary>
        public void Tips(string strTips)
        {
            richTextBox1.AppendText(strTips);
        }
        public void TipsLine(string strTips)
        {
            Tips(strTips);
            // The break is written as "\r\n" to match the tab-indented second line of the
            // hidden-column message.
            richTextBox1.AppendText("\r\n");
        }

        private void MenuItemForce_Click(object sender, EventArgs e)
        {
            ForceDownload();
        }
        /// <summary>
        /// 强制下载
        /// </summary>
        private void ForceDownload()
        {
            // The operator is told to load the configuration first, and nothing else runs while
            // the controller reports Loaded as false.
            if (m_controller.Loaded == false)
            {
                TipsLine("请先装载配置参数！");
                return;
            }
        }

        private void MenuItemConfig_Click(object sender, EventArgs e)
        {
            Config();
        }

        /// <summary>
        /// The dialog is modal. The configuration is reloaded only on OK, so a cancelled edit
        /// leaves the controller with its current settings.
        /// </summary>
        private void Config()
        {
            using (FormConfig form = new FormConfig())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    LoadConfig();
                }
            }
        }

        private void buttonConfig_Click(object sender, EventArgs e)
        {
            Config();
        }

        private void MenuItemTableHide_Click(object sender, EventArgs e)
        {
            // This dialog is shown with the main form as its owner, which keeps it above the main
            // window.
            using (FormHideColumn form = new FormHideColumn())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // After a reload, the message tells the operator that new hidden-column protection
                    // values take effect only after both server and client are cleared and then
                    // initialized again.
                    LoadConfig();
                    TipsLine("已经更新数据表隐藏字段保护值，如果已经进行初始化，\r\n\t请在服务端和客户端都进行清除后，再分别重新初始化，以便使字段隐藏生效！");
                }
            }
        }
    }
}
