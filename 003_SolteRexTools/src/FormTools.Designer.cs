namespace SolteRex.Tools
{
    partial class FormTools
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTools));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.同步ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemLoadConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSyncServerInit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSyncClientInit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSyncDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSyncUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemForce = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemSyncServerClear = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSyncClientClear = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemScopeModify = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.synctoolbar = new System.Windows.Forms.ToolStrip();
            this.buttonExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonLoadConfig = new System.Windows.Forms.ToolStripButton();
            this.buttonServerInit = new System.Windows.Forms.ToolStripButton();
            this.buttonClientInit = new System.Windows.Forms.ToolStripButton();
            this.buttonDownload = new System.Windows.Forms.ToolStripButton();
            this.buttonUpload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonServerClear = new System.Windows.Forms.ToolStripButton();
            this.buttonClientClear = new System.Windows.Forms.ToolStripButton();
            this.buttonScopeModify = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonConfig = new System.Windows.Forms.ToolStripButton();
            this.buttonAbout = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.MenuItemTableHide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1.SuspendLayout();
            this.synctoolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.同步ToolStripMenuItem,
            this.帮助ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(824, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFileExit});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.文件ToolStripMenuItem.Text = "文件";
            // 
            // MenuItemFileExit
            // 
            this.MenuItemFileExit.Name = "MenuItemFileExit";
            this.MenuItemFileExit.Size = new System.Drawing.Size(100, 22);
            this.MenuItemFileExit.Text = "退出";
            this.MenuItemFileExit.Click += new System.EventHandler(this.MenuItemFileExit_Click);
            // 
            // 同步ToolStripMenuItem
            // 
            this.同步ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemLoadConfig,
            this.MenuItemSyncServerInit,
            this.MenuItemSyncClientInit,
            this.MenuItemSyncDownload,
            this.MenuItemSyncUpload,
            this.toolStripMenuItem1,
            this.MenuItemForce,
            this.toolStripMenuItem2,
            this.MenuItemSyncServerClear,
            this.MenuItemSyncClientClear,
            this.MenuItemScopeModify});
            this.同步ToolStripMenuItem.Name = "同步ToolStripMenuItem";
            this.同步ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.同步ToolStripMenuItem.Text = "同步";
            // 
            // MenuItemLoadConfig
            // 
            this.MenuItemLoadConfig.Name = "MenuItemLoadConfig";
            this.MenuItemLoadConfig.Size = new System.Drawing.Size(171, 22);
            this.MenuItemLoadConfig.Text = "1 装载配置参数";
            this.MenuItemLoadConfig.Click += new System.EventHandler(this.MenuItemLoadConfig_Click);
            // 
            // MenuItemSyncServerInit
            // 
            this.MenuItemSyncServerInit.Name = "MenuItemSyncServerInit";
            this.MenuItemSyncServerInit.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncServerInit.Text = "2 服务端初始化";
            this.MenuItemSyncServerInit.Click += new System.EventHandler(this.MenuItemSyncServerInit_Click);
            // 
            // MenuItemSyncClientInit
            // 
            this.MenuItemSyncClientInit.Name = "MenuItemSyncClientInit";
            this.MenuItemSyncClientInit.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncClientInit.Text = "3 客户端初始化";
            this.MenuItemSyncClientInit.Click += new System.EventHandler(this.MenuItemSyncClientInit_Click);
            // 
            // MenuItemSyncDownload
            // 
            this.MenuItemSyncDownload.Name = "MenuItemSyncDownload";
            this.MenuItemSyncDownload.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncDownload.Text = "4 下载服务器变更";
            this.MenuItemSyncDownload.Click += new System.EventHandler(this.MenuItemSyncDownload_Click);
            // 
            // MenuItemSyncUpload
            // 
            this.MenuItemSyncUpload.Name = "MenuItemSyncUpload";
            this.MenuItemSyncUpload.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncUpload.Text = "5 上传客户端变更";
            this.MenuItemSyncUpload.Visible = false;
            this.MenuItemSyncUpload.Click += new System.EventHandler(this.MenuItemSyncUpload_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(168, 6);
            this.toolStripMenuItem1.Visible = false;
            // 
            // MenuItemForce
            // 
            this.MenuItemForce.Name = "MenuItemForce";
            this.MenuItemForce.Size = new System.Drawing.Size(171, 22);
            this.MenuItemForce.Text = "强制下载";
            this.MenuItemForce.Visible = false;
            this.MenuItemForce.Click += new System.EventHandler(this.MenuItemForce_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(168, 6);
            // 
            // MenuItemSyncServerClear
            // 
            this.MenuItemSyncServerClear.Name = "MenuItemSyncServerClear";
            this.MenuItemSyncServerClear.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncServerClear.Text = "清除服务端";
            this.MenuItemSyncServerClear.Click += new System.EventHandler(this.MenuItemSyncServerClear_Click);
            // 
            // MenuItemSyncClientClear
            // 
            this.MenuItemSyncClientClear.Name = "MenuItemSyncClientClear";
            this.MenuItemSyncClientClear.Size = new System.Drawing.Size(171, 22);
            this.MenuItemSyncClientClear.Text = "清除客户端";
            this.MenuItemSyncClientClear.Click += new System.EventHandler(this.MenuItemSyncClientClear_Click);
            // 
            // MenuItemScopeModify
            // 
            this.MenuItemScopeModify.Name = "MenuItemScopeModify";
            this.MenuItemScopeModify.Size = new System.Drawing.Size(171, 22);
            this.MenuItemScopeModify.Text = "同步域表映射";
            this.MenuItemScopeModify.Visible = false;
            this.MenuItemScopeModify.Click += new System.EventHandler(this.MenuItemScopeModify_Click);
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemConfig,
            this.MenuItemTableHide,
            this.toolStripMenuItem3,
            this.MenuItemHelpAbout});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.帮助ToolStripMenuItem.Text = "帮助";
            // 
            // MenuItemConfig
            // 
            this.MenuItemConfig.Name = "MenuItemConfig";
            this.MenuItemConfig.Size = new System.Drawing.Size(152, 22);
            this.MenuItemConfig.Text = "参数配置";
            this.MenuItemConfig.Click += new System.EventHandler(this.MenuItemConfig_Click);
            // 
            // MenuItemHelpAbout
            // 
            this.MenuItemHelpAbout.Name = "MenuItemHelpAbout";
            this.MenuItemHelpAbout.Size = new System.Drawing.Size(152, 22);
            this.MenuItemHelpAbout.Text = "关于";
            this.MenuItemHelpAbout.Click += new System.EventHandler(this.MenuItemHelpAbout_Click);
            // 
            // synctoolbar
            // 
            this.synctoolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonExit,
            this.toolStripSeparator1,
            this.buttonLoadConfig,
            this.buttonServerInit,
            this.buttonClientInit,
            this.buttonDownload,
            this.buttonUpload,
            this.toolStripSeparator2,
            this.buttonServerClear,
            this.buttonClientClear,
            this.buttonScopeModify,
            this.toolStripSeparator3,
            this.buttonConfig,
            this.buttonAbout});
            this.synctoolbar.Location = new System.Drawing.Point(0, 25);
            this.synctoolbar.Name = "synctoolbar";
            this.synctoolbar.Size = new System.Drawing.Size(824, 25);
            this.synctoolbar.TabIndex = 1;
            this.synctoolbar.Text = "toolStrip1";
            // 
            // buttonExit
            // 
            this.buttonExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonExit.Image = ((System.Drawing.Image)(resources.GetObject("buttonExit.Image")));
            this.buttonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(32, 22);
            this.buttonExit.Text = "Exit";
            this.buttonExit.ToolTipText = "退出";
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonLoadConfig
            // 
            this.buttonLoadConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonLoadConfig.Image = ((System.Drawing.Image)(resources.GetObject("buttonLoadConfig.Image")));
            this.buttonLoadConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonLoadConfig.Name = "buttonLoadConfig";
            this.buttonLoadConfig.Size = new System.Drawing.Size(83, 22);
            this.buttonLoadConfig.Text = "Load Config";
            this.buttonLoadConfig.ToolTipText = "装载配置参数";
            this.buttonLoadConfig.Click += new System.EventHandler(this.buttonLoadConfig_Click);
            // 
            // buttonServerInit
            // 
            this.buttonServerInit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonServerInit.Image = ((System.Drawing.Image)(resources.GetObject("buttonServerInit.Image")));
            this.buttonServerInit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonServerInit.Name = "buttonServerInit";
            this.buttonServerInit.Size = new System.Drawing.Size(67, 22);
            this.buttonServerInit.Text = "ServerInit";
            this.buttonServerInit.ToolTipText = "服务端初始化";
            this.buttonServerInit.Click += new System.EventHandler(this.buttonServerInit_Click);
            // 
            // buttonClientInit
            // 
            this.buttonClientInit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonClientInit.Image = ((System.Drawing.Image)(resources.GetObject("buttonClientInit.Image")));
            this.buttonClientInit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClientInit.Name = "buttonClientInit";
            this.buttonClientInit.Size = new System.Drawing.Size(62, 22);
            this.buttonClientInit.Text = "ClientInit";
            this.buttonClientInit.ToolTipText = "客户端初始化";
            this.buttonClientInit.Click += new System.EventHandler(this.buttonClientInit_Click);
            // 
            // buttonDownload
            // 
            this.buttonDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonDownload.Image = ((System.Drawing.Image)(resources.GetObject("buttonDownload.Image")));
            this.buttonDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(71, 22);
            this.buttonDownload.Text = "Download";
            this.buttonDownload.ToolTipText = "下载服务端变更";
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonUpload.Image = ((System.Drawing.Image)(resources.GetObject("buttonUpload.Image")));
            this.buttonUpload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(55, 22);
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.ToolTipText = "上传客户端变更";
            this.buttonUpload.Visible = false;
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator2.Visible = false;
            // 
            // buttonServerClear
            // 
            this.buttonServerClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonServerClear.Image = ((System.Drawing.Image)(resources.GetObject("buttonServerClear.Image")));
            this.buttonServerClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonServerClear.Name = "buttonServerClear";
            this.buttonServerClear.Size = new System.Drawing.Size(79, 22);
            this.buttonServerClear.Text = "ServerClear";
            this.buttonServerClear.ToolTipText = "服务端清除";
            this.buttonServerClear.Visible = false;
            this.buttonServerClear.Click += new System.EventHandler(this.buttonServerClear_Click);
            // 
            // buttonClientClear
            // 
            this.buttonClientClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonClientClear.Image = ((System.Drawing.Image)(resources.GetObject("buttonClientClear.Image")));
            this.buttonClientClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClientClear.Name = "buttonClientClear";
            this.buttonClientClear.Size = new System.Drawing.Size(74, 22);
            this.buttonClientClear.Text = "ClientClear";
            this.buttonClientClear.ToolTipText = "客户端清除";
            this.buttonClientClear.Visible = false;
            this.buttonClientClear.Click += new System.EventHandler(this.buttonClientClear_Click);
            // 
            // buttonScopeModify
            // 
            this.buttonScopeModify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonScopeModify.Image = ((System.Drawing.Image)(resources.GetObject("buttonScopeModify.Image")));
            this.buttonScopeModify.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonScopeModify.Name = "buttonScopeModify";
            this.buttonScopeModify.Size = new System.Drawing.Size(89, 22);
            this.buttonScopeModify.Text = "ScopeModify";
            this.buttonScopeModify.ToolTipText = "同步域表映射";
            this.buttonScopeModify.Visible = false;
            this.buttonScopeModify.Click += new System.EventHandler(this.buttonScopeModify_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonConfig
            // 
            this.buttonConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonConfig.Image = ((System.Drawing.Image)(resources.GetObject("buttonConfig.Image")));
            this.buttonConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new System.Drawing.Size(50, 22);
            this.buttonConfig.Text = "Config";
            this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
            // 
            // buttonAbout
            // 
            this.buttonAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonAbout.Image = ((System.Drawing.Image)(resources.GetObject("buttonAbout.Image")));
            this.buttonAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(47, 22);
            this.buttonAbout.Text = "About";
            this.buttonAbout.ToolTipText = "关于 SolteRex.Tools";
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 302);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(824, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 50);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(824, 252);
            this.richTextBox1.TabIndex = 3;
            this.richTextBox1.Text = "";
            // 
            // MenuItemTableHide
            // 
            this.MenuItemTableHide.Name = "MenuItemTableHide";
            this.MenuItemTableHide.Size = new System.Drawing.Size(152, 22);
            this.MenuItemTableHide.Text = "隐藏字段配置";
            this.MenuItemTableHide.Click += new System.EventHandler(this.MenuItemTableHide_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(149, 6);
            // 
            // FormTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(824, 324);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.synctoolbar);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormTools";
            this.Text = "SolteRex.Tools";
            this.Load += new System.EventHandler(this.FormTools_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.synctoolbar.ResumeLayout(false);
            this.synctoolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem 同步ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncServerInit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncClientInit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncDownload;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncUpload;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncServerClear;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSyncClientClear;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem MenuItemScopeModify;
        private System.Windows.Forms.ToolStrip synctoolbar;
        private System.Windows.Forms.ToolStripButton buttonExit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonServerInit;
        private System.Windows.Forms.ToolStripButton buttonClientInit;
        private System.Windows.Forms.ToolStripButton buttonDownload;
        private System.Windows.Forms.ToolStripButton buttonUpload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton buttonServerClear;
        private System.Windows.Forms.ToolStripButton buttonClientClear;
        private System.Windows.Forms.ToolStripButton buttonScopeModify;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton buttonAbout;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemLoadConfig;
        private System.Windows.Forms.ToolStripButton buttonLoadConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemForce;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItemConfig;
        private System.Windows.Forms.ToolStripButton buttonConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemTableHide;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    }
}
