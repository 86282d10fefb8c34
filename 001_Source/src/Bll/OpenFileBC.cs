/*
 * Lets the user pick a settings file, loads it into the shared setting data, and keeps a list of
 * up to ten recently used files in the software settings. ShowOpenFileDialog opens in the location
 * stored under the open-file path setting, and LoadFileToSettingDataXml updates that setting only
 * after a file passes every check and is read. AddOpenFileHistory rebuilds the history from the
 * numbered slots in SoftSettingXml on every call, so the in-memory list is only a working copy.
 * Both writing methods save their changes with SoftSettingXml.Write straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using Common.Xml.LightCurtain;
using Common.Xml.Soft;
using Common.Util;
using Dal;
using Common.Xml;
using Structure.Com;
using Common;
using Dal.Com;

namespace Bll
{
    /// <summary>
    /// 開くファイルビジネスクラス
    /// </summary>
    public class OpenFileBC
    {
        /// <summary>
        /// 最大履歴数
        /// </summary>
        private const int USED_MAXCOUNT = 10;

        /// <summary>
        /// 使用したファイル情報
        /// </summary>
        private struct TUsedFile
        {
            /// <summary>
            /// Slot number the entry was stored under, 1 for the newest; used only to sort entries
            /// when reading and to find the oldest slot when the list is full.
            /// </summary>
            public int no;
            /// <summary>
            /// Name as written when the file was first added; reopening the same path keeps this
            /// name and ignores the new one.
            /// </summary>
            public string name;
            /// <summary>
            /// Full path; an exact, case-sensitive string match on this field decides whether a
            /// file is already in the history.
            /// </summary>
            public string path;
        }

        /// <summary>
        /// 使用したファイル情報リスト
        /// </summary>
        private List<TUsedFile> usedFileList = new List<TUsedFile>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpenFileBC()
        {
        }

        /// <summary>
        /// ファイルを開くダイアログを表示する
        /// 開くダイアログを表示します。
        /// </summary>
        /// <param name="filePath">ファイルまでのパス</param>
        /// <returns>ファイルを開くダイアログのOKボタン押下状態</returns>
        public bool ShowOpenFileDialog(out string filePath)
        {
            // 変数宣言
            OpenFileDialog openFileDlg = new OpenFileDialog();

            // ファイルを開くダイアログを設定する
            openFileDlg.FileName = string.Empty;
            // Title and filter text come from localized resources, so changing the allowed file
            // types means editing the resource rather than this method.
            openFileDlg.Title = Common.Properties.Resources.CM0000_00_01011;
            openFileDlg.Filter = Common.Properties.Resources.CM0000_00_01040;
            // Starts in the location that LoadFileToSettingDataXml records after the last
            // successful load, which links the two methods through the stored setting.
            openFileDlg.InitialDirectory = SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_OPEN_FILE_PATH).ToString();

            // ダイアログを表示
            bool? dlgRet = openFileDlg.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true counts as confirmed, and
            // both false and null take the cancel path.
            if (dlgRet == true)
            {
                // ファイル名が確定された
                filePath = openFileDlg.FileName;
                return true;
            }
            // ファイル名が確定されていない
            filePath = string.Empty;
            // On cancel the out value is still assigned an empty string, so callers should test
            // the return value rather than the path.
            return false;
        }

        /// <summary>
        /// ファイルを読み込みコードの設定データをxmlに反映する
        /// </summary>
        /// <param name="filePath">ファイルまでのパス</param>
        /// <param name="msg">メッセージ</param>
        public bool LoadFileToSettingDataXml(SettingDataType type, string filePath, ref string msg)
        {
            // 空
            if (type == SettingDataType.NONE)
            {
                // NONE is rejected with a plain Exception before any file access, so a caller must
                // pass a concrete setting data type.
                throw new Exception();
            }
            // ファイルの存在チェック
            if (!File.Exists(filePath))
            {
                // Each check sets msg to a resource message and returns false; msg is left
                // untouched on success.
                msg = Common.Properties.Resources.MM0000_04_00110;
                return false;
            }
            // ファイルの識別子チェック
            if (!SettingDataXml.CheckFile(filePath))
            {
                // The identifier check runs before the tamper check, so a file of the wrong kind
                // gets its own message instead of the tamper one.
                msg = Common.Properties.Resources.MM0000_04_00130;
                return false;
            }
            // ファイルの改ざんチェック
            if (SettingDataXml.CheckDataPassword(filePath))
            {
                // A true result from CheckDataPassword rejects the file, with the same message
                // that a failed read uses below.
                msg = Common.Properties.Resources.MM0000_04_00120;
                return false;
            }
            // ファイルを読み込む
            bool bRet = SettingDataXml.Read(filePath, type);
            // ファイルの読み込みに失敗した場合
            if (bRet == false)
            {
                // Because this message matches the tamper check, callers cannot tell the two
                // failures apart from msg alone.
                msg = Common.Properties.Resources.MM0000_04_00120;
                return false;
            }
            else
            {
                // オープンファイルパス設定データを退避
                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_OPEN_FILE_PATH, filePath);
                // The path is saved and written to storage only after a successful read, so a
                // failed load leaves the dialog's next starting location unchanged.
                SoftSettingXml.Write();
            }
            return true;
        }

        /// <summary>
        /// ファイル履歴を追加する
        /// </summary>
        /// <param name="fileName">使用したファイル名</param>
        /// <param name="filePath">使用したファイルまでのパス</param>
        public void AddOpenFileHistory(string fileName, string filePath)
        {
            #region 変数定義
            string setData = string.Empty;
            // isNew and i record whether filePath is already in the history and, if so, its
            // position in the sorted list.
            bool isNew = true;
            int i = 0;
            #endregion

            #region 使用したファイルリスト
            // The list is rebuilt from storage on every call, so entries from a previous call
            // never carry over.
            usedFileList.Clear();
            // Slots are numbered 1 to USED_MAXCOUNT, and each stored value has the form
            // "number,name,path".
            for (int no = 1; no <= USED_MAXCOUNT; no++)
            {
                // xmlから「使用したファイル名,使用したファイルまでのパス」の情報を取得
                string getData = (string)SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + no.ToString());
                // Empty slots are skipped, so gaps in the numbering are tolerated.
                if (getData != string.Empty)
                {
                    // xmlから取得した情報を「,」で区切る
                    string[] list = getData.Split(',');
                    // Only values that split into exactly three non-empty parts are kept; a name
                    // or path that contains a comma yields more parts, and that entry is dropped
                    // from the rebuilt history.
                    if (list.Length == 3
                        && !string.IsNullOrEmpty(list[0]) && !string.IsNullOrEmpty(list[1]) && !string.IsNullOrEmpty(list[2]))
                    {
                        // 使用したファイルリストに使用したファイル情報を追加する
                        TUsedFile tFile = new TUsedFile();
                        // int.Parse throws FormatException if the first part is not an integer,
                        // which ends the call before any slot is rewritten.
                        tFile.no = int.Parse(list[0]);
                        tFile.name = list[1];
                        tFile.path = list[2];
                        usedFileList.Add(tFile);
                    }
                }
            }
            #endregion

            #region 使用したファイルチェック
            isNew = true;
            i = 0;
            // ファイルを開く履歴IDで昇順にソート
            usedFileList.Sort((a, b) => a.no.CompareTo(b.no));
            // Only the first matching path is taken; because the comparison is exact, the same
            // file with different letter case counts as new.
            for (int j = 0; j < usedFileList.Count; j++)
            {
                // パスが一致したら
                if (usedFileList[j].path == filePath)
                {
                    // 新規の使用したファイルではない
                    isNew = false;
                    i = j;
                    break;
                }
            }
            #endregion

            #region 使用したファイルの作成
            // 使用したファイルを「”」にする
            for (int no = 1; no <= USED_MAXCOUNT; no++)
            {
                // All slots are cleared first, so slots beyond the new list length do not keep
                // stale values after the rewrite.
                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + no.ToString(), string.Empty);
            }

            if (!(isNew))
            {
                // 新規の使用したファイルではない場合

                // 使用したファイル名を上に持ち上げる
                // （更新日時順にするため）
                setData = (1).ToString() + ","
                        + usedFileList[i].name + ","
                        + usedFileList[i].path;

                // For an existing entry, the entry moves to slot 1 with its stored name and the
                // rest shift down in sorted order; for example, 1:A, 2:B, 3:C becomes 1:B, 2:A,
                // 3:C when B is reopened.
                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (1).ToString(), setData);

                // 使用したファイルのリストから削除
                usedFileList.Remove(usedFileList[i]);
                // After the removal, the remaining entries are renumbered from 2 in sorted order,
                // which closes the gap left by the moved entry.
                for (int no = 0; no < usedFileList.Count; no++)
                {
                    setData = (no + 2).ToString() + ","
                        + usedFileList[no].name + ","
                        + usedFileList[no].path;

                    SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (no + 2).ToString(), setData);
                }
            }
            else
            {
                // 新規の使用したファイルの場合
                if (usedFileList.Count < USED_MAXCOUNT)
                {
                    // 使用したファイルの最大数以下の場合
                    setData = (1).ToString() + ","
                        + fileName + ","
                        + filePath;

                    // With fewer than ten entries, the new file takes slot 1 and every existing
                    // entry moves down one slot; for example, three entries become four, in slots
                    // 1 to 4.
                    SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (1).ToString(), setData);
                    for (int no = 0; no < usedFileList.Count; no++)
                    {
                        setData = (no + 2).ToString() + ","
                            + usedFileList[no].name + ","
                            + usedFileList[no].path;

                        SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (no + 2).ToString(), setData);
                    }
                }
                else
                {
                    // 使用したファイルの最大数の場合
                    // 一番下のデータを消去する
                    foreach (var temp in usedFileList)
                    {
                        // When the list is full, the entry stored as number 10 is the oldest and
                        // is removed. Breaking right after Remove stops the foreach before it
                        // enumerates the changed list, which would otherwise throw.
                        if (temp.no == USED_MAXCOUNT)
                        {
                            usedFileList.Remove(temp);
                            break;
                        }
                    }

                    // 新規の使用したファイル名を上に持ち上げる
                    // （更新日時順にするため）
                    setData = (1).ToString() + ","
                         + fileName + ","
                         + filePath;

                    // The new file goes to slot 1, and the nine kept entries fill slots 2 to 10.
                    SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (1).ToString(), setData);

                    for (int no = 0; no < usedFileList.Count; no++)
                    {
                        setData = (no + 2).ToString() + ","
                            + usedFileList[no].name + ","
                            + usedFileList[no].path;

                        SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + (no + 2).ToString(), setData);
                    }
                }
            }

            // 使用したファイルxmlの更新
            SoftSettingXml.Write();
            #endregion
        }
    }
}
