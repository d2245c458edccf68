using System.Windows.Forms;

partial class MainForm {
    private System.ComponentModel.IContainer components = null;

    private Button btnSelectFile;
    private Button btnSelectFolder;
    private Button btnClean;
    private ListView filesListView;
    private ColumnHeader filenameColumn;
    private ColumnHeader pathColumn;
    private ColumnHeader statusColumn;
    private Label lblStatus;
    private GroupBox pathGroupBox;
    private ProgressBar progressBar;
    private Label lblProgress;
    private PictureBox pictureBoxLogo;
    private Label lblDemucs;
    private ComboBox cmbQuality;
    private Label lblQuality;
    private GroupBox formatGroupBox;
    private RadioButton rbMP3;
    private RadioButton rbWAV;
    private RadioButton rbAAC;
    private Label lblFormat;
    private Button btnPlay;
    private MenuStrip menuStrip;
    private ToolStripMenuItem 帮助ToolStripMenuItem;
    private ToolStripMenuItem 关于ToolStripMenuItem;
    private ToolStripMenuItem 检查更新ToolStripMenuItem;
    private ToolStripMenuItem extraToolStripMenuItem;
    private GroupBox groupBoxOutputPath;
    private Button changeOutputButton;
    private TextBox outputPathTextBox;
    private Label lblOutputPath;
    private Button openOutputDirButton;

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        
        // 创建组件
        btnSelectFile = new System.Windows.Forms.Button();
        btnSelectFolder = new System.Windows.Forms.Button();
        btnClean = new System.Windows.Forms.Button();
        filesListView = new System.Windows.Forms.ListView();
        filenameColumn = new System.Windows.Forms.ColumnHeader();
        pathColumn = new System.Windows.Forms.ColumnHeader();
        statusColumn = new System.Windows.Forms.ColumnHeader();
        lblStatus = new System.Windows.Forms.Label();
        pathGroupBox = new System.Windows.Forms.GroupBox();
        progressBar = new System.Windows.Forms.ProgressBar();
        lblProgress = new System.Windows.Forms.Label();
        pictureBoxLogo = new System.Windows.Forms.PictureBox();
        lblDemucs = new System.Windows.Forms.Label();
        cmbQuality = new System.Windows.Forms.ComboBox();
        lblQuality = new System.Windows.Forms.Label();
        formatGroupBox = new System.Windows.Forms.GroupBox();
        rbMP3 = new System.Windows.Forms.RadioButton();
        rbWAV = new System.Windows.Forms.RadioButton();
        rbAAC = new System.Windows.Forms.RadioButton();
        lblFormat = new System.Windows.Forms.Label();
        btnPlay = new System.Windows.Forms.Button();
        menuStrip = new System.Windows.Forms.MenuStrip();
        帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        检查更新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        groupBoxOutputPath = new System.Windows.Forms.GroupBox();
        changeOutputButton = new System.Windows.Forms.Button();
        outputPathTextBox = new System.Windows.Forms.TextBox();
        lblOutputPath = new System.Windows.Forms.Label();
        SuspendLayout();
        // 
        // btnSelectFile
        // 
        btnSelectFile.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
        btnSelectFile.Location = new System.Drawing.Point(94, 415);
        btnSelectFile.Name = "btnSelectFile";
        btnSelectFile.Size = new System.Drawing.Size(101, 35);
        btnSelectFile.TabIndex = 1;
        btnSelectFile.Text = "选择文件";
        btnSelectFile.Click += btnSelectFile_Click;
        // 
        // btnSelectFolder
        // 
        btnSelectFolder.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
        btnSelectFolder.Location = new System.Drawing.Point(235, 415);
        btnSelectFolder.Name = "btnSelectFolder";
        btnSelectFolder.Size = new System.Drawing.Size(101, 35);
        btnSelectFolder.TabIndex = 2;
        btnSelectFolder.Text = "选择文件夹";
        btnSelectFolder.Click += btnSelectFolder_Click;
        // 
        // btnClean
        // 
        btnClean.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
        btnClean.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
        btnClean.ForeColor = System.Drawing.Color.White;
        btnClean.Location = new System.Drawing.Point(376, 415);
        btnClean.Name = "btnClean";
        btnClean.Size = new System.Drawing.Size(120, 35);
        btnClean.TabIndex = 3;
        btnClean.Text = "开始处理";
        btnClean.UseVisualStyleBackColor = false;
        btnClean.Click += btnClean_Click;
        // 
        // filesListView
        // 
        filesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { filenameColumn, pathColumn, statusColumn });
        filesListView.Font = new System.Drawing.Font("微软雅黑", 9F);
        filesListView.FullRowSelect = true;
        filesListView.GridLines = true;
        filesListView.Location = new System.Drawing.Point(15, 259);
        filesListView.Name = "filesListView";
        filesListView.Size = new System.Drawing.Size(810, 200);
        filesListView.TabIndex = 0;
        filesListView.UseCompatibleStateImageBehavior = false;
        filesListView.View = System.Windows.Forms.View.Details;
        filesListView.SelectedIndexChanged += FilesListView_SelectedIndexChanged;
        // 
        // filenameColumn
        // 
        filenameColumn.Text = "文件名";
        filenameColumn.Width = 200;
        // 
        // pathColumn
        // 
        pathColumn.Text = "路径";
        pathColumn.Width = 400;
        // 
        // statusColumn
        // 
        statusColumn.Text = "状态";
        statusColumn.Width = 150;
        // 
        // lblStatus
        // 
        lblStatus.AutoSize = true;
        lblStatus.Font = new System.Drawing.Font("微软雅黑", 9F);
        lblStatus.Location = new System.Drawing.Point(15, 703);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(97, 17);
        lblStatus.TabIndex = 15;
        lblStatus.Text = "准备就绪";
        lblStatus.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        // 
        // pathGroupBox
        // 
        pathGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
        pathGroupBox.Font = new System.Drawing.Font("微软雅黑", 9F);
        pathGroupBox.Location = new System.Drawing.Point(0, 550);
        pathGroupBox.Name = "pathGroupBox";
        pathGroupBox.Size = new System.Drawing.Size(853, 0);
        pathGroupBox.TabIndex = 4;
        pathGroupBox.TabStop = false;
        pathGroupBox.Text = "模型检测状态";
        // 
        // progressBar
        // 
        progressBar.Location = new System.Drawing.Point(15, 690);
        progressBar.Name = "progressBar";
        progressBar.Size = new System.Drawing.Size(810, 8);
        progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        progressBar.TabIndex = 16;
        progressBar.Visible = false;
        // 
        // lblProgress
        // 
        lblProgress.AutoSize = true;
        lblProgress.Font = new System.Drawing.Font("微软雅黑", 9F);
        lblProgress.Location = new System.Drawing.Point(15, 752);
        lblProgress.Name = "lblProgress";
        lblProgress.Size = new System.Drawing.Size(156, 17);
        lblProgress.TabIndex = 11;
        lblProgress.Text = "使用方法：选择文件后直接处理";
        lblProgress.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        // 
        // pictureBoxLogo
        // 
        pictureBoxLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        pictureBoxLogo.Location = new System.Drawing.Point(15, 30);
        pictureBoxLogo.Name = "pictureBoxLogo";
        pictureBoxLogo.Size = new System.Drawing.Size(60, 60);
        pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        pictureBoxLogo.TabIndex = 14;
        pictureBoxLogo.TabStop = false;
        // 
        // lblDemucs
        // 
        lblDemucs.AutoSize = true;
        lblDemucs.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Bold);
        lblDemucs.Location = new System.Drawing.Point(66, 30);
        lblDemucs.Name = "lblDemucs";
        lblDemucs.Size = new System.Drawing.Size(257, 25);
        lblDemucs.TabIndex = 13;
        lblDemucs.Text = "DeepCleanAudio - AI人声去除工具";
        // 
        // cmbQuality
        // 
        cmbQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cmbQuality.Font = new System.Drawing.Font("微软雅黑", 9F);
        cmbQuality.Items.AddRange(new object[] { "标准 (速度最快)", "高质量", "极致 (质量最高)" });
        cmbQuality.Location = new System.Drawing.Point(283, 117);
        cmbQuality.Name = "cmbQuality";
        cmbQuality.Size = new System.Drawing.Size(157, 25);
        cmbQuality.TabIndex = 18;
        // 
        // lblQuality
        // 
        lblQuality.AutoSize = true;
        lblQuality.Font = new System.Drawing.Font("微软雅黑", 9F);
        lblQuality.Location = new System.Drawing.Point(281, 94);
        lblQuality.Name = "lblQuality";
        lblQuality.Size = new System.Drawing.Size(50, 17);
        lblQuality.TabIndex = 19;
        lblQuality.Text = "处理质量";
        // 
        // formatGroupBox
        // 
        formatGroupBox.Controls.Add(rbMP3);
        formatGroupBox.Controls.Add(rbWAV);
        formatGroupBox.Controls.Add(rbAAC);
        formatGroupBox.Controls.Add(lblFormat);
        formatGroupBox.Font = new System.Drawing.Font("微软雅黑", 9F);
        formatGroupBox.Location = new System.Drawing.Point(15, 150);
        formatGroupBox.Name = "formatGroupBox";
        formatGroupBox.Size = new System.Drawing.Size(200, 100);
        formatGroupBox.TabIndex = 0;
        formatGroupBox.TabStop = false;
        // 
        // rbMP3
        // 
        rbMP3.Font = new System.Drawing.Font("微软雅黑", 9F);
        rbMP3.Location = new System.Drawing.Point(6, 20);
        rbMP3.Name = "rbMP3";
        rbMP3.Size = new System.Drawing.Size(104, 24);
        rbMP3.TabIndex = 0;
        rbMP3.Text = "MP3";
        // 
        // rbWAV
        // 
        rbWAV.Checked = true;
        rbWAV.Font = new System.Drawing.Font("微软雅黑", 9F);
        rbWAV.Location = new System.Drawing.Point(6, 45);
        rbWAV.Name = "rbWAV";
        rbWAV.Size = new System.Drawing.Size(104, 24);
        rbWAV.TabIndex = 1;
        rbWAV.TabStop = true;
        rbWAV.Text = "WAV (无损)";
        // 
        // rbAAC
        // 
        rbAAC.Font = new System.Drawing.Font("微软雅黑", 9F);
        rbAAC.Location = new System.Drawing.Point(6, 70);
        rbAAC.Name = "rbAAC";
        rbAAC.Size = new System.Drawing.Size(104, 24);
        rbAAC.TabIndex = 2;
        rbAAC.Text = "AAC";
        // 
        // lblFormat
        // 
        lblFormat.AutoSize = true;
        lblFormat.Font = new System.Drawing.Font("微软雅黑", 9F);
        lblFormat.Location = new System.Drawing.Point(110, 22);
        lblFormat.Name = "lblFormat";
        lblFormat.Size = new System.Drawing.Size(80, 17);
        lblFormat.TabIndex = 8;
        lblFormat.Text = "输出格式选择";
        // 
        // btnPlay
        // 
        btnPlay.BackColor = System.Drawing.Color.FromArgb(0, 122, 204);
        btnPlay.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
        btnPlay.ForeColor = System.Drawing.Color.White;
        btnPlay.Location = new System.Drawing.Point(518, 198);
        btnPlay.Name = "btnPlay";
        btnPlay.Size = new System.Drawing.Size(115, 35);
        btnPlay.TabIndex = 4;
        btnPlay.Text = "播放/暂停";
        btnPlay.UseVisualStyleBackColor = false;
        btnPlay.Click += btnPlay_Click;
        // 
        // menuStrip
        // 
        menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { 帮助ToolStripMenuItem, 检查更新ToolStripMenuItem });
        menuStrip.Location = new System.Drawing.Point(0, 0);
        menuStrip.Name = "menuStrip";
        menuStrip.Size = new System.Drawing.Size(853, 24);
        menuStrip.TabIndex = 5;
        检查更新ToolStripMenuItem.Click += 检查更新ToolStripMenuItem_Click;
        // 
        // 帮助ToolStripMenuItem
        // 
        帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { 关于ToolStripMenuItem });
        帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
        帮助ToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
        帮助ToolStripMenuItem.Text = "帮助";
        // 
        // 关于ToolStripMenuItem
        // 
        关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
        关于ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
        关于ToolStripMenuItem.Text = "关于";
        // 
        // 检查更新ToolStripMenuItem
        // 
        检查更新ToolStripMenuItem.Name = "检查更新ToolStripMenuItem";
        检查更新ToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
        检查更新ToolStripMenuItem.Text = "检查更新";
        // 
        // groupBoxOutputPath
        // 
        groupBoxOutputPath.Controls.Add(outputPathTextBox);
        groupBoxOutputPath.Controls.Add(changeOutputButton);
        groupBoxOutputPath.Controls.Add(lblOutputPath);
        groupBoxOutputPath.Location = new System.Drawing.Point(15, 60);
        groupBoxOutputPath.Name = "groupBoxOutputPath";
        groupBoxOutputPath.Size = new System.Drawing.Size(480, 80);
        groupBoxOutputPath.TabIndex = 6;
        groupBoxOutputPath.TabStop = false;
        groupBoxOutputPath.Text = "音频输出位置";
        // 
        // changeOutputButton
        // 
        changeOutputButton.Location = new System.Drawing.Point(375, 25);
        changeOutputButton.Name = "changeOutputButton";
        changeOutputButton.Size = new System.Drawing.Size(100, 35);
        changeOutputButton.TabIndex = 1;
        changeOutputButton.Text = "更改位置";
        changeOutputButton.UseVisualStyleBackColor = true;
        changeOutputButton.Click += changeOutputButton_Click;
        // 
        // outputPathTextBox
        // 
        outputPathTextBox.Location = new System.Drawing.Point(10, 25);
        outputPathTextBox.Name = "outputPathTextBox";
        outputPathTextBox.ReadOnly = true;
        outputPathTextBox.Size = new System.Drawing.Size(350, 23);
        outputPathTextBox.TabIndex = 2;
        // 
        // lblOutputPath
        // 
        lblOutputPath.AutoSize = true;
        lblOutputPath.Font = new System.Drawing.Font("微软雅黑", 9F);
        lblOutputPath.Location = new System.Drawing.Point(7, 7);
        lblOutputPath.Name = "lblOutputPath";
        lblOutputPath.Size = new System.Drawing.Size(56, 17);
        lblOutputPath.TabIndex = 0;
        lblOutputPath.Text = "输出路径:";
        // 
        // MainForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.SystemColors.Window;
        ClientSize = new System.Drawing.Size(853, 806);
        Controls.Add(lblProgress);
        Controls.Add(lblQuality);
        Controls.Add(cmbQuality);
        Controls.Add(btnPlay);
        Controls.Add(groupBoxOutputPath);
        Controls.Add(formatGroupBox);
        Controls.Add(btnSelectFile);
        Controls.Add(btnSelectFolder);
        Controls.Add(btnClean);
        Controls.Add(filesListView);
        Controls.Add(progressBar);
        Controls.Add(lblStatus);
        Controls.Add(pathGroupBox);
        Controls.Add(pictureBoxLogo);
        Controls.Add(lblDemucs);
        Controls.Add(menuStrip);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        MainMenuStrip = menuStrip;
        MaximizeBox = false;
        MinimumSize = new System.Drawing.Size(840, 344);
        Name = "MainForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "DeepCleanAudio - AI人声去除工具";
        ResumeLayout(false);
        PerformLayout();
    }
}
