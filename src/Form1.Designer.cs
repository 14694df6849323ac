namespace ExportLog
{
    partial class Form1
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.systemMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paramSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpCollectLog = new System.Windows.Forms.TabPage();
            this.pnlCollectLogBottom = new System.Windows.Forms.Panel();
            this.rtbLogDetails = new System.Windows.Forms.RichTextBox();
            this.pnlProgressStatus = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.pnlCollectLogTop = new System.Windows.Forms.Panel();
            this.btnCheckAlarmMap = new System.Windows.Forms.Button();
            this.btnCollectPcInfo = new System.Windows.Forms.Button();
            this.lblOperationHint = new System.Windows.Forms.Label();
            this.lblCollectLogTitle = new System.Windows.Forms.Label();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnCompressLogs = new System.Windows.Forms.Button();
            this.tpResourceMonitor = new System.Windows.Forms.TabPage();
            this.lblChartUpdate = new System.Windows.Forms.Label();
            this.lblSystemUsedMemoryPercent = new System.Windows.Forms.Label();
            this.lblSystemLatestValues = new System.Windows.Forms.Label();
            this.lblLatestValues = new System.Windows.Forms.Label();
            this.lblBCWPFCPU = new System.Windows.Forms.Label();
            this.lblBCWPFMemory = new System.Windows.Forms.Label();
            this.lblBCWPFManaged = new System.Windows.Forms.Label();
            this.lblBCWPFHandles = new System.Windows.Forms.Label();
            this.lblBCWPFThreads = new System.Windows.Forms.Label();
            this.lblSystemCPU = new System.Windows.Forms.Label();
            this.lblSystemAvailableMemory = new System.Windows.Forms.Label();
            this.lblDiskIO = new System.Windows.Forms.Label();
            this.btnExportResourceToCsv = new System.Windows.Forms.Button();
            this.scpSystem = new ScottPlot.FormsPlot();
            this.scpBCWPF = new ScottPlot.FormsPlot();
            this.lblChartUpdateStatus = new System.Windows.Forms.Label();
            this.chkEnableChartUpdate = new System.Windows.Forms.CheckBox();
            this.lblInteractionHelp = new System.Windows.Forms.Label();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tpCollectLog.SuspendLayout();
            this.pnlCollectLogBottom.SuspendLayout();
            this.pnlProgressStatus.SuspendLayout();
            this.pnlCollectLogTop.SuspendLayout();
            this.tpResourceMonitor.SuspendLayout();
            this.notifyIconMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            this.mainMenu.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.mainMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.systemMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(1147, 36);
            this.mainMenu.TabIndex = 6;
            this.mainMenu.Text = "主選單";
            // 
            // systemMenuItem
            // 
            this.systemMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.paramSettingsMenuItem});
            this.systemMenuItem.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9F);
            this.systemMenuItem.Name = "systemMenuItem";
            this.systemMenuItem.Size = new System.Drawing.Size(62, 32);
            this.systemMenuItem.Text = "系統";
            // 
            // paramSettingsMenuItem
            // 
            this.paramSettingsMenuItem.Name = "paramSettingsMenuItem";
            this.paramSettingsMenuItem.Size = new System.Drawing.Size(182, 34);
            this.paramSettingsMenuItem.Text = "參數設定";
            this.paramSettingsMenuItem.Click += new System.EventHandler(this.paramSettingsMenuItem_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpCollectLog);
            this.tabMain.Controls.Add(this.tpResourceMonitor);
            this.tabMain.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.tabMain.Location = new System.Drawing.Point(14, 38);
            this.tabMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1121, 815);
            this.tabMain.TabIndex = 8;
            // 
            // tpCollectLog
            // 
            this.tpCollectLog.Controls.Add(this.pnlCollectLogBottom);
            this.tpCollectLog.Controls.Add(this.pnlProgressStatus);
            this.tpCollectLog.Controls.Add(this.pnlCollectLogTop);
            this.tpCollectLog.Location = new System.Drawing.Point(4, 28);
            this.tpCollectLog.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tpCollectLog.Name = "tpCollectLog";
            this.tpCollectLog.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tpCollectLog.Size = new System.Drawing.Size(1113, 783);
            this.tpCollectLog.TabIndex = 0;
            this.tpCollectLog.Text = "診斷資料匯出";
            this.tpCollectLog.UseVisualStyleBackColor = true;
            // 
            // pnlCollectLogBottom
            // 
            this.pnlCollectLogBottom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlCollectLogBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCollectLogBottom.Controls.Add(this.rtbLogDetails);
            this.pnlCollectLogBottom.Location = new System.Drawing.Point(20, 412);
            this.pnlCollectLogBottom.Name = "pnlCollectLogBottom";
            this.pnlCollectLogBottom.Size = new System.Drawing.Size(1073, 351);
            this.pnlCollectLogBottom.TabIndex = 9;
            // 
            // rtbLogDetails
            // 
            this.rtbLogDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.rtbLogDetails.BackColor = System.Drawing.Color.WhiteSmoke;
            this.rtbLogDetails.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbLogDetails.Location = new System.Drawing.Point(10, 10);
            this.rtbLogDetails.Name = "rtbLogDetails";
            this.rtbLogDetails.ReadOnly = true;
            this.rtbLogDetails.Size = new System.Drawing.Size(1051, 336);
            this.rtbLogDetails.TabIndex = 0;
            this.rtbLogDetails.Text = "準備開始記錄操作日誌...\n";
            // 
            // pnlProgressStatus
            // 
            this.pnlProgressStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProgressStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlProgressStatus.Controls.Add(this.lblStatus);
            this.pnlProgressStatus.Controls.Add(this.progressBar1);
            this.pnlProgressStatus.Location = new System.Drawing.Point(20, 338);
            this.pnlProgressStatus.Name = "pnlProgressStatus";
            this.pnlProgressStatus.Size = new System.Drawing.Size(1073, 68);
            this.pnlProgressStatus.TabIndex = 8;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(10, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(76, 23);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "待命中...";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(13, 35);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(1048, 23);
            this.progressBar1.TabIndex = 5;
            // 
            // pnlCollectLogTop
            // 
            this.pnlCollectLogTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCollectLogTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCollectLogTop.Controls.Add(this.btnCheckAlarmMap);
            this.pnlCollectLogTop.Controls.Add(this.btnCollectPcInfo);
            this.pnlCollectLogTop.Controls.Add(this.lblOperationHint);
            this.pnlCollectLogTop.Controls.Add(this.lblCollectLogTitle);
            this.pnlCollectLogTop.Controls.Add(this.btnTest);
            this.pnlCollectLogTop.Controls.Add(this.btnCompressLogs);
            this.pnlCollectLogTop.Location = new System.Drawing.Point(20, 20);
            this.pnlCollectLogTop.Name = "pnlCollectLogTop";
            this.pnlCollectLogTop.Size = new System.Drawing.Size(1073, 312);
            this.pnlCollectLogTop.TabIndex = 7;
            // 
            // btnCheckAlarmMap
            // 
            this.btnCheckAlarmMap.Location = new System.Drawing.Point(25, 142);
            this.btnCheckAlarmMap.Name = "btnCheckAlarmMap";
            this.btnCheckAlarmMap.Size = new System.Drawing.Size(245, 48);
            this.btnCheckAlarmMap.TabIndex = 4;
            this.btnCheckAlarmMap.Text = "3. 檢查ALARMMAP";
            this.btnCheckAlarmMap.Click += new System.EventHandler(this.btnCheckAlarmMap_Click);
            // 
            // btnCollectPcInfo
            // 
            this.btnCollectPcInfo.Location = new System.Drawing.Point(25, 79);
            this.btnCollectPcInfo.Name = "btnCollectPcInfo";
            this.btnCollectPcInfo.Size = new System.Drawing.Size(245, 48);
            this.btnCollectPcInfo.TabIndex = 3;
            this.btnCollectPcInfo.Text = "2. 收集電腦系統資訊";
            this.btnCollectPcInfo.Click += new System.EventHandler(this.btnCollectPcInfo_Click);
            // 
            // lblOperationHint
            // 
            this.lblOperationHint.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOperationHint.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblOperationHint.Location = new System.Drawing.Point(385, 50);
            this.lblOperationHint.Name = "lblOperationHint";
            this.lblOperationHint.Size = new System.Drawing.Size(663, 182);
            this.lblOperationHint.TabIndex = 7;
            this.lblOperationHint.Text = resources.GetString("lblOperationHint.Text");
            // 
            // lblCollectLogTitle
            // 
            this.lblCollectLogTitle.AutoSize = true;
            this.lblCollectLogTitle.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCollectLogTitle.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblCollectLogTitle.Location = new System.Drawing.Point(384, 15);
            this.lblCollectLogTitle.Name = "lblCollectLogTitle";
            this.lblCollectLogTitle.Size = new System.Drawing.Size(181, 30);
            this.lblCollectLogTitle.TabIndex = 6;
            this.lblCollectLogTitle.Text = "系統診斷工具集";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(55, 211);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(165, 33);
            this.btnTest.TabIndex = 9;
            this.btnTest.Text = "Test";
            this.btnTest.Visible = false;
            // 
            // btnCompressLogs
            // 
            this.btnCompressLogs.BackColor = System.Drawing.Color.PaleTurquoise;
            this.btnCompressLogs.Location = new System.Drawing.Point(25, 15);
            this.btnCompressLogs.Name = "btnCompressLogs";
            this.btnCompressLogs.Size = new System.Drawing.Size(245, 48);
            this.btnCompressLogs.TabIndex = 0;
            this.btnCompressLogs.Text = "1. 收集診斷資料";
            this.btnCompressLogs.UseVisualStyleBackColor = false;
            this.btnCompressLogs.Click += new System.EventHandler(this.btnCompressLogs_Click);
            // 
            // tpResourceMonitor
            // 
            this.tpResourceMonitor.Controls.Add(this.lblChartUpdate);
            this.tpResourceMonitor.Controls.Add(this.lblSystemUsedMemoryPercent);
            this.tpResourceMonitor.Controls.Add(this.lblSystemLatestValues);
            this.tpResourceMonitor.Controls.Add(this.lblLatestValues);
            this.tpResourceMonitor.Controls.Add(this.lblBCWPFCPU);
            this.tpResourceMonitor.Controls.Add(this.lblBCWPFMemory);
            this.tpResourceMonitor.Controls.Add(this.lblBCWPFManaged);
            this.tpResourceMonitor.Controls.Add(this.lblBCWPFHandles);
            this.tpResourceMonitor.Controls.Add(this.lblBCWPFThreads);
            this.tpResourceMonitor.Controls.Add(this.lblSystemCPU);
            this.tpResourceMonitor.Controls.Add(this.lblSystemAvailableMemory);
            this.tpResourceMonitor.Controls.Add(this.lblDiskIO);
            this.tpResourceMonitor.Controls.Add(this.btnExportResourceToCsv);
            this.tpResourceMonitor.Controls.Add(this.scpSystem);
            this.tpResourceMonitor.Controls.Add(this.scpBCWPF);
            this.tpResourceMonitor.Controls.Add(this.lblChartUpdateStatus);
            this.tpResourceMonitor.Controls.Add(this.chkEnableChartUpdate);
            this.tpResourceMonitor.Controls.Add(this.lblInteractionHelp);
            this.tpResourceMonitor.Font = new System.Drawing.Font("新細明體", 9F);
            this.tpResourceMonitor.Location = new System.Drawing.Point(4, 28);
            this.tpResourceMonitor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tpResourceMonitor.Name = "tpResourceMonitor";
            this.tpResourceMonitor.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tpResourceMonitor.Size = new System.Drawing.Size(1113, 783);
            this.tpResourceMonitor.TabIndex = 1;
            this.tpResourceMonitor.Text = "資源監控";
            // 
            // lblChartUpdate
            // 
            this.lblChartUpdate.AutoSize = true;
            this.lblChartUpdate.Location = new System.Drawing.Point(53, 15);
            this.lblChartUpdate.Name = "lblChartUpdate";
            this.lblChartUpdate.Size = new System.Drawing.Size(98, 18);
            this.lblChartUpdate.TabIndex = 16;
            this.lblChartUpdate.Text = "更新圖表：";
            // 
            // lblSystemUsedMemoryPercent
            // 
            this.lblSystemUsedMemoryPercent.AllowDrop = true;
            this.lblSystemUsedMemoryPercent.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblSystemUsedMemoryPercent.Location = new System.Drawing.Point(480, 750);
            this.lblSystemUsedMemoryPercent.Name = "lblSystemUsedMemoryPercent";
            this.lblSystemUsedMemoryPercent.Size = new System.Drawing.Size(229, 24);
            this.lblSystemUsedMemoryPercent.TabIndex = 13;
            this.lblSystemUsedMemoryPercent.Text = "System Used Memory: 0.0%";
            // 
            // lblSystemLatestValues
            // 
            this.lblSystemLatestValues.AllowDrop = true;
            this.lblSystemLatestValues.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Bold);
            this.lblSystemLatestValues.Location = new System.Drawing.Point(15, 723);
            this.lblSystemLatestValues.Name = "lblSystemLatestValues";
            this.lblSystemLatestValues.Size = new System.Drawing.Size(153, 28);
            this.lblSystemLatestValues.TabIndex = 12;
            this.lblSystemLatestValues.Text = "Latest Values:";
            // 
            // lblLatestValues
            // 
            this.lblLatestValues.AllowDrop = true;
            this.lblLatestValues.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Bold);
            this.lblLatestValues.Location = new System.Drawing.Point(15, 356);
            this.lblLatestValues.Name = "lblLatestValues";
            this.lblLatestValues.Size = new System.Drawing.Size(153, 28);
            this.lblLatestValues.TabIndex = 2;
            this.lblLatestValues.Text = "Latest Values:";
            // 
            // lblBCWPFCPU
            // 
            this.lblBCWPFCPU.AllowDrop = true;
            this.lblBCWPFCPU.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblBCWPFCPU.Location = new System.Drawing.Point(15, 384);
            this.lblBCWPFCPU.Name = "lblBCWPFCPU";
            this.lblBCWPFCPU.Size = new System.Drawing.Size(162, 24);
            this.lblBCWPFCPU.TabIndex = 3;
            this.lblBCWPFCPU.Text = "BCWPF CPU: 0.0%";
            // 
            // lblBCWPFMemory
            // 
            this.lblBCWPFMemory.AllowDrop = true;
            this.lblBCWPFMemory.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblBCWPFMemory.Location = new System.Drawing.Point(192, 384);
            this.lblBCWPFMemory.Name = "lblBCWPFMemory";
            this.lblBCWPFMemory.Size = new System.Drawing.Size(260, 24);
            this.lblBCWPFMemory.TabIndex = 4;
            this.lblBCWPFMemory.Text = "BCWPF Used Memory: 0.0 MB";
            // 
            // lblBCWPFManaged
            // 
            this.lblBCWPFManaged.AllowDrop = true;
            this.lblBCWPFManaged.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblBCWPFManaged.Location = new System.Drawing.Point(480, 384);
            this.lblBCWPFManaged.Name = "lblBCWPFManaged";
            this.lblBCWPFManaged.Size = new System.Drawing.Size(251, 24);
            this.lblBCWPFManaged.TabIndex = 5;
            this.lblBCWPFManaged.Text = "BCWPF Managed: 0.0 MB";
            // 
            // lblBCWPFHandles
            // 
            this.lblBCWPFHandles.AllowDrop = true;
            this.lblBCWPFHandles.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblBCWPFHandles.Location = new System.Drawing.Point(717, 384);
            this.lblBCWPFHandles.Name = "lblBCWPFHandles";
            this.lblBCWPFHandles.Size = new System.Drawing.Size(180, 24);
            this.lblBCWPFHandles.TabIndex = 6;
            this.lblBCWPFHandles.Text = "BCWPF Handles: 0";
            // 
            // lblBCWPFThreads
            // 
            this.lblBCWPFThreads.AllowDrop = true;
            this.lblBCWPFThreads.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblBCWPFThreads.Location = new System.Drawing.Point(921, 384);
            this.lblBCWPFThreads.Name = "lblBCWPFThreads";
            this.lblBCWPFThreads.Size = new System.Drawing.Size(180, 24);
            this.lblBCWPFThreads.TabIndex = 7;
            this.lblBCWPFThreads.Text = "BCWPF Threads: 0";
            // 
            // lblSystemCPU
            // 
            this.lblSystemCPU.AllowDrop = true;
            this.lblSystemCPU.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblSystemCPU.Location = new System.Drawing.Point(15, 750);
            this.lblSystemCPU.Name = "lblSystemCPU";
            this.lblSystemCPU.Size = new System.Drawing.Size(162, 24);
            this.lblSystemCPU.TabIndex = 8;
            this.lblSystemCPU.Text = "System CPU: 0.0%";
            // 
            // lblSystemAvailableMemory
            // 
            this.lblSystemAvailableMemory.AllowDrop = true;
            this.lblSystemAvailableMemory.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblSystemAvailableMemory.Location = new System.Drawing.Point(192, 750);
            this.lblSystemAvailableMemory.Name = "lblSystemAvailableMemory";
            this.lblSystemAvailableMemory.Size = new System.Drawing.Size(277, 18);
            this.lblSystemAvailableMemory.TabIndex = 9;
            this.lblSystemAvailableMemory.Text = "System Available Memory: 0.0 MB";
            // 
            // lblDiskIO
            // 
            this.lblDiskIO.AllowDrop = true;
            this.lblDiskIO.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblDiskIO.Location = new System.Drawing.Point(717, 750);
            this.lblDiskIO.Name = "lblDiskIO";
            this.lblDiskIO.Size = new System.Drawing.Size(170, 24);
            this.lblDiskIO.TabIndex = 10;
            this.lblDiskIO.Text = "Disk I/O: 0.0 MB/s";
            // 
            // btnExportResourceToCsv
            // 
            this.btnExportResourceToCsv.Font = new System.Drawing.Font("新細明體", 9F);
            this.btnExportResourceToCsv.Location = new System.Drawing.Point(871, 12);
            this.btnExportResourceToCsv.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnExportResourceToCsv.Name = "btnExportResourceToCsv";
            this.btnExportResourceToCsv.Size = new System.Drawing.Size(205, 45);
            this.btnExportResourceToCsv.TabIndex = 1;
            this.btnExportResourceToCsv.Text = "匯出資源監控資料";
            this.btnExportResourceToCsv.UseVisualStyleBackColor = true;
            this.btnExportResourceToCsv.Click += new System.EventHandler(this.BtnExportResourceToCsv_Click);
            // 
            // scpSystem
            // 
            this.scpSystem.Location = new System.Drawing.Point(3, 434);
            this.scpSystem.Margin = new System.Windows.Forms.Padding(9, 6, 9, 6);
            this.scpSystem.Name = "scpSystem";
            this.scpSystem.Size = new System.Drawing.Size(1095, 306);
            this.scpSystem.TabIndex = 1;
            // 
            // scpBCWPF
            // 
            this.scpBCWPF.Location = new System.Drawing.Point(3, 66);
            this.scpBCWPF.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.scpBCWPF.Name = "scpBCWPF";
            this.scpBCWPF.Size = new System.Drawing.Size(1095, 306);
            this.scpBCWPF.TabIndex = 0;
            // 
            // lblChartUpdateStatus
            // 
            this.lblChartUpdateStatus.AllowDrop = true;
            this.lblChartUpdateStatus.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Bold);
            this.lblChartUpdateStatus.Location = new System.Drawing.Point(52, 46);
            this.lblChartUpdateStatus.Name = "lblChartUpdateStatus";
            this.lblChartUpdateStatus.Size = new System.Drawing.Size(544, 22);
            this.lblChartUpdateStatus.TabIndex = 14;
            this.lblChartUpdateStatus.Text = "圖表更新狀態：";
            // 
            // chkEnableChartUpdate
            // 
            this.chkEnableChartUpdate.AutoSize = true;
            this.chkEnableChartUpdate.Checked = true;
            this.chkEnableChartUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableChartUpdate.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.chkEnableChartUpdate.Location = new System.Drawing.Point(157, 13);
            this.chkEnableChartUpdate.Name = "chkEnableChartUpdate";
            this.chkEnableChartUpdate.Size = new System.Drawing.Size(106, 22);
            this.chkEnableChartUpdate.TabIndex = 0;
            this.chkEnableChartUpdate.Text = "啟用更新";
            this.chkEnableChartUpdate.UseVisualStyleBackColor = true;
            this.chkEnableChartUpdate.CheckedChanged += new System.EventHandler(this.chkEnableChartUpdate_CheckedChanged);
            // 
            // lblInteractionHelp
            // 
            this.lblInteractionHelp.AutoSize = true;
            this.lblInteractionHelp.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblInteractionHelp.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblInteractionHelp.Location = new System.Drawing.Point(273, 15);
            this.lblInteractionHelp.Name = "lblInteractionHelp";
            this.lblInteractionHelp.Size = new System.Drawing.Size(458, 18);
            this.lblInteractionHelp.TabIndex = 17;
            this.lblInteractionHelp.Text = "互動提示：取消勾選可使用滑鼠拖曳平移、右鍵縮放圖表";
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "BCWPF 診斷工具";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // notifyIconMenu
            // 
            this.notifyIconMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.notifyIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.exitMenuItem});
            this.notifyIconMenu.Name = "notifyIconMenu";
            this.notifyIconMenu.Size = new System.Drawing.Size(117, 64);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Size = new System.Drawing.Size(116, 30);
            this.openMenuItem.Text = "開啟";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Size = new System.Drawing.Size(116, 30);
            this.exitMenuItem.Text = "退出";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1147, 864);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.mainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "BCWPF 診斷工具 V2505131631";
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tpCollectLog.ResumeLayout(false);
            this.pnlCollectLogBottom.ResumeLayout(false);
            this.pnlProgressStatus.ResumeLayout(false);
            this.pnlProgressStatus.PerformLayout();
            this.pnlCollectLogTop.ResumeLayout(false);
            this.pnlCollectLogTop.PerformLayout();
            this.tpResourceMonitor.ResumeLayout(false);
            this.tpResourceMonitor.PerformLayout();
            this.notifyIconMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem systemMenuItem;
        private System.Windows.Forms.ToolStripMenuItem paramSettingsMenuItem;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpCollectLog;
        private System.Windows.Forms.Panel pnlCollectLogBottom;
        private System.Windows.Forms.RichTextBox rtbLogDetails;
        private System.Windows.Forms.Panel pnlProgressStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel pnlCollectLogTop;
        private System.Windows.Forms.Button btnCheckAlarmMap;
        private System.Windows.Forms.Button btnCollectPcInfo;
        private System.Windows.Forms.Label lblOperationHint;
        private System.Windows.Forms.Label lblCollectLogTitle;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnCompressLogs;
        private System.Windows.Forms.TabPage tpResourceMonitor;
        private System.Windows.Forms.Label lblChartUpdate;
        private System.Windows.Forms.Label lblSystemUsedMemoryPercent;
        private System.Windows.Forms.Label lblSystemLatestValues;
        private System.Windows.Forms.Label lblLatestValues;
        private System.Windows.Forms.Label lblBCWPFCPU;
        private System.Windows.Forms.Label lblBCWPFMemory;
        private System.Windows.Forms.Label lblBCWPFManaged;
        private System.Windows.Forms.Label lblBCWPFHandles;
        private System.Windows.Forms.Label lblBCWPFThreads;
        private System.Windows.Forms.Label lblSystemCPU;
        private System.Windows.Forms.Label lblSystemAvailableMemory;
        private System.Windows.Forms.Label lblDiskIO;
        private System.Windows.Forms.Button btnExportResourceToCsv;
        private ScottPlot.FormsPlot scpSystem;
        private ScottPlot.FormsPlot scpBCWPF;
        private System.Windows.Forms.Label lblChartUpdateStatus;
        private System.Windows.Forms.CheckBox chkEnableChartUpdate;
        private System.Windows.Forms.Label lblInteractionHelp;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyIconMenu;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
    }
}
