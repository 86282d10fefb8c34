/*
 * Builds a tabular summary of light curtain settings read through SettingDataXml and
 * CableSettingXml. It shows either a single list of one data snapshot or a side-by-side comparison
 * of current data (DataNow) against file data (ReadFile), and the comparison also yields an
 * overall match result. Page_Loaded picks the mode from DisplayType, fills one of two
 * ObservableCollections row by row, binds it to lstSettingCommon or lstVerifyCommon, and sets up
 * the buttons. Displayed values go through ValueFormat, which may swap a value for a fixed notice
 * when the page's ConStatus equals the status passed in. Per-row flags for borders, title shading,
 * line breaks and alternating stripes drive both the bound lists and the text that GetPrintData
 * saves for the print button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common.Properties;
using Bll;
using System.Collections.ObjectModel;
using Common.Xml.LightCurtain;
using Common.Xml.Cable;
using Common.Util;

namespace SF4D.Pages
{
    public partial class P4001SettingList : Page
    {
        #region 共通定数

        /// <summary>
        /// Six projector function slots are listed, read from ProjectorWireSettings at indexes 6
        /// through 11 (START_FUNCTION_NO_TOKO up to START_FUNCTION_NO_TOKO + 5). That list must
        /// therefore hold at least twelve entries, or indexing throws while the rows are built.
        /// </summary>
        private const int MAX_FUNCTION_COUNT_TOKO                   = 6;              //ITEMのMax数(投光器)
        /// <summary>
        /// Five receiver function slots are listed, read from ReceiverWireSettings at indexes 7
        /// through 11, so that list also needs at least twelve entries.
        /// </summary>
        private const int MAX_FUNCTION_COUNT_JUKO                   = 5;              //ITEMのMax数(受光器)

        /// <summary>
        /// First wire-setting index read for the projector. The single list numbers each slot as
        /// function - START_FUNCTION_NO_TOKO + 1, so index 6 is labelled 1 and index 11 is labelled
        /// 6.
        /// </summary>
        private const int START_FUNCTION_NO_TOKO                    = 6;              //Functionの開始No(投光器)
        /// <summary>
        /// First wire-setting index read for the receiver. Labels in the single list are function -
        /// 7 + 1, so index 7 shows as 1 and index 11 as 5.
        /// </summary>
        private const int START_FUNCTION_NO_JUKO                    = 7;              //Functionの開始No(受光器)

        #endregion

        #region 列挙型

        /// <summary>
        /// Chooses the page layout. SingleList fills SettingDataList into lstSettingCommon. Any
        /// other value, which here means VerifyList, fills VerifyListData into lstVerifyCommon with
        /// the comparison header columns visible. GetPrintData and ButtonPrintClick branch on the
        /// same test.
        /// </summary>
        public enum DisplayTypes
        {
            SingleList,
            VerifyList,
        }

        /// <summary>
        /// Chooses the button set in Page_Loaded. Close shows only the close button and focuses it;
        /// OkCancel shows OK and Cancel and focuses OK.
        /// </summary>
        public enum ButtonModes
        {
            OkCancel,
            Close,
        }

        /// <summary>
        /// In single-list mode this picks the data snapshot: NowData reads DataNow, FileData and
        /// LightCurtainData both read DataRead, and IF makes SetSettingListData throw. In
        /// comparison mode it only sets the header text, because the comparison always reads
        /// DataNow against ReadFile.
        /// </summary>
        public enum DisplayContents
        {
            NowData,
            FileData,
            LightCurtainData,
            IF,
        }

        /// <summary>
        /// Stored as an int in each row's TitleFlag for the view to style: none is 0, majorItem is
        /// 1, minorItem is 2. Section heading rows use minorItem, and the minimum and maximum
        /// beam-axis rows of floating blanking use majorItem.
        /// </summary>
        private enum TitleBackGround
        {
            none,
            majorItem,
            minorItem,
        }

        /// <summary>
        /// Picks the unit suffix that ValueFormat appends: Second adds CM4001_00_00900 and
        /// MilliSecond adds CM4001_00_00910. none, given the explicit value 99, falls through to
        /// the default branch and appends nothing.
        /// </summary>
        private enum UnitType
        {
            Second,
            MilliSecond,
            none = 99
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Must be set by the host before the page loads; it is read in Page_Loaded, GetPrintData
        /// and ButtonPrintClick, and only the page itself can read it.
        /// </summary>
        public DisplayTypes DisplayType { private get; set; }
        /// <summary>
        /// Must be set before load as well, because SetSettingListData throws on values it cannot
        /// map to a data snapshot.
        /// </summary>
        public DisplayContents DisplayContent { private get; set; }
        /// <summary>
        /// Read once in Page_Loaded to pick the visible buttons and the initial focus; changing it
        /// later has no effect on a loaded page.
        /// </summary>
        public ButtonModes ButtonMode { get; set; }
        /// <summary>
        /// When true, ValueFormat's status-matched notice is CM4001_00_30010 rather than
        /// CM4001_00_30020. Page_Loaded then also disables OK and shows gridNotCheckMessage until
        /// the list is scrolled.
        /// </summary>
        public bool WriteMode { get; set; }
        /// <summary>
        /// Controls only the visibility of btnPrint in Page_Loaded.
        /// </summary>
        public bool UseTextOutButton { get; set; }
        /// <summary>
        /// Compared with the status argument of every ValueFormat call to decide whether a value is
        /// replaced by the notice. It also selects the lamp rows: projector lamps for FuncSetup,
        /// receiver lamps for FirmUpdata or DataSetup, and no lamp value row for any other status.
        /// </summary>
        public ConstUtil.TStruct.ConStatus ConStatus { private get; set; }
        /// <summary>
        /// Written by the OK, Cancel and Close handlers just before they close the hosting window.
        /// If the window is closed any other way, it keeps its default value.
        /// </summary>
        public DialogResult ResultValue { get; private set; }

        /// <summary>
        /// Recreated on every SetSettingListData call; GetPrintData reads it in single-list mode,
        /// so that mode must have loaded before printing.
        /// </summary>
        private ObservableCollection<SettingListCommonData> SettingDataList { get; set; }
        /// <summary>
        /// Recreated on every SetVerifyListData call, including each GetVerifyResult call, and read
        /// by GetPrintData in comparison mode.
        /// </summary>
        private ObservableCollection<VerifyListCommonData> VerifyListData { get; set; }

        #endregion

        #region 内部クラス定義

        /// <summary>
        /// One row of the single list, used both for binding and for printing. Rows whose
        /// SmallCategory stays empty are continuation lines for extra areas under the preceding
        /// labelled row.
        /// </summary>
        [Serializable]
        private class SettingListCommonData
        {
            /// <summary>
            /// Defaults describe a plain, unbordered, untitled row with no line break. IntFlag is
            /// left unset here because the striping pass assigns it after all rows exist.
            /// </summary>
            public SettingListCommonData()
            {
                SmallCategory           = string.Empty;
                SettingValue            = string.Empty;
                SettingValueAvailable   = false;
                BorderFlag              = false;
                TitleFlag               = 0;
                NewLineFlag             = false;
            }

            public string SmallCategory             { get; set; }
            public string SettingValue              { get; set; }
            /// <summary>
            /// Comes from ValueFormat's out flag, so it is true only when the value text was
            /// replaced by the status notice.
            /// </summary>
            public bool SettingValueAvailable       { get; set; }
            /// <summary>
            /// Stripe flag, assigned after the list is complete: true at odd positions counting
            /// from 1, false at even ones.
            /// </summary>
            public bool IntFlag                     { get; set; }
            /// <summary>
            /// Marks the last row of a block. GetPrintData follows such a row with a dashed line.
            /// </summary>
            public bool BorderFlag                  { get; set; }
            /// <summary>
            /// Holds a TitleBackGround value cast to int; 0 for ordinary value rows.
            /// </summary>
            public int TitleFlag                    { get; set; }
            /// <summary>
            /// Tells GetPrintData to start the value on a new line and leave that line open, so the
            /// next continuation row can add its own line. It is set on every row of a multi-area
            /// group except the last.
            /// </summary>
            public bool NewLineFlag                 { get; set; }
        }

        /// <summary>
        /// One comparison row. SettingValue is taken from DataNow and VerifyValue from ReadFile,
        /// and VerifyFlag is false when the two raw values differ.
        /// </summary>
        private class VerifyListCommonData
        {
            /// <summary>
            /// VerifyFlag starts true so that heading rows, which compare nothing, never show as
            /// mismatches. Only value rows overwrite it.
            /// </summary>
            public VerifyListCommonData()
            {
                SmallCategory         = string.Empty;
                SettingValue          = string.Empty;
                SettingValueAvailable = false;
                VerifyValue           = string.Empty;
                VerifyValueAvailable  = false;
                VerifyFlag            = true;
                BorderFlag            = false;
                TitleFlag              = 0;
            }

            public string SmallCategory             { get; set; }
            public string SettingValue              { get; set; }
            public bool SettingValueAvailable       { get; set; }
            /// <summary>
            /// Text of the ReadFile side, usually passed through ValueFormat with a status
            /// argument, so it may be the notice rather than the value.
            /// </summary>
            public string VerifyValue               { get; set; }
            /// <summary>
            /// True only when ValueFormat replaced VerifyValue with the status notice. The
            /// SettingValue side is always given false.
            /// </summary>
            public bool VerifyValueAvailable        { get; set; }
            /// <summary>
            /// Per-row match result, computed from the unformatted values before any notice
            /// replaces them.
            /// </summary>
            public bool VerifyFlag                  { get; set; }
            public bool BorderFlag                  { get; set; }
            public int TitleFlag                    { get; set; }
            public bool IntFlag                     { get; set; }
        }

        #endregion

        /// <summary>
        /// InitializeComponent creates the named controls that the handlers use. No data is read
        /// until Page_Loaded or GetVerifyResult runs.
        /// </summary>
        public P4001SettingList()
        {
            InitializeComponent();
        }

        /// <summary>パターンチェック画面のデータ検証結果を返す</summary>
        public bool GetVerifyResult()
        {
            // Each call rebuilds VerifyListData from SettingDataXml, rebinds lstVerifyCommon and
            // returns the overall match. Page_Loaded also builds the list in comparison mode and
            // discards its result, so calling this after load builds it a second time with the
            // same outcome.
            return SetVerifyListData();
        }

        /// <summary> 一覧表示用データを作成 </summary>
        private void SetSettingListData()
        {
            // コンテンツのセッティングデータ種別
            SettingDataType settingDataType;

            // DisplayContentによって参照するセッティングを切り替える
            if (this.DisplayContent == DisplayContents.NowData)
            {
                // NowData reads the current-data snapshot, DataNow.
                settingDataType = SettingDataType.DataNow;
            }
            else if (this.DisplayContent == DisplayContents.LightCurtainData ||
                     this.DisplayContent == DisplayContents.FileData)
            {
                // LightCurtainData and FileData share the DataRead snapshot; only the header text
                // differs between them.
                settingDataType = SettingDataType.DataRead;
            }
            else
            {
                // IF, or any unlisted value, throws before any row is created, so a single list
                // cannot be shown for IF.
                throw new Exception();
            }

            // 設定データ取得
            ConfigInfo configInfo           = SettingDataXml.GetConfigInfo(settingDataType);    // セッティング
            // Every section reads from the same settingDataType, so all rows describe one
            // snapshot. The method appends rows in display order: cable block, global muting,
            // interlock and monitor, then one group per ConfigInfo entry. Finally it stripes the
            // rows and binds them.
            MutingInfo mutingInfo           = SettingDataXml.GetMutingInfo(settingDataType);    // ミューティング     
            BlankingInfo blankingInfo       = SettingDataXml.GetBlankingInfo(settingDataType);  // ブランキングエリア
            CableInfo cableInfo             = SettingDataXml.GetCableInfo(settingDataType);     // ケーブル
            // Looks up the cable definition by cableInfo.CableId. Name, polarity, synchro, core
            // counts and wire functions come from this definition, while the auxiliary output
            // names come from cableInfo itself.
            CableSetting cableData          = CableSettingXml.GetCableSettingOf(cableInfo.CableId);//ケーブルデータ
            InterlockInfo interlockInfo     = SettingDataXml.GetInterlockInfo(settingDataType); // インターロック
            MonitorInfo monitorInfo         = SettingDataXml.GetMonitorInfo(settingDataType);   // モニター出力
            LampInfo lampInfo               = SettingDataXml.GetLampInfo(settingDataType);      // ランプ

            // 一覧表示用データのリスト生成
            SettingDataList = new ObservableCollection<SettingListCommonData>();

            //コンボ変換用
            string valueName = string.Empty;

            //状態管理用フラグ
            bool normalItemFlag = false;    //装飾を行わないアイテム
            // Decides whether a B⇒A area row gets the bottom border closing the muting part of a
            // group. It is reset for each group before use.
            bool amendFlag      = false;    //下線表示用

            //**********************************************************************
            //ケーブル
            //**********************************************************************

            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00650,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            // Two titled, bordered heading rows open the cable block before its value rows.
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00610,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            // ケーブルの種類
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "MutingMode"),
                SettingValue = cableData.Name.ToString()
            });

            // 極性
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "Polarity"),
                SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                        "Polarity",
                                                        ((int)cableData.Polarity).ToString()),
                                           ConstUtil.TStruct.ConStatus.NonSetup)
            });

            // 光軸同期
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "Synchro"),
                SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                        "Synchro",
                                                        cableData.Synchro.ToString()),
                                           ConstUtil.TStruct.ConStatus.NonSetup)
            });

            // 投光器接続芯数
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ProjectorAxis"),
                SettingValue = ValueFormat(cableData.ProjectorCableCoreNum.ToString(), ConstUtil.TStruct.ConStatus.NonSetup)
            });

            // 受光器接続芯数
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ReceiverAxis"),
                SettingValue = ValueFormat(cableData.ReceiverCableCoreNum.ToString(), ConstUtil.TStruct.ConStatus.NonSetup)
            });

            // 投光補助出力
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ProjectorAssist"),
                SettingValue = ValueFormat(cableInfo.ProjectorAuxName, out normalItemFlag,
                                           ConstUtil.TStruct.ConStatus.FirmUpdata),
                SettingValueAvailable = normalItemFlag
            });

            // 受光補助出力
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ReceiverAssist"),
                SettingValue = ValueFormat(cableInfo.ReceiverAuxName, out normalItemFlag,
                                           ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });

            // 投光制御数
            for (int function = START_FUNCTION_NO_TOKO; function < START_FUNCTION_NO_TOKO + MAX_FUNCTION_COUNT_TOKO; function++)
            {
                // ITEM基板の実装有無に従う
                if (cableData.ProjectorWireSettings[function].FunctionVisible == true)
                {
                    // A visible slot shows its wire function name. For example, index 8 is
                    // labelled 8 - 6 + 1 = 3. ValueFormat is given FirmUpdata, so when ConStatus
                    // is FirmUpdata the notice replaces the name.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                      "ProjectorGridFunctionCode"),
                                                      (function - START_FUNCTION_NO_TOKO + 1)),
                        SettingValue = ValueFormat(cableData.ProjectorWireSettings[function].FunctionName, out normalItemFlag,
                                                   ConstUtil.TStruct.ConStatus.FirmUpdata),
                        SettingValueAvailable = normalItemFlag
                    });
                }
                else
                {
                    // A slot whose FunctionVisible is false still produces a labelled row, so the
                    // projector part always has six rows. Its null value becomes the
                    // CM4001_00_00999 placeholder unless ConStatus is FirmUpdata, which yields the
                    // notice.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                      "ProjectorGridFunctionCode"),
                                                      (function - START_FUNCTION_NO_TOKO + 1)),
                        SettingValue = ValueFormat(null, out normalItemFlag, ConstUtil.TStruct.ConStatus.FirmUpdata),
                        SettingValueAvailable = normalItemFlag
                    });
                }
            }

            // 受光制御数
            for (int function = START_FUNCTION_NO_JUKO; function < START_FUNCTION_NO_JUKO + MAX_FUNCTION_COUNT_JUKO; function++)
            {
                // ITEM基板の実装有無に従う
                if (cableData.ReceiverWireSettings[function].FunctionVisible == true)
                {
                    // A visible receiver slot shows its function name and is checked against
                    // FirmUpdata. The hidden branch below checks FuncSetup, so whether a row gets
                    // the notice depends on both ConStatus and FunctionVisible.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                      "ReceiverGridFunctionCode"),
                                                      (function - START_FUNCTION_NO_JUKO + 1)),
                        SettingValue = ValueFormat(cableData.ReceiverWireSettings[function].FunctionName, out normalItemFlag,
                                                   ConstUtil.TStruct.ConStatus.FirmUpdata),
                        SettingValueAvailable = normalItemFlag,
                    });
                }
                else
                {
                    // A hidden receiver slot passes null, which becomes the placeholder unless
                    // ConStatus is FuncSetup.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                      "ReceiverGridFunctionCode"),
                                                      (function - START_FUNCTION_NO_JUKO + 1)),
                        SettingValue = ValueFormat(null, out normalItemFlag, ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag
                    });
                }
            }
            // Closes the cable block by bordering whichever row came last, which is always the
            // fifth receiver slot whether or not it was visible.
            SettingDataList[SettingDataList.Count - 1].BorderFlag = true;

            //**********************************************************************
            //ミューティング
            //**********************************************************************
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00600,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            // 断線検出
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                               "BreakWireDetection"),
                SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                       "BreakWireDetection",
                                                       ((int)mutingInfo.BreakWireDetection).ToString()), out normalItemFlag,
                                           ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });


            // オーバーライド設定
            valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                    "OverrideSetting",
                                                    ((int)mutingInfo.OverrideSetting).ToString());
            // valueName keeps the mapped override-setting text for the following time row. For
            // example, code 0 maps to CM4001_00_00500; GetDisplaySettingValue then returns an
            // empty time, and ValueFormat shows the placeholder instead of a number of seconds.
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                               "OverrideSetting"),
                SettingValue = ValueFormat(valueName, out normalItemFlag,
                                           ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });

            // オーバーライド時間
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                               "OverrideTime"),
                SettingValue = ValueFormat
                (
                    GetDisplaySettingValue(valueName, mutingInfo.OverrideTime.ToString()),
                    UnitType.Second,
                    out normalItemFlag,
                    ConstUtil.TStruct.ConStatus.FuncSetup
                ),
                SettingValueAvailable = normalItemFlag,
                BorderFlag = true
            });

           

            //**********************************************************************
            //インターロック
            //**********************************************************************
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00620,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            // インターロックセット
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                               "Set"),
                SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                                       "Set",
                                                       ((int)interlockInfo.LockSet).ToString()), out normalItemFlag,
                                           ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });

            // インターロック条件
            string interlockSet = GetDisplaySettingValue(interlockInfo);
            // The condition code comes from GetDisplaySettingValue: "3" when LockSet is
            // Invalidity, otherwise the numeric LockJoken. "Lock" maps 0 to 2 to their own texts
            // and 3 to CM4001_00_00500.
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                               "Lock"),
                SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                                       "Lock",
                                                       interlockSet), out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });

            //**********************************************************************
            //モニター
            //**********************************************************************

            // 単独光軸
            valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor,
                                                    "SingleList",
                                                    ((int)monitorInfo.EdmSetting).ToString());
            // valueName keeps the mapped EdmSetting text so the lag row can be blanked. For
            // example, code 0 maps to CM4001_00_00500, which hides the lag value.
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor,
                                               "SingleList"),
                SettingValue = ValueFormat(valueName, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                SettingValueAvailable = normalItemFlag
            });

            // ラグ許容時間
            double valueDouble = monitorInfo.LagAllow * 10;     // 表示単位に変換
            // LagAllow is multiplied by ten before display; for example, 3 becomes "30" followed
            // by the CM4001_00_00910 suffix. This row also closes the monitor block with a border.
            SettingDataList.Add(new SettingListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor,
                                               "LagAllow"),
                SettingValue = ValueFormat(
                                            GetDisplaySettingValue(valueName, valueDouble.ToString()),
                                            UnitType.MilliSecond, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup
                                        ),
                SettingValueAvailable = normalItemFlag,
                BorderFlag = true
            });

            // One group of rows per ConfigInfo entry. The same index is used on the muting,
            // blanking and lamp Settings lists, so each of them must have at least as many entries
            // as configInfo.Settings.
            for (int i = 0; i < configInfo.Settings.Count; i++)
            {
                // 状態管理用
                bool classificationFlag = false;

                // 設定データ
                ConfigSetting configData            = configInfo.Settings[i];
                MutingSetting mutingData            = mutingInfo.Settings[i];
                BlankingSetting blankingData        = blankingInfo.Settings[i];
                LampSetting lampData                = lampInfo.Settings[i];     // ソート済みデータで判断させる

                // Both lamp lists are replaced by their LampSort result before display, so the
                // lamp text follows that order rather than the stored one.
                lampData.Projector = LightCurtainUtil.LampSort(lampData.Projector);
                lampData.Receiver = LightCurtainUtil.LampSort(lampData.Receiver);

                //**********************************************************************
                //小分類　グループ
                //**********************************************************************
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM4001_00_20010 + (i + 1),
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                // パートNo.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.PartNo,
                                                   "PartNo"),
                    SettingValue = ValueFormat(configData.PartNo.ToString(),
                                               ConstUtil.TStruct.ConStatus.NonSetup),
                    BorderFlag = true
                });

                //------------------------------------------------
                //ミューティング
                //------------------------------------------------
                //小項目行
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory =Common.Properties.Resources.CM4001_00_00600,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //ミューティング方式
                valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                       "MutingMode",
                                                       ((int)mutingData.MutingMode).ToString());
                // Muting modes 0 to 4 map to five texts. Any other code maps to an empty string,
                // which ValueFormat turns into the placeholder.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "MutingMode"),
                    SettingValue = ValueFormat(valueName, 
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                //マージン時間（下限）
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "TimeMarginMin"),
                    SettingValue = ValueFormat(mutingData.MutingInputTimeMin.ToString(),
                                               UnitType.Second,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                //マージン時間（上限）
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "TimeMarginMax"),
                    SettingValue = ValueFormat(mutingData.MutingInputTimeMax.ToString(),
                                               UnitType.Second,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                // 最大時間
                if (mutingData.MutingMaxTime == 0xffff)
                {
                    // A maximum time of 0xffff is shown as the CM4001_00_00920 text instead of a
                    // number.
                    valueName = Common.Properties.Resources.CM4001_00_00920;
                }
                else
                {
                    // Any other maximum time is shown as its number, and ValueFormat adds the
                    // seconds suffix.
                    valueName = mutingData.MutingMaxTime.ToString();
                }

                // With UnitType.Second, the CM4001_00_00920 text is passed through without a
                // suffix when it equals one of that resource's comma-separated entries; a plain
                // number always gets the suffix.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "MaximTime"),
                    SettingValue = ValueFormat(valueName,
                                               UnitType.Second,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                //退出時のみミューティング
                valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                       "ExitOnlySetting",
                                                       ((int)mutingData.ExitOnlySetting).ToString());
                // valueName keeps the exit-only setting text so the exit-only time row can be
                // blanked by GetDisplaySettingValue when that text is CM4001_00_00500.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "ExitOnlySetting"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),

                    SettingValueAvailable = normalItemFlag
                });

                //退出時のみミューティング設定の表示
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "ExitOnlyTime"),
                    SettingValue = ValueFormat(
                        GetDisplaySettingValue(valueName,
                                                mutingData.ExitOnlyTime.ToString()),
                        UnitType.Second,
                        out normalItemFlag,
                        ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                // ミューティング光軸入力順制限
                valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                       "InputOrder",
                                                       ((int)mutingData.InputOrder).ToString());
                // Input order codes 0, 1 and 2 each map to a text; other codes produce the
                // placeholder.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "InputOrder"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                //スポット出力有効・無効の表示
                valueName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                       "OutputSetting",
                                                       ((int)mutingData.SensorType).ToString());
                // Spot output reads the SensorType code through the "OutputSetting" mapping, where
                // only 0 and 1 are named.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "OutputSetting"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag
                });

                //ミューティングエリアＡ⇒Ｂ
                //大分類行
                valueName = string.Empty;
                // The first A⇒B area goes on the labelled row. A second area sets
                // classificationFlag, which becomes NewLineFlag so the printed value starts on its
                // own line. With no areas the row shows the placeholder.
                if (mutingData.AreaAtoB.Count > 0)
                {
                    // AreaValueFormat shows a single number when start equals end, otherwise
                    // start, separator and end.
                    valueName = AreaValueFormat(mutingData.AreaAtoB[0].Start.ToString(),
                                                mutingData.AreaAtoB[0].End.ToString());
                    if (mutingData.AreaAtoB.Count > 1)
                    {
                        //段落での改行チェック
                        classificationFlag = true;
                    }
                }
                // This labelled row carries NewLineFlag only when continuation rows follow it.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "MutingArea"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    NewLineFlag = classificationFlag
                });

                //エリアA⇒Bの数が１以上数分ループ
                for (int numArea = 1; mutingData.AreaAtoB.Count > numArea; numArea++)
                {
                    //最終行
                    if (numArea == mutingData.AreaAtoB.Count - 1)
                    {
                        // The last continuation row clears NewLineFlag so the printed block ends
                        // its line. For example, with three areas the flags run true, true, false
                        // across the labelled row and the two continuation rows.
                        classificationFlag = false;
                    }

                    //2行目以降
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SettingValue = ValueFormat(AreaValueFormat(mutingData.AreaAtoB[numArea].Start.ToString(),
                                                                   mutingData.AreaAtoB[numArea].End.ToString()), out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        NewLineFlag = classificationFlag
                    });
                }

                //ミューティングエリアＢ⇒Ａ
                //大分類行
                valueName = string.Empty;
                // Flags are reset for B⇒A because classificationFlag may still be true from the
                // A⇒B loop when that list had a single extra area.
                amendFlag = false;
                classificationFlag = false;
                if (mutingData.AreaBtoA.Count > 0)
                {
                    valueName = AreaValueFormat(mutingData.AreaBtoA[0].Start.ToString(),
                                                mutingData.AreaBtoA[0].End.ToString());
                    if (mutingData.AreaBtoA.Count > 1)
                    {
                        //段落での改行チェック
                        classificationFlag = true;
                    }
                }
                // With zero or one B⇒A area the labelled row itself closes the muting part with a
                // border; with more, the border moves to the last continuation row.
                if (!(mutingData.AreaBtoA.Count > 1))
                {
                    amendFlag = true;//下線
                }

                // The labelled B⇒A row, bordered only when no continuation rows follow it.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                   "AreaBtoA"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    BorderFlag = amendFlag,
                    NewLineFlag = classificationFlag
                });

                //エリアB⇒Aの数が１以上数分ループ
                for (int numArea = 1; mutingData.AreaBtoA.Count > numArea; numArea++)
                {
                    //最終行
                    if (mutingData.AreaBtoA.Count - 1 == numArea)
                    {
                        // The final continuation row both closes the block with a border and
                        // clears the line-break flag, mirroring the A⇒B handling.
                        amendFlag = true;//下線
                        classificationFlag = false;
                    }
                    //2行目以降
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SettingValue = ValueFormat(AreaValueFormat(mutingData.AreaBtoA[numArea].Start.ToString(),
                                                                   mutingData.AreaBtoA[numArea].End.ToString()), out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        BorderFlag = amendFlag,//下線
                        NewLineFlag = classificationFlag
                    });
                }

                //------------------------------------------------
                //ブランキング
                //------------------------------------------------
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02011,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //固定ブランキングエリアの表示
                //大分類行
                valueName = string.Empty;
                // Cleared here so a flag left over from the muting areas cannot leak into the
                // fixed blanking rows.
                classificationFlag = false;
                // The first fixed blanking area is shown on the labelled row, or the placeholder
                // when the list is empty.
                if (blankingData.FixBlankingAreaList.Count > 0)
                {
                    valueName = AreaValueFormat(blankingData.FixBlankingAreaList[0].StartBeamAxis.ToString(),
                                                blankingData.FixBlankingAreaList[0].EndBeamAxis.ToString());
                    if (blankingData.FixBlankingAreaList.Count > 1)
                    {
                        //段落での改行チェック
                        classificationFlag = true;
                    }
                }
                // The labelled fixed-area row; it breaks its printed line only when more areas
                // follow.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                   "FixArea"),
                    SettingValue = ValueFormat(valueName,
                                               out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    NewLineFlag = classificationFlag
                });

                //固定ブランキングエリアの表示の数が１以上数分ループ
                for (int numArea = 1; blankingData.FixBlankingAreaList.Count > numArea; numArea++)
                {
                    //最終行
                    if (numArea == blankingData.FixBlankingAreaList.Count - 1)
                    {
                        // The last extra area ends its printed line.
                        classificationFlag = false;
                    }

                    //2行目以降
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SettingValue = ValueFormat(AreaValueFormat(blankingData.FixBlankingAreaList[numArea].StartBeamAxis.ToString(),
                                                                   blankingData.FixBlankingAreaList[numArea].EndBeamAxis.ToString()), out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        NewLineFlag = classificationFlag
                    });
                }
                // The border goes on whichever row is last: the labelled row when there are zero
                // or one areas, otherwise the final continuation row.
                SettingDataList[SettingDataList.Count - 1].BorderFlag = true;

                //------------------------------------------------
                //浮動ブランキング
                //------------------------------------------------
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02012,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //両端ブランキングを表示
                valueName = string.Empty;
                // The both-ends code is read only when at least one floating area exists.
                // Otherwise the empty string maps to an empty name, which ValueFormat shows as the
                // placeholder.
                if (blankingData.FloatingArea.Count > 0)
                {
                    // Stored as text and mapped by GetValueName's "BeamBothEnds" entries, which
                    // know only "0" and "1".
                    valueName = blankingData.UseBothEnds.ToString();
                }
                // Both-ends row; borders stay off until the end of the floating section.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                   "BeamBothEnds"),
                    SettingValue = ValueFormat(GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                            "BeamBothEnds",
                                                            valueName), out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    BorderFlag = false
                });

                //浮動ブランキングエリア１を表示
                valueName = string.Empty;
                if (blankingData.FloatingArea.Count > 0)
                {
                    // The first floating area's range is run through ValueFormat here and again
                    // when the row is added. When ConStatus is FuncSetup, both calls produce the
                    // notice.
                    valueName = ValueFormat(AreaValueFormat(blankingData.FloatingArea[0].StartBeamAxis.ToString(),
                                                            blankingData.FloatingArea[0].EndBeamAxis.ToString()),
                                                            ConstUtil.TStruct.ConStatus.FuncSetup);
                }
                // The label is formatted with string.Empty, so any placeholder in CM4001_00_00350
                // is filled with nothing; the second area uses 2 instead.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                                                "FloatingArea"),
                                                                                string.Empty),
                    SettingValue = ValueFormat(valueName, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    BorderFlag = false
                });

                // Minimum beam axis of the first floating area, or empty when there is none.
                valueName = string.Empty;
                if (blankingData.FloatingArea.Count > 0)
                {
                    valueName = blankingData.FloatingArea[0].MinBeamAxis.ToString();
                }
                // Minimum and maximum rows are given TitleFlag majorItem, so they are styled apart
                // from plain value rows.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                   "MinBeamAxis"),
                    SettingValue = ValueFormat(valueName, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    BorderFlag = false,
                    TitleFlag = (int)TitleBackGround.majorItem
                });

                // Maximum beam axis of the first floating area, or empty when there is none.
                valueName = string.Empty;
                if (blankingData.FloatingArea.Count > 0)
                {
                    valueName = blankingData.FloatingArea[0].MaxBeamAxis.ToString();
                }
                // Maximum-axis row for the first floating area.
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                   "MaxBeamAxis"),
                    SettingValue = ValueFormat(valueName, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                    SettingValueAvailable = normalItemFlag,
                    BorderFlag = false,
                    TitleFlag = (int)TitleBackGround.majorItem
                });

                //浮動ブランキングエリアを2つ以上表示
                if (blankingData.FloatingArea.Count > 1)
                {
                    // Only reached when there are at least two floating areas, so index 1 exists.
                    valueName = string.Empty;
                    if (blankingData.FloatingArea.Count > 0)
                    {
                        // The second range is pre-formatted with FuncSetup status, as for the
                        // first area.
                        valueName = ValueFormat(
                            AreaValueFormat(blankingData.FloatingArea[1].StartBeamAxis.ToString(),
                                            blankingData.FloatingArea[1].EndBeamAxis.ToString()),
                                            ConstUtil.TStruct.ConStatus.FuncSetup);
                    }
                    // The second area's label passes 2 into the CM4001_00_00350 format.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                                                "FloatingArea"),
                                                                                2),
                        SettingValue = ValueFormat(valueName, out normalItemFlag,
                                                   ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        BorderFlag = false
                    });

                    // Minimum beam axis for the second area, labelled with 2.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                                                    "MinBeamAxis"),
                                                                                    2),
                        SettingValue = ValueFormat(blankingData.FloatingArea[1].MinBeamAxis.ToString(), out normalItemFlag,
                                                   ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        BorderFlag = false,
                        TitleFlag = (int)TitleBackGround.majorItem
                    });

                    // Maximum beam axis for the second area, labelled with 2.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking,
                                                                                    "MaxBeamAxis"),
                                                                                    2),
                        SettingValue = ValueFormat(blankingData.FloatingArea[1].MaxBeamAxis.ToString(), out normalItemFlag,
                                                   ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag,
                        BorderFlag = false,
                        TitleFlag = (int)TitleBackGround.majorItem
                    });
                }
                // Closes the floating blanking section on its last row, the first or second area's
                // maximum-axis row.
                SettingDataList[SettingDataList.Count - 1].BorderFlag = true;

                //------------------------------------------------
                //ランプ
                //------------------------------------------------
                SettingDataList.Add(new SettingListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02000,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem,
                });

                // 状態変数
                string stateName = string.Empty;
                // These hold the mapped state, color and light texts of the lamp entry being read.
                string colorName = string.Empty;
                string lightName = string.Empty;

                // 投光器チェック
                if (ConStatus == ConstUtil.TStruct.ConStatus.FuncSetup)
                {
                    // 表示レベル
                    string dispLevel = string.Empty;

                    // Projector lamps are listed only when ConStatus is FuncSetup. Each entry
                    // becomes "state, color, light", and entries are joined with CRLF into a
                    // single cell.
                    foreach (LampDetail teiko in lampData.Projector)
                    {
                        // 状態
                        stateName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "State",
                                           teiko.State.ToString());
                        // 色
                        colorName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "Color",
                                           teiko.Color.ToString());

                        // ライト
                        lightName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "Light",
                                           teiko.Light.ToString());

                        // A separator is added only before the second and later entries, so the
                        // text never starts with a line break.
                        if (dispLevel != string.Empty)
                        {
                            dispLevel += "\r\n";
                        }
                        // For example, two lamp entries give "S1, C1, L1" CRLF "S2, C2, L2".
                        // GetPrintData later splits this back into one bracketed line per entry.
                        dispLevel = dispLevel + stateName + ", " + colorName + ", " + lightName;
                    }
                    // This branch runs only when ConStatus is FuncSetup, and ValueFormat is given
                    // FirmUpdata, so the lamp text is never replaced and SettingValueAvailable
                    // stays false. An empty lamp list shows the placeholder.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                       "Projector"),
                        SettingValue = ValueFormat(dispLevel, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FirmUpdata),
                        SettingValueAvailable = normalItemFlag
                    });
                }
                else if (ConStatus == ConstUtil.TStruct.ConStatus.FirmUpdata || ConStatus == ConstUtil.TStruct.ConStatus.DataSetup)
                {
                    // 受光器

                    // 表示レベル
                    string DispLevel = string.Empty;

                    // Receiver lamps are listed when ConStatus is FirmUpdata or DataSetup; any
                    // other status adds no lamp value row, only the heading.
                    foreach (LampDetail jyuko in lampData.Receiver)
                    {
                        // 状態
                        stateName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "State",
                                           jyuko.State.ToString());
                        // 色
                        colorName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "Color",
                                           jyuko.Color.ToString());

                        // ライト
                        lightName = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                           "Light",
                                           jyuko.Light.ToString());

                        // As for the projector, entries are separated by CRLF only between them.
                        if (DispLevel != string.Empty)
                        {
                            DispLevel += "\r\n";
                        }

                        // Each receiver entry adds "state, color, light" to the cell text.
                        DispLevel = DispLevel + stateName + ", " + colorName + ", " + lightName;
                    }
                    // ValueFormat is given FuncSetup while ConStatus here is FirmUpdata or
                    // DataSetup, so the two never match and the lamp text is always shown.
                    SettingDataList.Add(new SettingListCommonData()
                    {
                        SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                       "Receiver"),
                        SettingValue = ValueFormat(DispLevel, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FuncSetup),
                        SettingValueAvailable = normalItemFlag
                    });
                }
                // Borders the group's last row: the lamp value row, or the lamp heading when
                // ConStatus selects neither lamp list.
                if (SettingDataList.Count > 0)
                {
                    SettingDataList[SettingDataList.Count - 1].BorderFlag = true;
                }
            }

            //装飾用データを入れる
            int count = 1;
            // Striping runs after every row exists, so positions are final. Counting from 1, rows
            // 1, 3 and 5 get IntFlag true and rows 2 and 4 get false.
            foreach (SettingListCommonData data in SettingDataList)
            {
                if (count % 2 == 0)
                {
                    data.IntFlag = false;
                }
                else
                {
                    data.IntFlag = true;
                }
                count++;
            }

            //表示
            lstSettingCommon.ItemsSource = SettingDataList;
        }

        /// <summary>データを検証して結果を一覧に表示する</summary>
        /// <returns>検証の結果 (TRUE:一致、FALSE:不一致)</returns>
        private bool SetVerifyListData()
        {
            // 検証OKフラグ
            bool verifyOk = true;

            // グループフラグ
            bool groupFlag = true;

            // コレクション アイテムの編集機能
            CollectionViewSource cvs = new CollectionViewSource();

            // 一覧表示用データ
            VerifyListData = new ObservableCollection<VerifyListCommonData>();

            // 値格納変数
            string val1 = string.Empty;
            // val1 always holds the DataNow side and val2 the ReadFile side of the item being
            // compared; both are reassigned for every item.
            string val2 = string.Empty;

            // 状態管理フラグ(数値以外を含むフラグ)
            bool normalItemFlag = false;

            // 状態管理フラグ
            bool amendFlag = false;

            //一致不一致
            int IntFlag = 0;

            // ループ回数
            int loopCount = 0;

            //*************************************************************************
            //設定データ取得
            //*************************************************************************
            // セッティング
            MutingInfo OldMutingInfo    = SettingDataXml.GetMutingInfo(SettingDataType.DataNow);                  //旧　教示・ファイル
            // The comparison always reads DataNow against ReadFile, whatever DisplayContent says.
            // Every comparison clears verifyOk when it fails, and nothing ever sets it back to
            // true, so the returned result is the AND of all rows.
            MutingInfo MutingInfo       = SettingDataXml.GetMutingInfo(SettingDataType.ReadFile);     //新　ミューティング
            //ケーブル
            CableInfo OldCableInfo      = SettingDataXml.GetCableInfo(SettingDataType.DataNow);    //旧　教示・ファイル
            // Both cable records are read so that each cable row compares the two definitions
            // found by their own CableId.
            CableInfo CableInfo         = SettingDataXml.GetCableInfo(SettingDataType.ReadFile);  //新　ケーブル
            //ケーブルデータ
            CableSetting OldCableData   = CableSettingXml.GetCableSettingOf(OldCableInfo.CableId);//旧　教示・ファイル
            // Cable names, polarity, synchro, core counts, aux outputs and wire functions are all
            // compared from these two definitions.
            CableSetting CableData      = CableSettingXml.GetCableSettingOf(CableInfo.CableId);//新　ケーブル
            //インターロック
            InterlockInfo OldInterlockInfo
                                        = SettingDataXml.GetInterlockInfo(SettingDataType.DataNow);//旧　教示・ファイル
            // Interlock data for both sides feeds the set and condition rows.
            InterlockInfo InterlockInfo = SettingDataXml.GetInterlockInfo(SettingDataType.ReadFile);//新　インターロック
            // モニター出力
            MonitorInfo OldMonitorInfo
                                        = SettingDataXml.GetMonitorInfo(SettingDataType.DataNow); // 教示・ファイル
            // Monitor data for both sides feeds the single-axis and lag rows.
            MonitorInfo monitorInfo     = SettingDataXml.GetMonitorInfo(SettingDataType.ReadFile); //ファイル

            //************************************************************
            //グループ
            //************************************************************
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00650,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            //ケーブル
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00610,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            //ケーブルの種別
            val1 = OldCableData.Name.ToString();
            // Cable names are compared as plain text, before any formatting.
            val2 = CableData.Name.ToString();

            // VerifyValues works on the raw strings, so the placeholder or notice that ValueFormat
            // may put in either cell never affects the match. This row formats both sides with
            // NonSetup.
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "MutingMode"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                SettingValueAvailable = false,
                VerifyValueAvailable = false,
            });

            //極性
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                        "Polarity",
                                        ((int)OldCableData.Polarity).ToString());
            // Polarity codes are mapped to names before comparison. A code outside 0, 1 and 3 maps
            // to an empty string, and two such codes compare as equal.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                        "Polarity",
                                        ((int)CableData.Polarity).ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "Polarity"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                SettingValueAvailable = false,
                VerifyValueAvailable = false,
            });

            //光軸同期
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                "Synchro",
                                OldCableData.Synchro.ToString());
            // Synchro codes 0 and 1 are mapped on both sides, then compared by name.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                "Synchro",
                                CableData.Synchro.ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "Synchro"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                SettingValueAvailable = false,
                VerifyValueAvailable = false,
            });

            //投光器接続芯数
            val1 = OldCableData.ProjectorCableCoreNum.ToString();
            // Projector core counts are compared as their decimal strings.
            val2 = CableData.ProjectorCableCoreNum.ToString();
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ProjectorAxis"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = false,
            });

            //受光器接続芯数
            val1 = OldCableData.ReceiverCableCoreNum.ToString();
            val2 = CableData.ReceiverCableCoreNum.ToString();
            // Receiver core counts are compared inline, which has the same effect as VerifyValues:
            // a row mismatch and verifyOk cleared.
            groupFlag = true;
            if (val1 != val2)
            {
                groupFlag = false;
                verifyOk = false;
            }
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ReceiverAxis"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyFlag = groupFlag,

                SettingValueAvailable = false,
                VerifyValueAvailable = false,
            });

            //投光補助出力
            val1 = string.Empty;
            val2 = string.Empty;

            // Each side finds its aux output name by matching the chosen AuxId against each
            // output's No. The first match wins, and no match leaves the name empty.
            if (!string.IsNullOrEmpty(OldCableInfo.ProjectorAuxId.ToString()))
            {
                foreach (AuxOutput AuxOld in OldCableData.ProjectorAuxOutputs)
                {
                    // 補助出力IDと一致なら名前を保存
                    if (OldCableInfo.ProjectorAuxId == AuxOld.No)
                    {
                        // The name of the matching projector aux output on the DataNow side.
                        val1 = AuxOld.Name;
                        break;
                    }
                }
            }

            // The ReadFile side is looked up the same way in its own cable definition.
            if (!string.IsNullOrEmpty(CableInfo.ProjectorAuxId.ToString()))
            {
                foreach (AuxOutput Aux in CableData.ProjectorAuxOutputs)
                {
                    // 補助出力IDと一致なら名前を保存
                    if (CableInfo.ProjectorAuxId == Aux.No)
                    {
                        // The name of the matching projector aux output on the ReadFile side.
                        val2 = Aux.Name;
                        break;
                    }
                }
            }

            // Only the ReadFile cell is checked against a status (FirmUpdata), so only
            // VerifyValueAvailable can become true here.
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ProjectorAssist"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FirmUpdata),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag,
            });

            //受光補助出力
            val1 = string.Empty;
            val2 = string.Empty;

            // Receiver aux names are looked up the same way from ReceiverAuxOutputs.
            if (!string.IsNullOrEmpty(OldCableInfo.ReceiverAuxId.ToString()))
            {
                foreach (AuxOutput AuxOld in OldCableData.ReceiverAuxOutputs)
                {
                    // 補助出力IDと一致なら名前を保存
                    if (OldCableInfo.ReceiverAuxId == AuxOld.No)
                    {
                        // The name of the matching receiver aux output on the DataNow side.
                        val1 = AuxOld.Name;
                        break;
                    }
                }
            }

            // The ReadFile receiver aux name comes from its own definition.
            if (!string.IsNullOrEmpty(CableInfo.ReceiverAuxId.ToString()))
            {
                foreach (AuxOutput Aux in CableData.ReceiverAuxOutputs)
                {
                    // 補助出力IDと一致なら名前を保存
                    if (CableInfo.ReceiverAuxId == Aux.No)
                    {
                        // The name of the matching receiver aux output on the ReadFile side.
                        val2 = Aux.Name;
                        break;
                    }
                }
            }

            // The ReadFile cell is checked against FuncSetup for the notice.
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable, "ReceiverAssist"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag,
            });

            // ITEM基板の実装有無に従う
            for (int functionTOKO = START_FUNCTION_NO_TOKO; functionTOKO < START_FUNCTION_NO_TOKO + MAX_FUNCTION_COUNT_TOKO; functionTOKO++)
            {
                // All six projector slots are compared by function name whether or not
                // FunctionVisible is set.
                val1 = OldCableData.ProjectorWireSettings[functionTOKO].FunctionName;
                val2 = CableData.ProjectorWireSettings[functionTOKO].FunctionName;

                // Labels here are numbered functionTOKO + 1, so the projector slots run 7 to 12 in
                // this list.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                    "ProjectorGridFunctionCode"),
                                                                    (functionTOKO + 1)),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                               ConstUtil.TStruct.ConStatus.FirmUpdata),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });
            }

            // Receiver slots 7 to 11 are compared by function name.
            for (int functionJUKO = START_FUNCTION_NO_JUKO; functionJUKO < START_FUNCTION_NO_JUKO + MAX_FUNCTION_COUNT_JUKO; functionJUKO++)
            {
                val1 = OldCableData.ReceiverWireSettings[functionJUKO].FunctionName;
                val2 = CableData.ReceiverWireSettings[functionJUKO].FunctionName;

                amendFlag = false;
                // Only the last receiver slot, index 7 + 5 - 1 = 11, is bordered, which closes the
                // cable block.
                if ((START_FUNCTION_NO_JUKO + MAX_FUNCTION_COUNT_JUKO - 1) == functionJUKO)
                {
                    amendFlag = true;
                }

                // Receiver labels here run from 8 to 12.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Cable,
                                                                    "ReceiverGridFunctionCode"),
                                                                    (functionJUKO + 1)),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                    BorderFlag = amendFlag,
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });
            }

            //************************************************************
            //ミューティング
            //************************************************************
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00600,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            //断線検出
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                        "BreakWireDetection",
                                        ((int)OldMutingInfo.BreakWireDetection).ToString());
            // Break-wire detection codes are mapped through the shared enabled and disabled texts
            // before comparison.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                        "BreakWireDetection",
                                        ((int)MutingInfo.BreakWireDetection).ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "BreakWireDetection"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag,
            });

            //オーバーライド設定
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                        "OverrideSetting",
                                        ((int)OldMutingInfo.OverrideSetting).ToString());
            // val1 and val2 keep the override setting names, because the time row uses them next.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                        "OverrideSetting",
                                        ((int)MutingInfo.OverrideSetting).ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "OverrideSetting"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag,
            });

            //オーバーライド時間
            val1 = GetDisplaySettingValue(val1, OldMutingInfo.OverrideTime.ToString());
            // When a side's setting name is CM4001_00_00500, its time becomes empty. If both sides
            // are set that way, the times compare as equal whatever is stored.
            val2 = GetDisplaySettingValue(val2, MutingInfo.OverrideTime.ToString());

            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "OverrideTime"),
                SettingValue = ValueFormat(val1, UnitType.Second, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, UnitType.Second, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag,
            });

           

            //************************************************************
            //インターロック
            //************************************************************
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = Common.Properties.Resources.CM4001_00_00620,
                BorderFlag = true,
                TitleFlag = (int)TitleBackGround.minorItem
            });

            //インターロックセット
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                        "Set",
                                        ((int)OldInterlockInfo.LockSet).ToString());
            // Interlock set codes 0, 1 and 3 are mapped on both sides.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                        "Set",
                                        ((int)InterlockInfo.LockSet).ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock, "Set"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag
            });

            // インターロック条件
            string oldInterlockSet = GetDisplaySettingValue(OldInterlockInfo);
            // Each side's condition code is derived the same way: "3" for Invalidity, otherwise
            // its LockJoken number.
            string Interlockset = GetDisplaySettingValue(InterlockInfo);

            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                       "Lock",
                                       oldInterlockSet);

            // The ReadFile condition code is mapped through the same "Lock" table.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock,
                                       "Lock",
                                       Interlockset);


            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Interlock, "Lock"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag
            });

            //************************************************************
            //モニター出力
            //************************************************************

            // 単独光軸
            val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor,
                                        "SingleList",
                                        ((int)OldMonitorInfo.EdmSetting).ToString());
            // The single-axis setting names are kept in val1 and val2 so that lag can be blanked
            // next.
            val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor,
                                        "SingleList",
                                        ((int)monitorInfo.EdmSetting).ToString());
            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor, "SingleList"),
                SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag
            });

            // ラグ許容時間
            double oldValueDouble = OldMonitorInfo.LagAllow * 10;   // 表示単位に変換
            // For example, a DataNow LagAllow of 3 gives "30", unless that side's single-axis name
            // is CM4001_00_00500, which blanks it.
            val1 = GetDisplaySettingValue(val1, oldValueDouble.ToString());

            double valueDouble = monitorInfo.LagAllow * 10;   // 表示単位に変換
            val2 = GetDisplaySettingValue(val2, valueDouble.ToString());
            // This reset is immediately replaced by ValueFormat's out value.
            normalItemFlag = false;//下線表示

            VerifyListData.Add(new VerifyListCommonData()
            {
                SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Monitor, "LagAllow"),
                SettingValue = ValueFormat(val1, UnitType.MilliSecond, ConstUtil.TStruct.ConStatus.NonSetup),
                VerifyValue = ValueFormat(val2, UnitType.MilliSecond, out normalItemFlag,
                                            ConstUtil.TStruct.ConStatus.FuncSetup),
                VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                BorderFlag = true,
                SettingValueAvailable = false,
                VerifyValueAvailable = normalItemFlag
            });


            // 現在データとファイルデータの個数で 小さい方を参照する
            int configPlacer = SettingDataXml.GetConfigInfo(SettingDataType.DataNow).Settings.Count;
            // Only the groups present on both sides are compared: 3 DataNow groups against 2
            // ReadFile groups gives 2.
            int configOld = SettingDataXml.GetConfigInfo(SettingDataType.ReadFile).Settings.Count;
            // Groups beyond the shorter count are neither listed nor compared, so a different
            // group count alone leaves verifyOk unchanged.
            int configCount = (configPlacer > configOld) ? configOld : configPlacer;

            // Each group compares part number, muting, blanking and lamps, with val1 from DataNow
            // and val2 from ReadFile.
            for (int i = 0; i < (int)configCount; i++)
            {
                // 状態管理用
                bool classificationFlag = false;

                // 現在データ
                ConfigSetting configDataPlacer = SettingDataXml.GetConfigInfo(SettingDataType.DataNow).Settings[(int)i];
                // The info objects are fetched again through SettingDataXml on every pass, for
                // both sides.
                MutingSetting mutingDataPlacer = SettingDataXml.GetMutingInfo(SettingDataType.DataNow).Settings[(int)i];
                BlankingSetting blankingDataPlacer = SettingDataXml.GetBlankingInfo(SettingDataType.DataNow).Settings[(int)i];
                LampSetting lampDataPlacer = SettingDataXml.GetLampInfo(SettingDataType.DataNow).Settings[(int)i];

                // Both sides' lamp lists are sorted with LampSort before comparison, so entries
                // are paired by position after sorting.
                lampDataPlacer.Projector = LightCurtainUtil.LampSort(lampDataPlacer.Projector);
                lampDataPlacer.Receiver = LightCurtainUtil.LampSort(lampDataPlacer.Receiver);

                // ファイルデータ
                ConfigSetting configDataOld = SettingDataXml.GetConfigInfo(SettingDataType.ReadFile).Settings[(int)i];
                MutingSetting mutingDataOld = SettingDataXml.GetMutingInfo(SettingDataType.ReadFile).Settings[(int)i];
                BlankingSetting blankingDataOld = SettingDataXml.GetBlankingInfo(SettingDataType.ReadFile).Settings[(int)i];
                LampSetting lampDataOld = SettingDataXml.GetLampInfo(SettingDataType.ReadFile).Settings[(int)i];

                lampDataOld.Projector = LightCurtainUtil.LampSort(lampDataOld.Projector);
                lampDataOld.Receiver = LightCurtainUtil.LampSort(lampDataOld.Receiver);

                //************************************************************
                //小分類　グループ
                //************************************************************
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM4001_00_20010 + (i + 1),
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //パートNo.
                val1 = configDataPlacer.PartNo.ToString();
                // Part numbers are compared as their decimal strings.
                val2 = configDataOld.PartNo.ToString();

                // The part-number row compares inline and clears verifyOk on a difference.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.PartNo, "PartNo"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = false,
                });

                //------------------------------------------------
                //ミューティング
                //------------------------------------------------
                //小項目行
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory =  Common.Properties.Resources.CM4001_00_00600,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //ミューティング方式
                val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "MutingMode",
                                                        ((int)mutingDataPlacer.MutingMode).ToString());
                // Muting modes are compared by mapped name, so two unmapped codes compare as
                // equal.
                val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "MutingMode",
                                                         ((int)mutingDataOld.MutingMode).ToString());

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "MutingMode"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag
                });

                //マージン時間（下限）
                val1 = mutingDataPlacer.MutingInputTimeMin.ToString();
                // Input margin minimums are compared as strings before the seconds suffix is
                // added.
                val2 = mutingDataOld.MutingInputTimeMin.ToString();

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "TimeMarginMin"),
                    SettingValue = ValueFormat(val1, UnitType.Second, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, UnitType.Second, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //マージン時間（上限）
                val1 = mutingDataPlacer.MutingInputTimeMax.ToString();
                // Input margin maximums are compared the same way.
                val2 = mutingDataOld.MutingInputTimeMax.ToString();

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "TimeMarginMax"),
                    SettingValue = ValueFormat(val1, UnitType.Second, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, UnitType.Second, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                // 最大時間
                val1 = (mutingDataPlacer.MutingMaxTime == 0xffff) ? Common.Properties.Resources.CM4001_00_00920 : mutingDataPlacer.MutingMaxTime.ToString();
                // 0xffff is replaced on both sides before comparing, so two such values match
                // through the same replacement text.
                val2 = (mutingDataOld.MutingMaxTime == 0xffff) ? Common.Properties.Resources.CM4001_00_00920 : mutingDataOld.MutingMaxTime.ToString();

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "MaximTime"),
                    SettingValue = ValueFormat(val1, UnitType.Second, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, UnitType.Second, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //退出時のみミューティング
                val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "ExitOnlySetting",
                                                        ((int)mutingDataPlacer.ExitOnlySetting).ToString());
                // The exit-only setting names are kept for the time row that follows.
                val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "ExitOnlySetting",
                                                        ((int)mutingDataOld.ExitOnlySetting).ToString());

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "ExitOnlySetting"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //退出時のみミューティング設定の表示
                val1 = GetDisplaySettingValue(val1, mutingDataPlacer.ExitOnlyTime.ToString());
                // An exit-only time is blanked on any side whose setting name is CM4001_00_00500.
                val2 = GetDisplaySettingValue(val2, mutingDataOld.ExitOnlyTime.ToString());

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "ExitOnlyTime"),
                    SettingValue = ValueFormat(val1, UnitType.Second, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, UnitType.Second, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                // ミューティング光軸入力順制限
                val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "InputOrder",
                                                        ((int)mutingDataPlacer.InputOrder).ToString());
                // Input order codes are mapped and then compared.
                val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "InputOrder",
                                                        ((int)mutingDataOld.InputOrder).ToString());

                // The input-order row carries a bottom border in this list.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "InputOrder"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                    BorderFlag = true,
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //スポット出力有効・無効の表示
                val1 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "OutputSetting",
                                                        ((int)mutingDataPlacer.SensorType).ToString());
                // The SensorType code is compared through the "OutputSetting" names.
                val2 = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Muting,
                                                        "OutputSetting",
                                                        ((int)mutingDataOld.SensorType).ToString());

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "OutputSetting"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = VerifyValues(val1, val2, ref verifyOk),
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //ミューティングエリアＡ⇒Ｂ
                //大分類行
                val1 = string.Empty;
                val2 = string.Empty;
                // Cleared so the flag from the previous row cannot carry over if no ValueFormat
                // call sets it.
                normalItemFlag = false;
                // The first A⇒B area of each side becomes the labelled row's text; a side with no
                // areas contributes an empty string.
                if (mutingDataPlacer.AreaAtoB.Count > 0)
                {
                    val1 = AreaValueFormat(mutingDataPlacer.AreaAtoB[0].Start.ToString(), 
                                                mutingDataPlacer.AreaAtoB[0].End.ToString());
                }
                
                // The ReadFile side's first A⇒B area is read the same way.
                if (mutingDataOld.AreaAtoB.Count > 0)
                {
                    val2 = AreaValueFormat(mutingDataOld.AreaAtoB[0].Start.ToString(),
                                                mutingDataOld.AreaAtoB[0].End.ToString());
                }

                // A side with areas compared against a side without any is always a mismatch.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                // The labelled A⇒B row compares the first areas only.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "MutingArea"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });


                //エリアA⇒Bのループ回数
                loopCount = 0;
                // Extra rows run to the larger area count. For example, with 3 areas against 1,
                // rows 2 and 3 compare an area against an empty string and each one clears
                // verifyOk.
                if(mutingDataPlacer.AreaAtoB.Count > mutingDataOld.AreaAtoB.Count)
                {
                    loopCount = mutingDataPlacer.AreaAtoB.Count;
                }
                else
                {
                    loopCount = mutingDataOld.AreaAtoB.Count;
                }

                //エリアA⇒Bの数が１以上数分ループ
                for (int numArea = 1; loopCount > numArea; numArea++)
                {
                    // Each extra row starts from empty values, so a side that has run out of areas
                    // contributes nothing.
                    val1 = string.Empty;
                    val2 = string.Empty;
                    normalItemFlag = false;
                    if (mutingDataPlacer.AreaAtoB.Count > numArea)
                    {
                        val1 = AreaValueFormat(
                                        mutingDataPlacer.AreaAtoB[numArea].Start.ToString(),
                                        mutingDataPlacer.AreaAtoB[numArea].End.ToString());
                    }

                    if (mutingDataOld.AreaAtoB.Count > numArea)
                    {
                        val2 = AreaValueFormat(
                            mutingDataOld.AreaAtoB[numArea].Start.ToString(),
                            mutingDataOld.AreaAtoB[numArea].End.ToString());
                    }

                    // The row's own match flag is recomputed on each pass.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }

                    // Continuation rows have no label and no border.
                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = false,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                    });
                }

                //ミューティングエリアＢ⇒Ａ
                //大分類行
                val1 = string.Empty;
                val2 = string.Empty;
                // classificationFlag is reused here as the border marker for the B⇒A rows.
                classificationFlag = false;
                normalItemFlag = false;
                // The first B⇒A area of each side, empty when a side has none.
                if (mutingDataPlacer.AreaBtoA.Count > 0)
                {
                    val1 = AreaValueFormat(mutingDataPlacer.AreaBtoA[0].Start.ToString(), 
                                                mutingDataPlacer.AreaBtoA[0].End.ToString());
                }

                if (mutingDataOld.AreaBtoA.Count > 0)
                {
                    val2 = AreaValueFormat(mutingDataOld.AreaBtoA[0].Start.ToString(),
                                                mutingDataOld.AreaBtoA[0].End.ToString());
                }

                // Compared before the loop count is known, since only the first areas matter for
                // the labelled row.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }
                //エリアB⇒Aのループ回数
                loopCount = 0;
                // The B⇒A row count is the larger of the two sides' counts.
                if (mutingDataPlacer.AreaBtoA.Count > mutingDataOld.AreaBtoA.Count)
                {
                    loopCount = mutingDataPlacer.AreaBtoA.Count;
                }
                else
                {
                    loopCount = mutingDataOld.AreaBtoA.Count;
                }
                // When neither side has more than one area, the labelled row closes the muting
                // block itself.
                if (!(loopCount > 1))
                {
                    classificationFlag = true;
                }

                // The labelled B⇒A row, bordered only when no continuation rows follow.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Muting, "AreaBtoA"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = classificationFlag,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //エリアB⇒Aの数が１以上数分ループ
                for (int numArea = 1; loopCount > numArea; numArea++)
                {
                    // Each extra B⇒A row starts empty on both sides.
                    val1 = string.Empty;
                    val2 = string.Empty;
                    normalItemFlag = false;
                    if (mutingDataPlacer.AreaBtoA.Count > numArea)
                    {
                        val1 = AreaValueFormat(
                                        mutingDataPlacer.AreaBtoA[numArea].Start.ToString(),
                                        mutingDataPlacer.AreaBtoA[numArea].End.ToString());
                    }

                    if (mutingDataOld.AreaBtoA.Count > numArea)
                    {
                        val2 = AreaValueFormat(
                            mutingDataOld.AreaBtoA[numArea].Start.ToString(),
                            mutingDataOld.AreaBtoA[numArea].End.ToString());
                    }

                    // The row's own match flag is recomputed on each pass.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }

                    // The border moves to the last continuation row; for example, with a loop
                    // count of 3 it lands on the area at index 2.
                    if ((loopCount - 1) == numArea)
                    {
                        classificationFlag = true;
                    }

                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = classificationFlag,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                    });
                }

                //------------------------------------------------
                //ブランキング
                //------------------------------------------------
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02011,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //固定ブランキングエリアの表示
                //大分類行
                val1 = string.Empty;
                // Fixed blanking follows the same pattern: the first areas on the labelled row,
                // the rest on unlabelled rows up to the larger count.
                val2 = string.Empty;
                normalItemFlag = false;
                // The DataNow side's first fixed area, or empty.
                if (blankingDataPlacer.FixBlankingAreaList.Count > 0)
                {
                    val1 = AreaValueFormat(blankingDataPlacer.FixBlankingAreaList[0].StartBeamAxis.ToString(),
                                                blankingDataPlacer.FixBlankingAreaList[0].EndBeamAxis.ToString());
                }

                // The ReadFile side's first fixed area, or empty.
                if (blankingDataOld.FixBlankingAreaList.Count > 0)
                {
                    val2 = AreaValueFormat(blankingDataOld.FixBlankingAreaList[0].StartBeamAxis.ToString(),
                                                blankingDataOld.FixBlankingAreaList[0].EndBeamAxis.ToString());
                }

                //固定ブランキングエリアの表示の数が１以上数分ループ
                loopCount = 0;
                // Extra fixed-area rows run to the larger of the two counts.
                if (blankingDataPlacer.FixBlankingAreaList.Count > blankingDataOld.FixBlankingAreaList.Count)
                {
                    loopCount = blankingDataPlacer.FixBlankingAreaList.Count;
                }
                else
                {
                    loopCount = blankingDataOld.FixBlankingAreaList.Count;
                }

                // The labelled fixed-area row compares only the first areas.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                // No border is set in this section; the floating blanking heading that follows
                // supplies its own.
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "FixArea"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                // Unlike the single list, no continuation row here is given a closing border.
                for (int numArea = 1; loopCount > numArea; numArea++)
                {
                    // Each extra fixed-area row starts empty on both sides.
                    val1 = string.Empty;
                    val2 = string.Empty;
                    normalItemFlag = false;
                    if (blankingDataPlacer.FixBlankingAreaList.Count > numArea)
                    {
                        val1 = AreaValueFormat(blankingDataPlacer.FixBlankingAreaList[numArea].StartBeamAxis.ToString(),
                                                    blankingDataPlacer.FixBlankingAreaList[numArea].EndBeamAxis.ToString());
                    }

                    if (blankingDataOld.FixBlankingAreaList.Count > numArea)
                    {
                        val2 = AreaValueFormat(blankingDataOld.FixBlankingAreaList[numArea].StartBeamAxis.ToString(),
                                                    blankingDataOld.FixBlankingAreaList[numArea].EndBeamAxis.ToString());
                    }

                    // The row's own match flag is recomputed on each pass.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }

                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = false,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                    });
                }

                //------------------------------------------------
                //浮動ブランキング
                //------------------------------------------------
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02012,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });

                //両端ブランキングを表示
                val1 = string.Empty;
                // A side with no floating areas keeps an empty code, which maps to an empty name.
                val2 = string.Empty;
                if (blankingDataPlacer.FloatingArea.Count > 0)
                {
                    // The DataNow both-ends code, read only when that side has floating areas.
                    val1 = blankingDataPlacer.UseBothEnds.ToString();
                }
                if (blankingDataOld.FloatingArea.Count > 0)
                {
                    val2 = blankingDataOld.UseBothEnds.ToString();
                }

                // Both codes are mapped before comparison, so "0" against "1" differs, while two
                // empty codes match.
                val1 = GetValueName((int)(ConstUtil.TStruct.PatternSmallCategory.Blanking), 
                                            "BeamBothEnds", val1);
                val2 = GetValueName((int)(ConstUtil.TStruct.PatternSmallCategory.Blanking),
                                            "BeamBothEnds", val2);

                // The both-ends row compares the mapped names.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "BeamBothEnds"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //浮動ブランキングエリア１を表示
                val1 = string.Empty;
                val2 = string.Empty;
                normalItemFlag = false;
                // The first floating ranges are compared unformatted, with empty standing for no
                // area.
                if (blankingDataPlacer.FloatingArea.Count > 0)
                {
                    val1 = AreaValueFormat(
                                    blankingDataPlacer.FloatingArea[0].StartBeamAxis.ToString(),
                                    blankingDataPlacer.FloatingArea[0].EndBeamAxis.ToString());
                }
                if (blankingDataOld.FloatingArea.Count > 0)
                {
                    val2 = AreaValueFormat(blankingDataOld.FloatingArea[0].StartBeamAxis.ToString(),
                                                blankingDataOld.FloatingArea[0].EndBeamAxis.ToString());
                }

                // The first floating-area row compares the two ranges.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = string.Format(
                                                GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "FloatingArea"),
                                                string.Empty),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                });

                //最小、最大の表示回数取得
                loopCount = 0;
                // The larger floating count decides whether second-area rows are added.
                if (blankingDataPlacer.FloatingArea.Count > blankingDataOld.FloatingArea.Count)
                {
                    loopCount = blankingDataPlacer.FloatingArea.Count;
                }
                else
                {
                    loopCount = blankingDataOld.FloatingArea.Count;
                }

                //最小表示
                val1 = string.Empty;
                val2 = string.Empty;
                normalItemFlag = false;
                // Minimum beam axis of the first floating area on each side.
                if (blankingDataPlacer.FloatingArea.Count > 0)
                {
                    val1 = blankingDataPlacer.FloatingArea[0].MinBeamAxis.ToString();
                }
                if (blankingDataOld.FloatingArea.Count > 0)
                {
                    val2 = blankingDataOld.FloatingArea[0].MinBeamAxis.ToString();
                }

                // The first minimum-axis row compares the two values.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "MinBeamAxis"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,
                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                    TitleFlag = (int)TitleBackGround.majorItem
                });

                //最大表示
                val1 = string.Empty;
                val2 = string.Empty;
                normalItemFlag = false;
                // Maximum beam axis of the first floating area on each side.
                if (blankingDataPlacer.FloatingArea.Count > 0)
                {
                    val1 = blankingDataPlacer.FloatingArea[0].MaxBeamAxis.ToString();
                }
                if (blankingDataOld.FloatingArea.Count > 0)
                {
                    val2 = blankingDataOld.FloatingArea[0].MaxBeamAxis.ToString();
                }

                // The first maximum-axis row compares the two values.
                groupFlag = true;
                if (val1 != val2)
                {
                    groupFlag = false;
                    verifyOk = false;
                }

                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "MaxBeamAxis"),
                    SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                    VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                ConstUtil.TStruct.ConStatus.FuncSetup),
                    VerifyFlag = groupFlag,
                    BorderFlag = false,

                    SettingValueAvailable = false,
                    VerifyValueAvailable = normalItemFlag,
                    TitleFlag = (int)TitleBackGround.majorItem
                });

                //浮動ブランキングエリアを2つ以上表示
                if (loopCount > 1)
                {
                    // Second-area rows appear when either side has two floating areas. The side
                    // without one compares as empty and clears verifyOk.
                    val1 = string.Empty;
                    val2 = string.Empty;
                    normalItemFlag = false;
                    // The DataNow side's second range, read only when it exists.
                    if (blankingDataPlacer.FloatingArea.Count > 1)
                    {
                        val1 = AreaValueFormat(blankingDataPlacer.FloatingArea[1].StartBeamAxis.ToString(),
                                                        blankingDataPlacer.FloatingArea[1].EndBeamAxis.ToString());
                    }
                    if (blankingDataOld.FloatingArea.Count > 1)
                    {
                        val2 = AreaValueFormat(blankingDataOld.FloatingArea[1].StartBeamAxis.ToString(),
                                                        blankingDataOld.FloatingArea[1].EndBeamAxis.ToString());
                    }

                    // The second floating-area row compares the two ranges.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }

                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SmallCategory = string.Format(
                                                        GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, 
                                                                                    "FloatingArea"),
                                                                                    2),
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = false,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                    });

                    val1 = string.Empty;
                    val2 = string.Empty;
                    classificationFlag = true;
                    normalItemFlag = false;
                    if (blankingDataPlacer.FloatingArea.Count > 1)
                    {
                        // The DataNow side's second minimum axis, read only when it exists.
                        val1 = blankingDataPlacer.FloatingArea[1].MinBeamAxis.ToString();
                    }
                    if (blankingDataOld.FloatingArea.Count > 1)
                    {
                        val2 = blankingDataOld.FloatingArea[1].MinBeamAxis.ToString();
                    }

                    // The second minimum-axis row compares the two values.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }

                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "MinBeamAxis"),
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = false,
                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                        TitleFlag = (int)TitleBackGround.majorItem
                    });

                    val1 = string.Empty;
                    val2 = string.Empty;
                    normalItemFlag = false;
                    if (blankingDataPlacer.FloatingArea.Count > 1)
                    {
                        // The DataNow side's second maximum axis, read only when it exists.
                        val1 = blankingDataPlacer.FloatingArea[1].MaxBeamAxis.ToString();
                    }
                    if (blankingDataOld.FloatingArea.Count > 1)
                    {
                        val2 = blankingDataOld.FloatingArea[1].MaxBeamAxis.ToString();
                    }

                    // The second maximum-axis row compares the two values.
                    groupFlag = true;
                    if (val1 != val2)
                    {
                        groupFlag = false;
                        verifyOk = false;
                    }


                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SmallCategory = GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Blanking, "MaxBeamAxis"),
                        SettingValue = ValueFormat(val1, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyValue = ValueFormat(val2, out normalItemFlag,
                                                    ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = false,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                        TitleFlag = (int)TitleBackGround.majorItem
                    });
                }
                //------------------------------------------------
                //ランプ
                //------------------------------------------------
                VerifyListData.Add(new VerifyListCommonData()
                {
                    SmallCategory = Common.Properties.Resources.CM0000_00_02000,
                    BorderFlag = true,
                    TitleFlag = (int)TitleBackGround.minorItem
                });
                // 状態管理用
                string state = string.Empty;
                // Mapped lamp texts for the DataNow entry at the current position.
                string color = string.Empty;
                string light = string.Empty;
                // Mapped lamp texts for the ReadFile entry at the current position.
                string stateOld = string.Empty;
                string colorOld = string.Empty;
                string lightOld = string.Empty;

                // 項目名
                string lampName = string.Empty;

                // 比較データ
                string setting = string.Empty;
                // The composed text of one lamp entry per side, compared as a whole.
                string verify = string.Empty;


                // 正常なアイテムか
                normalItemFlag = false;



                // 投光器チェック
                if (ConStatus == ConstUtil.TStruct.ConStatus.FuncSetup)
                {
                    // ループ回数
                    int loopCountLamp = (lampDataPlacer.Projector.Count > lampDataOld.Projector.Count) ?
                                            lampDataPlacer.Projector.Count : lampDataOld.Projector.Count;

                    // At least one pass always runs, so a lamp row always appears. With no entries
                    // on either side, both cells show "-" and match.
                    if (loopCountLamp == 0)
                    {
                        loopCountLamp = 1;
                    }

                    //開始の文字を入れる
                    val1 = string.Empty;
                    val2 = string.Empty;

                    //結合
                    int loop = 0;
                    groupFlag = true;
                    // Entries are paired by position after sorting. With 2 entries against 1, the
                    // second pass compares an entry against "-" and clears verifyOk.
                    for (loop = 0; loopCountLamp > loop; loop++)
                    {
                        state       = string.Empty;
                        color       = string.Empty;
                        light       = string.Empty;
                        stateOld    = string.Empty;
                        colorOld    = string.Empty;
                        lightOld    = string.Empty;
                        setting     = string.Empty;
                        verify      = string.Empty;

                        normalItemFlag  = false;

                        //教示データ
                        if (lampDataPlacer.Projector.Count > loop)
                        {
                            // 状態
                            state = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                            "State",
                                            lampDataPlacer.Projector[loop].State.ToString());
                            // 色
                            color = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                "Color",
                                                lampDataPlacer.Projector[loop].Color.ToString());

                            // ライト
                            light = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                "Light",
                                                lampDataPlacer.Projector[loop].Light.ToString());
                        }

                        //ファイルデータ
                        if (lampDataOld.Projector.Count > loop)
                        {
                            // 状態
                            stateOld = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                "State",
                                                lampDataOld.Projector[loop].State.ToString());
                            // 色
                            colorOld = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                "Color",
                                                lampDataOld.Projector[loop].Color.ToString());

                            // ライト
                            lightOld = GetValueName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp,
                                                "Light",
                                                lampDataOld.Projector[loop].Light.ToString());
                        }

                        //教示データ
                        if (!string.IsNullOrEmpty(state))
                        {
                            // Each entry is written as "state : color light", with each part
                            // passed through ValueFormat using NonSetup.
                            setting = ValueFormat(state, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " : " +
                                                ValueFormat(color, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " " +
                                                ValueFormat(light, ConstUtil.TStruct.ConStatus.NonSetup);
                        }
                        else
                        {
                            // "-" is used when the mapped state is empty: either there is no entry
                            // at this position, or GetValueName found no name for the code.
                            setting = "-";
                        }

                        //ファイルデータ
                        if (!string.IsNullOrEmpty(stateOld))
                        {
                            // The ReadFile entry is composed the same way.
                            verify = ValueFormat(stateOld, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " : " +
                                                ValueFormat(colorOld, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " " +
                                                ValueFormat(lightOld, ConstUtil.TStruct.ConStatus.NonSetup);
                        }
                        else
                        {
                            // "-" stands in for a missing or unnamed ReadFile entry.
                            verify = "-";
                        }

                        //比較
                        if (setting != verify)
                        {
                            // One mismatching entry marks the whole lamp row and the overall
                            // result.
                            groupFlag = false;
                            verifyOk = false;
                        }

                        //改行
                        if (val1 != string.Empty)
                        {
                            // Entries are separated by CRLF only between them, matching the single
                            // list's cell layout.
                            val1 += "\r\n";
                        }

                        if (val2 != string.Empty)
                        {
                            val2 += "\r\n";
                        }

                        // Each side's entry text is appended to its own cell.
                        val1 += setting;
                        val2 += verify;
                    }

                    // The lamp row closes the group with a border.
                    amendFlag = true;
                    // After the loop, loop equals loopCountLamp, so the number passed in is
                    // loopCountLamp + 1. GetContentName returns the same lamp label for any key.
                    lampName = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp, "Projector"),
                                            (loop + 1));
                    // SettingValue is stored without ValueFormat. VerifyValue is checked against
                    // NonSetup, which never matches the FuncSetup status of this branch, so the
                    // text is kept.
                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SmallCategory = lampName,
                        SettingValue = val1,
                        VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.NonSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = amendFlag,

                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag,
                    });
                }
                // 受光器チェック
                else if (ConStatus == ConstUtil.TStruct.ConStatus.FirmUpdata
                    || ConStatus == ConstUtil.TStruct.ConStatus.DataSetup)
                {
                    // ループ回数
                    int loopCountLamp = (lampDataPlacer.Receiver.Count > lampDataOld.Receiver.Count) ?
                                            lampDataPlacer.Receiver.Count : lampDataOld.Receiver.Count;

                    // Receiver lamps get the same minimum of one row.
                    if (loopCountLamp == 0)
                    {
                        loopCountLamp = 1;
                    }

                    //開始の文字を入れる
                    val1 = string.Empty;
                    val2 = string.Empty;

                    //改行台数
                    int loop = 0;
                    groupFlag = true;
                    // Entries are paired by position, as for the projector.
                    for (loop = 0; loopCountLamp > loop; loop++)
                    {
                        setting = string.Empty;
                        verify = string.Empty;

                        state = string.Empty;
                        color = string.Empty;
                        light = string.Empty;
                        stateOld = string.Empty;
                        colorOld = string.Empty;
                        lightOld = string.Empty;

                        normalItemFlag = false;

                        //教示データ
                        if (lampDataPlacer.Receiver.Count > loop)
                        {
                            // 状態
                            state = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp, "State",
                                                lampDataPlacer.Receiver[loop].State.ToString());
                            // 色
                            color = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp,"Color",
                                                lampDataPlacer.Receiver[loop].Color.ToString());

                            // ライト
                            light = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp,"Light",
                                                lampDataPlacer.Receiver[loop].Light.ToString());
                        }

                        //ファイルデータ
                        if (lampDataOld.Receiver.Count > loop)
                        {
                            // 状態
                            stateOld = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp,"State",
                                                lampDataOld.Receiver[loop].State.ToString());
                            // 色
                            colorOld = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp,"Color",
                                                lampDataOld.Receiver[loop].Color.ToString());

                            // ライト
                            lightOld = GetValueName(
                                                (int)ConstUtil.TStruct.PatternSmallCategory.Lamp,"Light",
                                                lampDataOld.Receiver[loop].Light.ToString());
                        }

                        //教示データ
                        if (!string.IsNullOrEmpty(state))
                        {
                            // Each receiver entry is written as "state : color light".
                            setting = ValueFormat(state, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " : " +
                                                ValueFormat(color, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " " +
                                                ValueFormat(light, ConstUtil.TStruct.ConStatus.NonSetup);
                        }
                        else
                        {
                            // "-" stands in for a missing or unnamed DataNow entry.
                            setting = "-";
                        }

                        //ファイルデータ
                        if (!string.IsNullOrEmpty(stateOld))
                        {
                            // The ReadFile receiver entry is composed the same way.
                            verify = ValueFormat(stateOld, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " : " +
                                                ValueFormat(colorOld, ConstUtil.TStruct.ConStatus.NonSetup) +
                                                " " +
                                                ValueFormat(lightOld, ConstUtil.TStruct.ConStatus.NonSetup);
                        }
                        else
                        {
                            // "-" stands in for a missing or unnamed ReadFile entry.
                            verify = "-";
                        }

                        // One mismatching receiver entry marks the whole row and the overall
                        // result.
                        if (setting != verify)
                        {
                            groupFlag = false;
                            verifyOk = false;
                        }

                        //改行
                        if (val1 != string.Empty)
                        {
                            // The CRLF separator goes only between entries.
                            val1 += "\r\n";
                        }

                        if (val2 != string.Empty)
                        {
                            val2 += "\r\n";
                        }

                        // Each side's receiver entry text is appended to its own cell.
                        val1 += setting;
                        val2 += verify;
                    }

                    // The receiver lamp row closes the group with a border.
                    amendFlag = true;
                    lampName = string.Format(GetContentName((int)ConstUtil.TStruct.PatternSmallCategory.Lamp, "Receiver"),
                                            (loop + 1));
                    // VerifyValue is checked against FuncSetup while ConStatus here is FirmUpdata
                    // or DataSetup, so the text is never replaced.
                    VerifyListData.Add(new VerifyListCommonData()
                    {
                        SmallCategory = lampName,
                        SettingValue = val1,
                        VerifyValue = ValueFormat(val2, ConstUtil.TStruct.ConStatus.FuncSetup),
                        VerifyFlag = groupFlag,
                        BorderFlag = amendFlag,
                        SettingValueAvailable = false,
                        VerifyValueAvailable = normalItemFlag
                    });
                }
            }
            //装飾用データを入れる
            IntFlag = 1;
            // Stripes are assigned the same way as in the single list: odd positions true, even
            // positions false.
            foreach (VerifyListCommonData data in VerifyListData)
            {
                if (IntFlag % 2 == 0)
                {
                    data.IntFlag = false;
                }
                else
                {
                    data.IntFlag = true;
                }
                IntFlag++;
            }

            //表示
            lstVerifyCommon.ItemsSource = VerifyListData;

            // True only if no compared row differed anywhere in the list.
            return verifyOk;
        }

        /// <summary>照合結果を比較する</summary>
        /// <param name="globalVerify">全体のパターンチェック結果</param>
        /// <param name="value1">設定項目1</param>
        /// <param name="value2">設定項目2</param>
        /// <returns>検査結果</returns>
        private bool VerifyValues(string value1, string value2 ,ref bool globalVerify)
        {
            // Ordinal string comparison. On a difference it clears the shared flag and returns
            // false for the row; on equality it leaves the shared flag untouched. For example, "5"
            // against "5" returns true, and "5" against "" returns false and clears the flag.
            if (value1 != value2)
            {
                globalVerify = false;
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>設定項目名を取得する</summary>
        /// <param name="categoryNo">大分類番号</param>
        /// <param name="contentName">項目名</param>
        /// <returns>文字列</returns>
        private string GetContentName(int categoryNo, string contentName)
        {
            //大分類の変換
            switch (categoryNo)
            {
                // Maps a category and item key to a label resource. Every key a caller passes must
                // appear under its category, otherwise control falls past the switches to the
                // final throw.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Muting):
                    //ミューティング
                    switch (contentName)
                    {
                        case "BreakWireDetection":
                            return Common.Properties.Resources.CM4001_00_00100;

                        // Muting mode label, used by the per-group muting mode rows.
                        case "MutingMode":
                            return Common.Properties.Resources.CM4001_00_00110;

                        case "TimeMarginMin":
                            return Common.Properties.Resources.CM4001_00_00120;

                        case "TimeMarginMax":
                            return Common.Properties.Resources.CM4001_00_00130;

                        case "MaximTime":
                            return Common.Properties.Resources.CM4001_00_00140;

                        // Spot output label, used with the SensorType value.
                        case "OutputSetting":
                            return Common.Properties.Resources.CM4001_00_00141;

                        case "ExitOnlySetting":
                            return Common.Properties.Resources.CM4001_00_00150;

                        case "ExitOnlyTime":
                            return Common.Properties.Resources.CM4001_00_00160;

                        // Override setting label; the override time label follows.
                        case "OverrideSetting":
                            return Common.Properties.Resources.CM4001_00_00170;

                        case "OverrideTime":
                            return Common.Properties.Resources.CM4001_00_00180;

                        case "InputOrder":
                            return Common.Properties.Resources.CM4001_00_00190;

                        // Label for the first A⇒B row; continuation rows carry no label.
                        case "MutingArea":
                            return Common.Properties.Resources.CM4001_00_00310;

                        // Label for the first B⇒A row.
                        case "AreaBtoA":
                            return Common.Properties.Resources.CM4001_00_00320;

                    }
                    break;
                // Cable labels. The "MutingMode" key here yields the cable-type label
                // CM4001_00_00200.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Cable):
                    //ケーブル
                    switch (contentName)
                    {
                        // This key is used for the row that shows the cable name.
                        case "MutingMode":
                            //ケーブル
                            return Common.Properties.Resources.CM4001_00_00200;

                        case "Polarity":
                            //極性
                            return Common.Properties.Resources.CM4001_00_00210;

                        case "Synchro":
                            //光軸同期
                            return Common.Properties.Resources.CM4001_00_00220;

                        case "ProjectorAxis":
                            //投光器接続芯数
                            return Common.Properties.Resources.CM4001_00_00230;

                        case "ReceiverAxis":
                            //受光器接続芯数
                            return Common.Properties.Resources.CM4001_00_00240;

                        case "ProjectorAssist":
                            //投光補助出力
                            return Common.Properties.Resources.CM4001_00_00241;

                        case "ReceiverAssist":
                            //受光補助出力
                            return Common.Properties.Resources.CM4001_00_00242;

                        // These two labels are passed through string.Format with a slot number by
                        // the callers.
                        case "ProjectorGridFunctionCode":
                            //投光制御線
                            return Common.Properties.Resources.CM4001_00_00250;

                        case "ReceiverGridFunctionCode":
                            //受光制御線
                            return Common.Properties.Resources.CM4001_00_00260;
                    }
                    break;
                // Interlock labels for the condition ("Lock") and set ("Set") rows.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Interlock):
                    //インターロック
                    switch (contentName)
                    {
                        case "Lock":
                            //インターロック条件
                            return Common.Properties.Resources.CM4001_00_00271;

                        case "Set":
                            return Common.Properties.Resources.CM4001_00_00270;
                    }
                    break;
                // Monitor labels for the single-axis and lag rows.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Monitor):
                    //モニター出力
                    switch (contentName)
                    {
                        case "SingleList":
                            return Common.Properties.Resources.CM4001_00_00280;

                        case "LagAllow":
                            //ラグ許容時間
                            return Common.Properties.Resources.CM4001_00_00290;
                    }
                    break;
                // Part number label.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.PartNo):
                    //パートNo
                    switch (contentName)
                    {
                        case "PartNo":
                            // パートNo.
                            return Common.Properties.Resources.CM4001_00_00300;
                    }
                    break;
                // Blanking labels. FloatingArea, MinBeamAxis and MaxBeamAxis are also used as
                // string.Format patterns by callers.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Blanking):
                    switch (contentName)
                    {
                        case "FixArea":
                            //固定ブランキングエリアの表示
                            return Common.Properties.Resources.CM4001_00_00330;

                        case "BeamBothEnds":
                            //浮動ブランキングの表示（両端）
                            return Common.Properties.Resources.CM4001_00_00340;

                        case "FloatingArea":
                            //浮動ブランキングエリアを表示
                            return Common.Properties.Resources.CM4001_00_00350;

                        case "MinBeamAxis":
                            // 最小
                            return Common.Properties.Resources.CM4001_00_00360;

                        case "MaxBeamAxis":
                            // 最大
                            return Common.Properties.Resources.CM4001_00_00370;

                        case "Mode":
                            // モード
                            return Common.Properties.Resources.CM4001_00_00380;

                           
                    }
                    break;
                // Every lamp key yields the same label resource.
                case (int)(ConstUtil.TStruct.PatternSmallCategory.Lamp):
                    return Common.Properties.Resources.CM4001_00_00392;
            }
            // Reached for an unlisted category, or an unlisted key under a known category.
            throw new Exception();
        }


        /// <summary>数値を参照し文字列を取得する</summary>
        /// <param name="categoryNo">大分類番号</param>
        /// <param name="valueName">項目名</param>
        /// <param name="value">値</param>
        /// <returns>文字列</returns>
        private string GetValueName(int categoryNo, string valueName, string value)
        {
            // Stays empty when no mapping matches. Callers pass the result to ValueFormat, which
            // shows the placeholder for empty text.
            string rtnName = string.Empty;

            switch (categoryNo)
            {
                case (int)ConstUtil.TStruct.PatternSmallCategory.Muting:
                    switch (valueName)
                    {
                        // ミューティング方式
                        case "MutingMode":
                            // Muting mode codes 0 to 4.
                            switch (value)
                            {
                                case "0":
                                    // スポット
                                    rtnName = Common.Properties.Resources.CM4001_00_00400;
                                    break;
                                case "1":
                                    // A⇒B
                                    rtnName = Common.Properties.Resources.CM4001_00_00410;
                                    break;
                                case "2":
                                    // B⇒A
                                    rtnName = Common.Properties.Resources.CM4001_00_00420;
                                    break;
                                case "3":
                                    // A⇒B及びB⇒A
                                    rtnName = Common.Properties.Resources.CM4001_00_00430;
                                    break;
                                case "4":
                                    // A⇒B⇒A
                                    rtnName = Common.Properties.Resources.CM4001_00_00440;
                                    break;
                            }
                            break;

                        // ミューティング光軸入力順制限
                        case "InputOrder":
                            // Input order codes 0 to 2.
                            switch (value)
                            {
                                case "0":
                                    //入力順制限　OFF
                                    rtnName = Common.Properties.Resources.CM4001_00_00450;
                                    break;
                                case "1":
                                    //入力順制限　ある
                                    rtnName = Common.Properties.Resources.CM4001_00_00460;
                                    break;
                                case "2":
                                    //入力順制限　なし　（AかつＢが入力）
                                    rtnName = Common.Properties.Resources.CM4001_00_00470;
                                    break;
                            }
                            break;

                        //スポット出力
                        case "OutputSetting":
                            // Spot output codes 0 and 1.
                            switch (value)
                            {
                                case "0":
                                    //有効
                                    rtnName = Common.Properties.Resources.CM4001_00_00480;
                                    break;
                                case "1":
                                    //無効
                                    rtnName = Common.Properties.Resources.CM4001_00_00490;
                                    break;
                            }
                            break;

                        // 断線検出
                        case "BreakWireDetection":
                        // 退出時のみミューティング
                        case "ExitOnlySetting":
                        // オーバーライド設定
                        case "OverrideSetting":
                            // Three settings share one mapping: 0 gives CM4001_00_00500 and 1
                            // gives CM4001_00_00510. GetDisplaySettingValue tests for the
                            // CM4001_00_00500 text to blank the matching time rows.
                            switch (value)
                            {
                                case "0":
                                    // 有効
                                    rtnName = Common.Properties.Resources.CM4001_00_00500;
                                    break;
                                case "1":
                                    // 無効
                                    rtnName = Common.Properties.Resources.CM4001_00_00510;
                                    break;
                            }
                            break;
                    }
                    break;
                case (int)ConstUtil.TStruct.PatternSmallCategory.Cable:
                    switch (valueName)
                    {
                        // 極性
                        case "Polarity":
                            // Polarity codes 0, 1 and 3 have names; code 2 and others map to
                            // empty.
                            switch (value)
                            {
                                case "0":
                                    // 無し
                                    rtnName = Common.Properties.Resources.CM4001_00_00520;
                                    break;
                                case "1":
                                    // PULL
                                    rtnName = Common.Properties.Resources.CM4001_00_00530;
                                    break;
                                case "3":
                                    // PLUS-PULL
                                    rtnName = Common.Properties.Resources.CM4001_00_00540;
                                    break;
                            }
                            break;

                        // 光軸同期
                        case "Synchro":
                            // Synchro codes 0 and 1.
                            switch (value)
                            {
                                case "0":
                                    // 無し
                                    rtnName = Common.Properties.Resources.CM4001_00_00550;
                                    break;
                                case "1":
                                    // 有り
                                    rtnName = Common.Properties.Resources.CM4001_00_00560;
                                    break;
                            }
                            break;
                    }
                    break;
                case (int)ConstUtil.TStruct.PatternSmallCategory.Interlock:
                    switch (valueName)
                    {
                        // インターロック条件
                        case "Lock":

                            // Condition codes 0, 1 and 2 come from LockJoken. Code 3, produced by
                            // GetDisplaySettingValue for an Invalidity set, maps to
                            // CM4001_00_00500.
                            switch (value)
                            {
                                case "0":
                                    // 入力OFF
                                    rtnName = Common.Properties.Resources.CM4001_00_01030;
                                    break;

                                case "1":
                                    // 信号入力のみの監視
                                    rtnName = Common.Properties.Resources.CM4001_00_01010;
                                    break;
                                case "2":
                                    // 両立のみ
                                    rtnName = Common.Properties.Resources.CM4001_00_01020;
                                    break;
                                case "3":
                                    // 強制動作
                                    rtnName = Common.Properties.Resources.CM4001_00_00500;
                                    break;
                            }
                            break;

                        case "Set":
                            // Set codes 0, 1 and 3 have names; other codes map to empty.
                            switch (value)
                            {
                                case "0":
                                    // 無効
                                    rtnName = Common.Properties.Resources.CM4001_00_01060;
                                    break;
                                case "1":
                                    // インターロック
                                    rtnName = Common.Properties.Resources.CM4001_00_01050;
                                    break;
                                case "3":
                                    // ※常時ロックなし
                                    rtnName = Common.Properties.Resources.CM4001_00_01040;
                                    break;
                            }
                            break;
                    }
                    break;
                case (int)ConstUtil.TStruct.PatternSmallCategory.Monitor:
                    switch (valueName)
                    {
                        // ※単独光軸
                        case "SingleList":
                            // Single-axis codes share the enabled and disabled texts: 0 gives
                            // CM4001_00_00500, which blanks the lag value.
                            switch (value)
                            {
                                case "0":
                                    rtnName = Common.Properties.Resources.CM4001_00_00500;
                                    break;
                                case "1":
                                    rtnName = Common.Properties.Resources.CM4001_00_00510;
                                    break;
                            }
                            break;
                    }
                    break;
                case (int)ConstUtil.TStruct.PatternSmallCategory.Blanking:
                    switch (valueName)
                    {
                        //浮動ブランキングの表示（両端）
                        case "BeamBothEnds":
                            // The order here is reversed from the muting mapping: 0 gives
                            // CM4001_00_00510 and 1 gives CM4001_00_00500.
                            switch (value)
                            {
                                case "0":
                                    //なし
                                    rtnName = Common.Properties.Resources.CM4001_00_00510;
                                    break;
                                case "1":
                                    //あり
                                    rtnName = Common.Properties.Resources.CM4001_00_00500;
                                    break;
                            }
                            break;

                        // Display mode codes 0 and 1 map to two mode names.
                        case "DisplayTypes":
                            //表示状態
                            switch (value)
                            {
                                case "0":
                                    //標準モード
                                    rtnName = Common.Properties.Resources.CM4001_00_00570;
                                    break;
                                case "1":
                                    //特殊モード
                                    rtnName = Common.Properties.Resources.CM4001_00_00580;
                                    break;
                            }
                            break;
                    }
                    break;
                case (int)ConstUtil.TStruct.PatternSmallCategory.Lamp:
                    switch (valueName)
                    {
                        //状態
                        case "State":
                            // The state code is parsed as a decimal int and accepted from 0 to
                            // 0x63 (99). It is scaled by ten for the resource lookup, so code 7
                            // passes 70 with base 4000. A non-numeric or empty string makes
                            // int.Parse throw a FormatException, and out-of-range codes leave the
                            // name empty.
                            if (int.Parse(value) <= 0x63 && int.Parse(value) >= 0x00)
                            {
                                // Scaled index passed to ResourceUtil.GetString.
                                int intState = int.Parse(value) * 10;
                                rtnName = ResourceUtil.GetString("CM0000", "00", intState, 4000);
                            }
                            break;

                        //色
                        case "Color":
                            // Color codes follow the same 0 to 99 range and times-ten scaling,
                            // with base 5000; code 3 passes 30.
                            if (int.Parse(value) <= 0x63 && int.Parse(value) >= 0x00)
                            {

                                int intColor = int.Parse(value) * 10;
                                rtnName = ResourceUtil.GetString("CM0000", "00", intColor, 5000);
                            }
                            break;

                        case "Light":
                            // Light codes 0, 1 and 2 have names; others map to empty.
                            switch (value)
                            {
                                //状態出力点灯
                                case "0":
                                    rtnName = Common.Properties.Resources.CM4001_00_00660;
                                    break;

                                //状態出力点滅
                                case "1":
                                    rtnName = Common.Properties.Resources.CM4001_00_00670;
                                    break;

                                //状態出力消灯
                                case "2":
                                    rtnName = Common.Properties.Resources.CM4001_00_00680;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // Empty whenever no branch matched.
            return rtnName;
        }


        /// <summary>エリア開始終了のフォーマットを作成</summary>
        /// <param name="startData">開始データ</param>
        /// <param name="endData">終了データ</param>
        /// <returns>検査結果</returns>
        private string AreaValueFormat(string startData, string endData)
        {
            // Joins a range for display. "3" and "7" give "3" plus the CM4001_00_00999 separator
            // plus "7"; "5" and "5" give just "5". When only one side is null the other is
            // returned, and when both are null it throws.
            if (startData != null && endData != null)
            {
                if (startData != endData)
                {
                    return startData + Common.Properties.Resources.CM4001_00_00999 + endData;
                } 
                else 
                {
                    return startData;
                }
            }
            else if (startData != null)
            {
                return startData;
            }
            else if (endData != null)
            {
                return endData;
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>値がONの場合に表示用データを整形して返す</summary>
        /// <param name="setting">設定名称</param>
        /// <param name="value">データ値</param>
        /// <returns>文字列</returns>
        private string GetDisplaySettingValue(string setting, string value)
        {
            // Blanks a dependent value when its controlling setting shows CM4001_00_00500, and
            // otherwise returns the value unchanged. The empty result later becomes ValueFormat's
            // placeholder.
            if (setting == Common.Properties.Resources.CM4001_00_00500)
            {
                return string.Empty;
            }
            return value;
        }

        /// <summary>インターロック値をファイル保存用に設定</summary>
        /// <param name="info">インターロック設定データ</param>
        /// <returns>文字列</returns>
        private string GetDisplaySettingValue(InterlockInfo info)
        {
            // Produces the code that the "Lock" mapping expects: an Invalidity set becomes "3",
            // and any other set uses the numeric LockJoken.
            string returnValue = string.Empty;

            // 強制動作
            if (info.LockSet == ConstUtil.TStruct.InterLockSet.Invalidity)
            {
                // "3" maps to CM4001_00_00500 under "Lock", so an invalid set shows that text as
                // its condition.
                returnValue = (3).ToString();
            }
            else
            {
                // The enum is cast to int so that the mapping's "0" to "2" keys match.
                returnValue = ((int)info.LockJoken).ToString();
            }

            return returnValue;
        }


        /// <summary>ファイルの値が設定なしの場合に別の文字列を作成して返す</summary>
        /// <param name="checkData">検査するデータ</param>
        /// <param name="constatus">機器状態</param>
        /// <returns>文字列</returns>
        private string ValueFormat(string checkData, ConstUtil.TStruct.ConStatus constatus =
            ConstUtil.TStruct.ConStatus.NonSetup)
        {
            // A shorthand with no unit that discards the availability flag. It defaults to
            // NonSetup when no status is given.
            bool tmpBool;
            return ValueFormat(checkData, UnitType.none, out tmpBool, constatus);
        }

        /// <summary>ファイルの値が設定なしの場合に別の文字列を作成して返す</summary>
        /// <param name="checkData">検査するデータ</param>
        /// <param name="available">可不可値</param>
        /// <param name="constatus">機器状態</param>
        /// <returns>文字列</returns>
        private string ValueFormat(string checkData, out bool available, ConstUtil.TStruct.ConStatus constatus)
        {
            // A shorthand with no unit that still reports availability.
            return ValueFormat(checkData, UnitType.none, out available, constatus);
        }

        /// <summary>ファイルの値が設定なしの場合に別の文字列を作成して返す</summary>
        /// <param name="checkData">検査するデータ</param>
        /// <param name="unitType">単位</param>
        /// <param name="constatus">機器状態</param>
        /// <returns>文字列</returns>
        private string ValueFormat(string checkData, UnitType unitType, ConstUtil.TStruct.ConStatus constatus)
        {
            // A shorthand with a unit that discards the availability flag.
            bool tmpBool;
            return ValueFormat(checkData, unitType, out tmpBool, constatus);
        }

        /// <summary>ファイルの値が設定なしの場合に別の文字列を作成して返す</summary>
        /// <param name="checkData">検査するデータ</param>
        /// <param name="unitType">単位</param>
        /// <param name="available">可不可値</param>
        /// <param name="constatus">機器状態</param>
        /// <returns>文字列</returns>
        private string ValueFormat(string checkData, UnitType unitType, out bool available,
            ConstUtil.TStruct.ConStatus constatus)
        {

            // 可不可値
            available = false;

            // 選択した機器と一致すれば接続可(書込み用)
            if (ConStatus == constatus)
            {
                // The status test comes first, so a matching ConStatus replaces any value, even an
                // empty one, with the notice and sets available to true. For example, with
                // ConStatus FuncSetup, every call passing FuncSetup returns CM4001_00_30010 in
                // write mode.
                if (this.WriteMode)
                {
                    available = true;
                    return Common.Properties.Resources.CM4001_00_30010;
                }
                else
                {
                    available = true;
                    return Common.Properties.Resources.CM4001_00_30020;
                }
            }

            // データが無い場合
            if (String.IsNullOrEmpty(checkData))
            {
                // Null or empty data becomes CM4001_00_00999, the same resource AreaValueFormat
                // uses as its range separator.
                return Common.Properties.Resources.CM4001_00_00999;
            }

            // 格納データが限定データか
            string[] kind = Common.Properties.Resources.CM4001_00_00920.Split(',');

            // Text equal to one of the comma-separated entries of CM4001_00_00920 is returned
            // unchanged, without a unit suffix. The match is on whole entries, not substrings.
            if (kind.Contains(checkData))    //配列内に同じ文字データがあるか検索
            {
                return checkData;
            }
            else{

                // Any other text gets the unit suffix; for example, "30" with MilliSecond becomes
                // "30" followed by CM4001_00_00910.
                switch (unitType)
                {
                    case UnitType.Second:
                        return checkData + Common.Properties.Resources.CM4001_00_00900;
                    case UnitType.MilliSecond:
                        return checkData + Common.Properties.Resources.CM4001_00_00910;
                    default:
                        break;
                }
            }

            // UnitType.none returns the text unchanged.
            return checkData;
        }

        /// <summary>印刷用文字列を作成する</summary>
        /// <returns>文字列</returns>
        private string GetPrintData()
        {
            // Builds the text file content: a dashed header around two resource strings, then one
            // line per row of whichever list the current DisplayType shows.
            string rtnData = string.Empty;

            // The first resource is written as a caption, and the second is written in brackets
            // after it.
            string[] tmpFileName = new string[2]{Common.Properties.Resources.CM4001_00_00720, Common.Properties.Resources.CM4001_00_00730};

            // Two entries give differencesPoints = 2, so each dashed line has 65 × 2 = 130 dashes.
            int differencesPoints = tmpFileName.Length;

            //ヘッダに表示するデータ
            for (int i = (0 * differencesPoints); i < (65 * differencesPoints); i++)
            {
                // The upper rule of the header.
                rtnData = rtnData + "-";
            }

                    // The header caption line sits between two dashed rules.
                    rtnData = rtnData + "\r\n";
                    rtnData = rtnData + tmpFileName[0];
                    rtnData = rtnData + ": [" + tmpFileName[1] + "]";
                    rtnData = rtnData + "\r\n";

            // The lower rule of the header.
            for (int i = (0 * differencesPoints); i < (65 * differencesPoints); i++)
            {
                rtnData = rtnData + "-";
            }

            rtnData = rtnData + "\r\n";

            // 一覧表示時は検証結果 (現在設定と機器の値) を出力
            if (this.DisplayType != DisplayTypes.SingleList)
            {
                // Comparison mode prints one line per row, as "label: [DataNow] [ReadFile]".
                foreach (VerifyListCommonData verifyData in VerifyListData)
                {
                    rtnData = rtnData + verifyData.SmallCategory;
                    // The bracket pair is left off when both values are empty, so heading rows
                    // print as their label alone.
                    if (!string.IsNullOrEmpty(verifyData.SettingValue) || !string.IsNullOrEmpty(verifyData.VerifyValue))
                    {
                        rtnData = rtnData + ": [" + verifyData.SettingValue + "] [" + verifyData.VerifyValue + "]";
                    }
                    rtnData = rtnData + "\r\n";
                    // Bordered rows are followed by a 130-dash rule.
                    if (verifyData.BorderFlag == true)
                    {
                        for (int il = (0 * differencesPoints); il < (65 * differencesPoints); il++)
                        {
                            rtnData = rtnData + "-";
                        }
                        rtnData = rtnData + "\r\n";
                    }
                }
                // Comparison mode stops here; the single-list branch needs SettingDataList.
                return rtnData;
            }

            // DeepCopy
            ObservableCollection<SettingListCommonData> tmpDataList =
                XmlUtil.DeepCopy<ObservableCollection<SettingListCommonData>>(SettingDataList);

            // The single list is printed from the result of XmlUtil.DeepCopy of SettingDataList.
            for (int i = 0; i < tmpDataList.Count; i++)
            {

                rtnData = rtnData + tmpDataList[i].SmallCategory;
                // Values holding CRLF, such as lamp cells, are split so that each entry gets its
                // own bracketed line.
                if (!string.IsNullOrEmpty(tmpDataList[i].SettingValue))
                {
                    // 改行
                    string[] tmpData = tmpDataList[i].SettingValue.Split(new string[] { "\r\n" },
                        StringSplitOptions.None);

                    // 改行なし
                    if (tmpData.Length <= 1)
                    {
                        // A NewLineFlag row puts its value on the next line and leaves the line
                        // open. For example, two areas print "label", then ": [a]" on a new line,
                        // then the continuation row adds ": [b]" on another new line and ends it.
                        if (tmpDataList[i].NewLineFlag == true)
                        {
                            rtnData = rtnData + "\r\n: [" + tmpDataList[i].SettingValue + "]";
                        }
                        else
                        {
                            // A continuation row starts a new line for its value and then ends it.
                            if(tmpDataList[i].SmallCategory == string.Empty)
                            {
                                rtnData = rtnData + "\r\n: [" + tmpDataList[i].SettingValue + "]" + "\r\n";
                            }
                            else
                            {
                                // An ordinary row prints "label: [value]" on one line.
                                rtnData = rtnData + ": [" + tmpDataList[i].SettingValue + "]" + "\r\n";
                            }
                        }
                    }
                    else
                    {
                        // 改行分作る
                        for (int j = 0; j < tmpData.Length; j++)
                        {
                            // The last piece of a multi-line value ends the line; earlier pieces
                            // leave it open for the next.
                            if (j == tmpData.Length - 1)
                            {
                                rtnData = rtnData + "\r\n: [" + tmpData[j] + "]" + "\r\n";
                            }
                            else
                            {
                                rtnData = rtnData + "\r\n: [" + tmpData[j] + "]";
                            }
                        }
                    }
                }
                else
                {
                    // A row with an empty value, such as a heading, just ends the label's line.
                    rtnData = rtnData + "\r\n";
                }
                // Bordered rows are followed by a dashed rule, as in comparison mode.
                if (tmpDataList[i].BorderFlag == true)
                {
                    for (int il = (0 * differencesPoints); il < (65 * differencesPoints); il++)
                    {
                        rtnData = rtnData + "-";
                    }
                    rtnData = rtnData + "\r\n";
                }
            }
            return rtnData;
        }

        /// <summary>ScrollViewer取得</summary>
        /// <param name="uiParent">UIインスタンス</param>
        /// <returns>ScrollViewerインスタンス</returns>
        private ScrollViewer GetScrollViewer(UIElement uiParent)
        {
            // Depth-first search through the visual tree that returns the first ScrollViewer found
            // in child order, or null. The type test is exact, so a class derived from
            // ScrollViewer is not matched.
            int childCount = VisualTreeHelper.GetChildrenCount(uiParent);
            for (int i = 0; i < childCount; i++)
            {
                UIElement child = VisualTreeHelper.GetChild(uiParent, i) as UIElement;
                // Each direct child is checked before the search goes down into that child's
                // subtree.
                if (child.GetType() == typeof(ScrollViewer))
                {
                    return (ScrollViewer)child;
                }
                ScrollViewer returnValue = this.GetScrollViewer(child);
                if (returnValue != null)
                {
                    return returnValue;
                }
            }
            // No ScrollViewer exists at or below this element.
            return null;
        }

        #region イベント処理


        /// <summary>ページロード時</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //単独表示
            if (this.DisplayType == DisplayTypes.SingleList)
            {
                // The single-list branch shows lstSettingCommon and its layout rectangle, hides
                // the comparison grid and collapses the five comparison headers, then builds the
                // rows. The comparison branch does the opposite. Afterwards both set up the
                // buttons, print visibility and write-mode handling.
                this.Title = Common.Properties.Resources.CM4001_00_10010;

                lstSettingCommon.Visibility = Visibility.Visible;                   //一見表示グリッド
                lstVerifyCommon.Visibility  = Visibility.Hidden;                    //一覧表示グリッド
                recSettingListForLayoutAdjustment.Visibility 
                                            = Visibility.Visible;                   //一見表示Rect

                headerCheckItem.Visibility = Visibility.Collapsed;                  //一覧 項目ヘッダ部
                headerCheckNowSetting.Visibility = Visibility.Collapsed;            //一覧 現在設定ヘッダ部
                headerCheckSetPoint.Visibility = Visibility.Collapsed;              //一覧 機器情報ヘッダ部
                headerCheckFile.Visibility = Visibility.Collapsed;                  //一覧 ファイル入り値ヘッダ部
                headerCheckLine.Visibility = Visibility.Collapsed;                  //一覧 ヘッダ部Rect

                // Builds and binds the single list; it throws here if DisplayContent is IF.
                this.SetSettingListData();
            }
            //一覧表示
            else
            {
                // Comparison mode title and layout.
                this.Title = Common.Properties.Resources.CM4001_00_10020;

                lstSettingCommon.Visibility = Visibility.Collapsed;                 //一見表示グリッド
                lstVerifyCommon.Visibility  = Visibility.Visible;                   //一覧表示グリッド
                recSettingListForLayoutAdjustment.Visibility 
                                            = Visibility.Collapsed;                 //一見表示Rect

                headerCheckItem.Visibility = Visibility.Visible;                    //一覧 項目ヘッダ部
                headerCheckNowSetting.Visibility = Visibility.Visible;              //一覧 現在設定ヘッダ部
                headerCheckSetPoint.Visibility = Visibility.Visible;                //一覧 機器情報ヘッダ部
                headerCheckFile.Visibility = Visibility.Visible;                    //一覧 ファイル入り値ヘッダ部
                headerCheckLine.Visibility = Visibility.Visible;                    //一覧 ヘッダ部Rect

                ConfigInfo configDefault = SettingDataXml.GetConfigInfo(SettingDataType.DataNow);        //教示・ファイル
                ConfigInfo configPost = SettingDataXml.GetConfigInfo(SettingDataType.ReadFile);         //ファイル

                // Only the header caption depends on DisplayContent here; NowData leaves
                // headerTarget unchanged.
                if (this.DisplayContent == DisplayContents.FileData)
                {
                    // ターゲット
                    headerTarget.Text = Common.Properties.Resources.CM4001_00_10030;

                    HeaderInfo MutingHistoryHeaderInfo 
                        = SettingDataXml.GetHeaderInfo(SettingDataType.ReadFile);
                    string fileName = string.Empty;
                    if (MutingHistoryHeaderInfo != null)
                    {
                        fileName = "(" + MutingHistoryHeaderInfo.FileName + ")";
                    }
                }
                else if (this.DisplayContent == DisplayContents.LightCurtainData)
                {
                    // 履歴(05)
                    headerTarget.Text = Common.Properties.Resources.CM4001_00_10040;
                }
                else if (this.DisplayContent == DisplayContents.IF)
                {
                    // I/F(07)
                    headerTarget.Text = Common.Properties.Resources.CM4001_00_10050;
                }

                // Builds and binds the comparison list. The match result is discarded here, and
                // hosts read it through GetVerifyResult.
                this.SetVerifyListData();
            }

            // ボタンの表示の初期化 Close時
            switch (ButtonMode)
            {
                // Close mode hides OK and Cancel and focuses the close button.
                case ButtonModes.Close:
                    btnOk.Visibility = Visibility.Collapsed;
                    btnCancel.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    btnClose.Focus();
                    break;
                // OkCancel mode hides Close and focuses OK.
                case ButtonModes.OkCancel:
                    btnOk.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnClose.Visibility = Visibility.Collapsed;
                    btnOk.Focus();
                    break;
            }

            //テキスト印刷
            if (this.UseTextOutButton)
            {
                // The print button appears only when the host asked for text output.
                btnPrint.Visibility = Visibility.Visible;
            }
            else 
            { 
                btnPrint.Visibility = Visibility.Collapsed;
            }

            // 書込み時
            if (this.WriteMode)
            {
                // In write mode the ScrollViewer inside lstSettingCommon is found and
                // ScrollChangeEvent is attached to it. If none is found no handler is attached,
                // and the OK button stays disabled.
                ScrollViewer scrollViewer = GetScrollViewer(lstSettingCommon);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollChangeEvent);
                }
                // OK stays disabled, and the notice grid visible, until ScrollChangeEvent sees the
                // bottom of the list.
                btnOk.IsEnabled = false;
                gridNotCheckMessage.Visibility = Visibility.Visible;
            }

        }

        /// <summary>ページアンロード時</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>チェックボタン選択(共通部)</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void CheckButtonCommonClick(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>チェックボタン選択(個別部)</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void CheckButtonIndividualClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>決定ボタン選択</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Records the result before closing the window that hosts this page, so the host can
            // read ResultValue after the window closes.
            ResultValue = DialogResult.OK;
            Window.GetWindow(this).Close();
        }

        /// <summary>キャンセルボタン選択</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel records its result and closes the hosting window the same way.
            ResultValue = DialogResult.Cancel;
            Window.GetWindow(this).Close();
        }

        /// <summary>閉じるボタン選択</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ButtonCloseClick(object sender, RoutedEventArgs e)
        {
            // Close records its result and closes the hosting window the same way.
            ResultValue = DialogResult.Close;
            Window.GetWindow(this).Close();
        }

        /// <summary>印刷ボタン選択</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ButtonPrintClick(object sender, RoutedEventArgs e)
        {
            // 保存クラス
            SaveFileBC saveFileBc = new SaveFileBC(SaveFileBC.FileType.Text);

            // 一見表示か？
            if (this.DisplayType == DisplayTypes.SingleList)
            {
                // ファイル名は日付_1回目
                saveFileBc.FileName =
                    DateTime.Now.ToString("yyyyMMddHHmmss")
                    + Common.Properties.Resources.CM4001_00_00060;
            }
            else
            {
                // ファイル名は日付_一致確認
                saveFileBc.FileName =
                    DateTime.Now.ToString("yyyyMMddHHmmss")
                    + Common.Properties.Resources.CM4001_00_00070;
            }

            // テキストで保存
            string strResFlg = string.Empty;
            // The file name is the current time in yyyyMMddHHmmss form followed by one of two
            // resource suffixes, chosen by DisplayType. GetPrintData supplies the text that
            // SaveFileBC saves as a text file.
            int resFlg = saveFileBc.SaveTextData(GetPrintData(), ref strResFlg);
        }



        /// <summary>ランプの最下部スクロール時</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ScrollChangeEvent(object sender, ScrollChangedEventArgs e)
        {
            // OK is enabled once the visible bottom reaches the end: for example, extent 1000,
            // viewport 400 and offset 600 give 1000 <= 1000. Nothing disables it again afterwards.
            if (e.ExtentHeight <= e.ViewportHeight + e.VerticalOffset)
            {
                btnOk.IsEnabled = true;
            }

            // The notice is hidden as soon as the list is scrolled away from the top in write
            // mode.
            if (e.VerticalOffset != 0 && this.WriteMode)
            {
                gridNotCheckMessage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>一覧クリック時</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void lstSettingCommon_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking the list also hides the notice, though only scrolling to the bottom enables
            // OK.
            gridNotCheckMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>一覧スクロール時</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void lstSettingCommon_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A mouse-wheel event hides the notice as well, even before any scroll offset changes.
            gridNotCheckMessage.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
