/*
 * Shows a Microsoft.Win32 SaveFileDialog whose title and filter come from the FileType passed to
 * the constructor. Both public methods build a new dialog on every call and copy Title, FileName,
 * Filter and FilterIndex into it. SaveTextData asks for a path, writes the given text, and reports
 * the outcome through an int code and a ref message. OpenSaveFileDialog only asks for a path and
 * stores the chosen name back in FileName, which the caller reads afterwards.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Common.Properties;

namespace Bll
{
    /// <summary>
    /// 入力ファイルの保存時に使用するSaveFileDialog
    /// 標準設定で新規の場合
    /// </summary>
    public class SaveFileBC
    {
        /// <summary>
        /// 保存タイプ
        /// </summary>
        public enum FileType { Text, Slc ,Csv };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileType">保存タイプ</param>
        public SaveFileBC(FileType fileType)
        {
            // Only Slc and Text set a filter. Csv goes to the default branch, so Filter keeps its
            // default null value.
            switch (fileType)
            {
                case FileType.Slc:
                    Filter = Resources.CM0000_00_01040;
                    break;
                case FileType.Text:
                    Filter = Resources.CM0000_00_01030;
                    break;
                default:
                    break;
            }
            // Title and the cleared FileName apply to every FileType, whichever branch ran above.
            Title = Resources.CM0000_00_01010;
            FileName = string.Empty;
            FilterIndex = 0;
        }

        /// <summary>
        /// Being private, this constructor makes FileType the only way for outside code to create
        /// an instance.
        /// </summary>
        private SaveFileBC() { }

        /// <summary>
        /// プロパティ/ファイル名
        /// </summary>
        public string FileName { get; set; }
        
        /// <summary>
        /// プロパティ/タイトル
        /// </summary>
        private string Title { get; set; }
        
        /// <summary>
        /// プロパティ/フィルター
        /// </summary>
        private string Filter { get; set; }
        
        /// <summary>
        /// プロパティ/フィルター位置
        /// </summary>
        private int FilterIndex { get; set; }

        /// <summary>
        /// テキストの保存
        /// </summary>
        /// <param name="textData">テキストデータ</param>
        /// <param name="msg">メッセージ出力用の文字列</param>
        /// <returns>保存結果
        /// 0 : ファイルの書き込みを行った
        /// 1 : 入力が間違っていたため、閉じた
        /// 2 : 入力前に閉じられた
        /// </returns>
        public int SaveTextData(string textData, ref string msg)
        {
            // Starting at 2 means an accepted dialog whose OpenFile gives no stream, and throws
            // nothing, still returns 2 rather than 0.
            int ret = 2;

            // Null or empty text never opens the dialog. It returns 1 and sets msg to resource
            // MM0000_04_00030.
            if (!string.IsNullOrEmpty(textData))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                
                sfd.Title = this.Title;
                sfd.FileName = this.FileName;
                // The start folder is always the user's desktop here, while OpenSaveFileDialog
                // lets the caller choose one.
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                sfd.Filter = this.Filter;
                sfd.FilterIndex = this.FilterIndex;

                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as a cancel, which returns 2.
                if (sfd.ShowDialog() == true)
                {
                    try
                    {
                        // Disposing this stream also ends the write. The only result set inside
                        // this block is 0, and it is reached only when the stream is non-null.
                        using (Stream stream = sfd.OpenFile())
                        {
                            if (stream != null)
                            {
                                // Encoding.UTF8 makes the StreamWriter write a byte order mark
                                // before the text.
                                using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
                                {
                                    string csvText = string.Empty;
                                    csvText = textData;
                                    sw.Write(csvText);

                                    //閉じる
                                    sw.Close();
                                }

                                //閉じる(Usingしているがエラー防止のために一応)
                                stream.Close();

                                //正しく画面が閉じた場合0
                                ret = 0;
                            }
                        }
                    }
                    catch (IOException)
                    {
                        // Only IOException is turned into return code 1 with message
                        // MM0000_04_00040. Other exception types leave the method.
                        msg = Resources.MM0000_04_00040;
                        ret = 1;
                    }

                }
                else
                {
                    //入力前に閉じられた
                    ret = 2;
                }

            }
            else
            {
                // msg is assigned only on the two failure paths, so on success the caller's string
                // is left unchanged.
                msg = Resources.MM0000_04_00030;
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// ファイルを保存する
        /// </summary>
        /// <param name="dirPath">初期ディレクトリ</param>
        /// <returns>正しく保存したらTRUE</returns>
        public bool OpenSaveFileDialog(string dirPath)
        {
            // This method writes nothing itself. It only collects a path for the caller to use.
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = this.Title;
            sfd.FileName = this.FileName;

            //初期ディレクトリが無い場合はデスクトップ
            if (string.IsNullOrEmpty(dirPath))
            {
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
            else
            {
                sfd.InitialDirectory = dirPath;
            }
            
            sfd.Filter = this.Filter;
            sfd.FilterIndex = this.FilterIndex;

            //ダイアログを表示する
            if (sfd.ShowDialog() == true)
            {
                //正しく保存した
                this.FileName = sfd.FileName;
                // FileName is updated only on OK. After a cancel it keeps its earlier value.
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
