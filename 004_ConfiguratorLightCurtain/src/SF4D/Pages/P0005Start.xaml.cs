/*
 * Builds the start screen. On construction it reads up to ten recent-file entries from the
 * software settings XML, sorts them by their stored number and writes their names into the
 * TextBlocks of canUsedFile, each wired to ClickUsedFile. Clicking one loads that file into the
 * HandleData settings area and shows it read-only in a P4001SettingList dialog. On OK it copies
 * HandleData into CurrentData and asks the host for P0006Home. Every path after loading clears
 * HandleData again, and the other buttons just forward to MainWindow menu handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common.Xml.Soft;
using Bll;
using Common.Util;
using Common.Xml.LightCurtain;

namespace SF4D.Pages
{
    /// <summary>
    /// スタート画面
    /// </summary>
    public partial class P0005Start : Page, IPage, IDialog
    {
        /// <summary>
        /// ページ表示要求イベント
        /// </summary>
        public event Action<Page> ShowPage;
        /// <summary>
        /// ダイアログ表示要求イベント
        /// </summary>
        public event Action<Page> ShowDialog;

        /// <summary>
        /// One history entry as stored in settings: its ordering number, display name and full
        /// path.
        /// </summary>
        private struct TUsedFile
        {
            public int no;
            public string name;
            public string path;
        }

        /// <summary>
        /// 使用済みファイル最大ファイル数
        /// </summary>
        private const int USED_MAXCOUNT = 10;

        /// <summary>
        /// 使用済みファイルリスト
        /// </summary>
        private List<TUsedFile> usedFileList = new List<TUsedFile>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P0005Start()
        {
            InitializeComponent();
            SetUsedFile();
        }

        /// <summary>
        /// 画面表示行列
        /// </summary>
        public Matrix Mat
        {
            get { return this.mtrans.Matrix; }
            set { this.mtrans.Matrix = value; }
        }

        /// <summary>
        /// パラメータ変更フラグ
        /// </summary>
        public bool IsPageModified
        {
            // Always false, so the start page never reports unsaved changes.
            get { return false; }
        }


        /// <summary>
        /// パラメータ変更後の反映処理
        /// </summary>
        /// <returns></returns>
        public bool SaveSettingData()
        {
            throw new Exception();
        }

        /// <summary>
        /// 使用済みファイルの取得
        /// </summary>
        private void SetUsedFile()
        {
            // Clearing first keeps entries from being added twice if this runs again.
            usedFileList.Clear();
            // Keys are the settings key plus 1 through USED_MAXCOUNT, so with the limit of 10 the
            // last suffix is "10"; an entry whose value is empty is skipped.
            for (int i = 1; i <= USED_MAXCOUNT; i++)
            {
                string data = SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + i.ToString());
                if (data != String.Empty)
                {
                    // A value must have the form number,name,path; a path that itself contains a
                    // comma splits into more than three parts, so that entry is skipped.
                    string[] tmpData = data.Split(',');
                    if (tmpData.Length == 3)
                    {
                        // xmlからファイル情報を取得
                        TUsedFile tmpUsedFile = new TUsedFile();
                        // An empty part drops the entry, and the first part must parse as an int
                        // or int.Parse throws.
                        if (String.IsNullOrEmpty(tmpData[0]) || String.IsNullOrEmpty(tmpData[1]) || String.IsNullOrEmpty(tmpData[2])) continue;
                        tmpUsedFile.no = int.Parse(tmpData[0]);
                        tmpUsedFile.name = tmpData[1];
                        tmpUsedFile.path = tmpData[2];
                        usedFileList.Add(tmpUsedFile);
                    }
                }
            }

            // 使用済みファイルが１件も無い時はランラベル表示
            for(int i=0;i<this.canUsedFile.Children.Count;i++)
            {
                ((TextBlock)this.canUsedFile.Children[i]).IsEnabled = false;
            }
            // Above, every child of canUsedFile is cast to TextBlock and disabled, so slots beyond
            // the number of entries stay inert; with no history, Children[1] shows a placeholder
            // text instead.
            if (usedFileList.Count == 0)
            {
                var tbname = this.canUsedFile.Children[1] as TextBlock;
                tbname.Text = Common.Properties.Resources.CM0005_00_00010;
                tbname.IsEnabled = false;
            }
            else
            {
                // noでソート
                usedFileList.Sort((TUsedFile a, TUsedFile b) => a.no.CompareTo(b.no));
                // 使用済みファイルを表示
                for(int i=0;i<usedFileList.Count;i++)
                {
                    // Children[0] never receives a file, so the i-th sorted entry fills Children[i
                    // + 1]; for example numbers 3, 1, 2 sort to 1, 2, 3 and fill Children[1] to
                    // Children[3].
                    var tbname = this.canUsedFile.Children[i + 1] as TextBlock;
                    tbname.Text = usedFileList[i].name;
                    tbname.MouseLeftButtonDown += new MouseButtonEventHandler(ClickUsedFile);
                    tbname.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// ページロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the main window's matrix to this page's transform, then focuses the new-file
            // button.
            Mat = MainWindow.Matrix;
            this.btnNewFIle.Focus();
        }

        /// <summary>
        /// アンロードと共に呼び出されます
        /// </summary>
        /// <param name="sender">イベント発生場所</param>
        /// <param name="e">イベント呼び出し元の引数</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 新規ファイル作成ボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickNewFile(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).miMainNew_Click(null, null);
        }

        /// <summary>
        /// ファイルを開くボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickFileOpen(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).miMainOpen_Click(null, null);
        }

        /// <summary>
        /// ライトカーテンから読込みボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickReadLightCurtain(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).miMainLigthCurtainRead_Click(null, null);
        }

        /// <summary>
        /// 安全リレーユニットから読込みボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickReadIfUnit(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).miMainIfUnitRead_Click(null, null);
        }

        /// <summary>
        /// 動作モニタボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickOperationMonitor(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).miMainOperationMonitor_Click(null, null);
        }

        /// <summary>
        /// 使用済みファイルボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickUsedFile(object sender, MouseButtonEventArgs e)
        {
            // 選択した使用済みファイルのファイルパスを取得する
            string filePath = string.Empty;
            foreach (TUsedFile usedFile in usedFileList)
            {
                // The match is by stored number, not by list position: the clicked TextBlock's Tag
                // must equal no - 1, so Tag "0" selects the entry numbered 1. If nothing matches,
                // filePath stays empty and goes to the loader as it is.
                if ((usedFile.no - 1).ToString() == ((TextBlock)sender).Tag.ToString())
                {
                    filePath = usedFile.path;
                    break;
                }
            }

            // ファイルを開き、Tmpxmlに退避する
            string errMessage = string.Empty;
            OpenFileBC bc = new OpenFileBC();
            // HandleData receives the loaded file as a working copy, and errMessage gets the
            // reason when this returns false.
            if (bc.LoadFileToSettingDataXml(SettingDataType.HandleData, filePath, ref errMessage))
            {
                // 設定値一覧を表示する
                var fcDlogP0001 = new P4001SettingList();
                fcDlogP0001.DisplayType = P4001SettingList.DisplayTypes.SingleList;
                fcDlogP0001.DisplayContent = P4001SettingList.DisplayContents.FileData;
                // WriteMode false opens the list as a display of the file's data.
                fcDlogP0001.WriteMode = false;
                fcDlogP0001.ConStatus = ConstUtil.TStruct.ConStatus.FileDataDisplay;
                // ShowDialog is raised without a null check, so the host must subscribe before a
                // file is clicked; ResultValue is read right afterwards.
                ShowDialog(fcDlogP0001);
                if (fcDlogP0001.ResultValue == DialogResult.OK)
                {
                    // 表示した使用済みファイルを先頭に表示する
                    bc.AddOpenFileHistory(System.IO.Path.GetFileName(filePath), filePath);
                    // 0003にTmpxmlを退避する
                    SettingDataXml.CopyAllData(SettingDataType.HandleData, SettingDataType.CurrentData, false);
                    // Clearing comes only after CopyAllData has moved HandleData into CurrentData;
                    // in the reverse order an empty set would be copied.
                    SettingDataXml.ClearAllData(SettingDataType.HandleData);
                    // Before the home page opens, the selected channel is reset to 0 and the
                    // indicator display state is set to RedOn.
                    UiSettings.GetInstance().SelectedChanel = 0;
                    LightCurtainUtil.IndicatorLightDisplayState = LightCurtainUtil.IndicatorLightDisplayList.RedOn;
                    ShowPage(new P0006Home());
                }
                else
                {
                    // 取消、印刷時にTmpxmlをクリア処理
                    SettingDataXml.ClearAllData(SettingDataType.HandleData);
                }
            }
            else
            {
                // HandleData is cleared here as on the other two paths, so no loaded data outlives
                // this handler.
                SettingDataXml.ClearAllData(SettingDataType.HandleData);
                Common.Windows.MessageBoxEx.Show(errMessage,Common.Windows.MessageBoxExButton.OK,Common.Windows.MessageBoxExImage.Error);
            }
        }
    }
}
