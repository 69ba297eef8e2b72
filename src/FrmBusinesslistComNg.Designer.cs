using System.Windows.Forms;

namespace Obsalin
{
    partial class FrmBusinesslistComNg
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Tabs = new TabControl();
            this.TabProcess = new TabPage();
            this.TabResult = new TabPage();
            this.TabLogs = new TabPage();
            this.PnlSettings = new FlowLayoutPanel();
            this.LblCategory = new Label();
            this.Category = new ComboBox();
            this.LblLimitResults = new Label();
            this.LimitResults = new ComboBox();
            this.LblData = new Label();
            this.LblSaveToList = new Label();
            this.SaveToList = new Sunny.UI.UIComboTreeView();
            this.BtnAddList = new Button();
            this.BtnRefreshList = new Button();
            this.LblOptions = new Label();
            this.IsDebug = new CheckBox();
            this.IsLoadImages = new CheckBox();
            this.BtnOtherOptions = new Button();
            this.BtnActions = new Button();
            this.BtnProses = new Button();
            this.BtnContinue = new Button();
            this.BtnExportToExcel = new Button();
            this.Progres = new Sunny.UI.UIProcessBar();
            this.Waiting = new Sunny.UI.UIProcessBar();
            this.Result = new DataPanel<Lead>();
            this.Log = new LogPanel();
            this.MnActions = new ContextMenuStrip(this.components);
            this.MnClearCache = new ToolStripMenuItem();
            this.MnTest = new ToolStripMenuItem();
            this.timerSaveSetting = new Timer(this.components);
            this.timerSaveToDb = new Timer(this.components);
            this.TimerWaiting = new Timer(this.components);
            // Tabs
            this.Tabs.Dock = DockStyle.Fill;
            this.Tabs.Controls.AddRange(new Control[] { this.TabProcess, this.TabResult, this.TabLogs });
            this.TabProcess.Controls.Add(this.PnlSettings);
            this.TabResult.Controls.Add(this.Result);
            this.TabLogs.Controls.Add(this.Log);
            this.Result.Dock = DockStyle.Fill;
            this.Log.Dock = DockStyle.Fill;
            // PnlSettings
            this.PnlSettings.Dock = DockStyle.Left;
            this.PnlSettings.Width = 260;
            this.PnlSettings.FlowDirection = FlowDirection.TopDown;
            this.PnlSettings.WrapContents = false;
            this.PnlSettings.AutoScroll = true;
            this.PnlSettings.Controls.AddRange(new Control[] {
                this.LblCategory, this.Category, this.LblLimitResults, this.LimitResults, this.LblData,
                this.LblSaveToList, this.SaveToList, this.BtnAddList, this.BtnRefreshList, this.LblOptions,
                this.IsDebug, this.IsLoadImages, this.BtnOtherOptions, this.BtnActions, this.BtnProses,
                this.BtnContinue, this.BtnExportToExcel, this.Progres, this.Waiting });
            foreach (Control control in this.PnlSettings.Controls) control.Width = 230;
            this.LimitResults.Text = "10";
            this.SaveToList.Height = 90;
            this.BtnAddList.Text = "Add list";
            this.BtnRefreshList.Text = "Refresh lists";
            this.BtnContinue.Visible = false;
            this.BtnExportToExcel.Visible = false;
            this.Progres.Visible = false;
            this.Waiting.Style = ProgressBarStyle.Marquee;
            // MnActions
            this.MnActions.Items.AddRange(new ToolStripItem[] { this.MnClearCache, this.MnTest });
            this.TimerWaiting.Interval = 3000;
            // Wiring
            this.Load += new System.EventHandler(this.FrmBusinesslistComNg_Load);
            this.BtnProses.Click += new System.EventHandler(this.BtnProses_ClickAsync);
            this.BtnContinue.Click += (s, e) => this.RestoreSessionControls();
            this.BtnRefreshList.Click += new System.EventHandler(this.BtnRefresh_Click);
            this.BtnOtherOptions.Click += new System.EventHandler(this.FormOpened);
            this.BtnActions.Click += (s, e) => this.MnActions.Show(this.BtnActions, 0, this.BtnActions.Height);
            this.MnClearCache.Click += new System.EventHandler(this.MnClearCache_Click);
            this.TimerWaiting.Tick += (s, e) => this.HideWaitingIndicator();
            // FrmBusinesslistComNg
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.Tabs);
            this.Text = "Businesslist";
        }

        private TabControl Tabs;
        public TabPage TabProcess;
        public TabPage TabResult;
        public TabPage TabLogs;
        private FlowLayoutPanel PnlSettings;
        public Label LblCategory;
        public ComboBox Category;
        public Label LblLimitResults;
        public ComboBox LimitResults;
        public Label LblData;
        public Label LblSaveToList;
        public Sunny.UI.UIComboTreeView SaveToList;
        public Button BtnAddList;
        public Button BtnRefreshList;
        public Label LblOptions;
        public CheckBox IsDebug;
        public CheckBox IsLoadImages;
        public Button BtnOtherOptions;
        public Button BtnActions;
        public Button BtnProses;
        public Button BtnContinue;
        public Button BtnExportToExcel;
        public Sunny.UI.UIProcessBar Progres;
        public Sunny.UI.UIProcessBar Waiting;
        public DataPanel<Lead> Result;
        public LogPanel Log;
        public ContextMenuStrip MnActions;
        public ToolStripMenuItem MnClearCache;
        public ToolStripMenuItem MnTest;
        public Timer timerSaveSetting;
        public Timer timerSaveToDb;
        public Timer TimerWaiting;
    }
}
