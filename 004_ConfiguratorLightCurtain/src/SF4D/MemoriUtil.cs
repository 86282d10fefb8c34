/*
 * Draws the numbered scale labels under the optical axes on a canvas. The canvas width is split
 * into one equal slot per axis, and labels go at the first axis, at multiples of a spacing chosen
 * from the axis count, and at the last axis. Labels outside the selected range are dimmed. Values
 * are shown as axis numbers, millimetres or inches according to UiSettings, with pitch and
 * first-axis distance taken from live communication data or from the saved communication settings.
 * Finally the label before the last one is removed when the two overlap.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Util;
using Common.Xml.LightCurtain;
using Dal;

namespace SF4D
{
    /// <summary>
    /// 設定画面に表示するﾒﾓﾘのﾕｰﾃｨﾘﾃｨｸﾗｽです。
    /// </summary>
    public class MemoriUtil
    {
        /// <summary>
        /// 光軸のﾒﾓﾘを書きます。
        /// </summary>
        /// <param name="canvas">Canvas</param>
        /// <param name="totalStart">総光軸開始番号</param>
        /// <param name="totalEnd">総光軸終了番号</param>
        /// <param name="selectStart">選択光軸開始番号</param>
        /// <param name="selectEnd">選択光軸終了番号</param>
        /// <param name="isComData">true:通信中 false:通信中以外(初期値)</param>
        public static void DrawMemori(Canvas canvas, 
            int totalStart, 
            int totalEnd, 
            int selectStart, 
            int selectEnd,
            bool isComData = false)
        {
            // 総光軸開始番号か総光軸終了番号がおかしい場合
            if (totalStart < 1 || totalEnd < totalStart + 2)
            {
                // At least three axes starting at 1 or above are required, so 1 to 2 is rejected
                // and 1 to 3 accepted; on rejection the canvas is left unchanged and only an error
                // is logged.
                string msg = string.Format(
                    "[MemoriUtil.DrawMemori()] 開始光軸[={0}]または終了光軸[={1}]に異常値があるため終了(アプリケーションエラー対策)",
                    totalStart, totalEnd
                    );
                Framework.Util.Log.LogManager.Error(msg);
                return;
            }

            canvas.Children.Clear(); //一旦ｸﾘｱして再描画
            int allAxis = totalEnd - totalStart + 1;
            // One slot per axis: axes 1 to 48 on a canvas 480 wide give 48 slots of width 10.
            double spaceArea = canvas.Width / allAxis;

            int memoriSpace = CalculateMemoriSpace(allAxis); //ﾒﾓﾘの間隔を決める
            int memoriUnit;
            int memoriKijun;
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Axis)
            {
                //<--光軸単位の場合
                memoriUnit = 1;
                memoriKijun = 0;
            }
            else
            {
                //<--mm、inch単位の場合

                //通信中ﾃﾞｰﾀ表示の場合
                memoriUnit = 0;
                // Unit and offset stay 0 in mm or inch mode when no settings are available.
                memoriKijun = 0;
                if (isComData)
                {
                    //投光器/受光器の通信ﾃﾞｰﾀを取得
                    var configInfo = LightCurtainMem.GetConfigSettings(LightCurtainMem.GetSendTarget());

                    // The selected channel indexes the settings list; its pitch type gives both
                    // the pitch used as the unit and the first axis's distance.
                    if (0 < configInfo.Count)
                    {
                        //光軸ﾋﾟｯﾁを用紙ｻｲｽﾞとして決定
                        memoriUnit = LightCurtainUtil.GetPitchSize(configInfo[UiSettings.GetInstance().SelectedChanel].PitchType);
                        //最初の光軸の知らせ
                        memoriKijun = LightCurtainUtil.GetFirstAxisDistance(configInfo[UiSettings.GetInstance().SelectedChanel].PitchType);
                    }
                }
                else
                {
                    var configInfo = SettingDataXml.GetConfigInfo(SettingDataType.Communication);

                    if (0 < configInfo.Settings.Count)
                    {
                        //光軸ﾋﾟｯﾁを用紙ｻｲｽﾞとして決定
                        memoriUnit = LightCurtainUtil.GetPitchSize(configInfo.Settings[UiSettings.GetInstance().SelectedChanel].PitchType);
                        //最初の光軸の知らせ
                        memoriKijun = LightCurtainUtil.GetFirstAxisDistance(configInfo.Settings[UiSettings.GetInstance().SelectedChanel].PitchType);
                    }
                }
            }

            for (int idx = totalStart; idx <= totalEnd; idx++)
            {
                var memoriOpacity = 0.7;

                //光軸開始番号から光軸終了番号に含まれる場合。
                //見やすさ向上のために"<=/>= ← ==/!="みたいなことをしてます。
                //マジックナンバー回避のため倍率を計算していれていますが、この値は可変です・・
                //気をつけてください
                if (selectStart * memoriUnit <= idx * memoriUnit && 
                    !(selectEnd * memoriUnit < idx * memoriUnit))
                {
                    // With a unit of 1 this is selectStart <= idx <= selectEnd; for a selection of
                    // 5 to 10 only those labels get full opacity, the rest stay at 0.7.
                    memoriOpacity = 1;
                }

                // Axis 1, every multiple of the spacing and the last axis get labels; for axes 1
                // to 48 with spacing 5 that is 1, 5, 10, ..., 45 and 48.
                if (idx == 1 || idx % memoriSpace == 0 || idx == totalEnd)
                {
                    Label memori = new Label()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)),
                        Opacity = memoriOpacity,
                        FontFamily = new FontFamily("メイリオ"),
                        FontSize = 12
                    };

                    if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Axis)
                    {
                        memori.Content = (idx * memoriUnit).ToString();
                    }
                    else if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Mm)
                    {
                        // The mm value is (idx - 1) times the pitch plus the first-axis distance;
                        // with pitch 10 and distance 5, axis 3 reads 25.
                        memori.Content = ((idx * memoriUnit) + memoriKijun - memoriUnit).ToString();
                    }
                    else
                    {
                        int mmVal = ((idx * memoriUnit) + memoriKijun - memoriUnit);
                        memori.Content = ConvertUtil.MillimeterToInch(mmVal).ToString();
                    }

                    // Labels are centred in their slot and shifted left by the GetAdjustment
                    // amount; with slot width 10, the third axis of the range is centred at 25.
                    double left = ((idx - totalStart) * spaceArea) + spaceArea / 2 - GetAdjustment(memori);
                    Canvas.SetLeft(memori, left);
                    canvas.Children.Add(memori);
                }
            }
            // 大きいﾒﾓﾘをなるべく出したいので、
            // 最後の数値付きﾒﾓﾘの一つ前のﾒﾓﾘと、
            // 最後の数値付きﾒﾓﾘが被っており、
            // 最後の数値付きﾒﾓﾘが最大光軸数と一致していない時は、
            // 最後の数値付きﾒﾓﾘの一つ前のﾒﾓﾘを削除する
            Label memoriBeforeEnd = (Label)canvas.Children[canvas.Children.Count - 2];
            // The last child is always the end label, because idx == totalEnd always adds one.
            Label memoriEnd = (Label)canvas.Children[canvas.Children.Count - 1];
            // The two labels overlap when the previous label's measured right edge lies past the
            // last label's left edge; the previous one is then removed so the end value stays.
            if ((Canvas.GetLeft(memoriBeforeEnd) + GetLabelSize(memoriBeforeEnd)) >
                (Canvas.GetLeft(memoriEnd)))
            {
                canvas.Children.Remove(memoriBeforeEnd);
            }
        }

        #region プライベートメソッド
        /// <summary>
        /// ﾒﾓﾘの数と間隔を調整する(ﾒﾓﾘを0から始めない場合はここも調整すること)
        /// </summary>
        /// <param name="memoriCnt">ﾒﾓﾘの数</param>
        private static int CalculateMemoriSpace(int memoriCnt)
        {
            int result;
            // Fewer than 41 axes label every axis, except that 26 to 40 axes in mm or inch use 5;
            // 41 to 120 axes use 5, and 121 or more use 10.
            if (memoriCnt < 41)
            {
                if (memoriCnt > 25 && UiSettings.GetInstance().AreaUnitType != UiSettings.MemoriUnitTypes.Axis)
                {
                    result = 5;
                }
                else
                {
                    result = 1;
                }
            }
            else if (memoriCnt < 121)
            {
                result = 5;
            }
            else
            {
                result = 10;
            }
            return result;
        }
        /// <summary>
        /// ずれの微調整(ﾒﾓﾘを0から始めている)
        /// </summary>
        /// <param name="label">対象のﾗﾍﾞﾙ</param>
        private static double GetAdjustment(Label label)
        {
            double val = GetLabelSize(label);
            // Shorter texts are shifted further relative to their width, so a one-character label
            // moves by 1.3 times its width; five or more characters are not shifted.
            switch (label.Content.ToString().Length)
            {
                case 1 :
                    return val * 1.3;
                case 2 :
                    return val * 0.9;
                case 3 :
                    return val * 0.8;
                case 4 :
                    return val * 0.7;
                default :
                    return 0;
            }
        }
        /// <summary>
        /// Labelの幅を取得
        /// </summary>
        private static double GetLabelSize(Label label)
        {
            var typeface = new Typeface(
                label.FontFamily, label.FontStyle,
                label.FontWeight, label.FontStretch);
            // The width is measured with the label's own font settings and the current culture, so
            // it matches the text that will be drawn.
            var formattedText = new FormattedText(
                (string)label.Content, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, typeface, label.FontSize,
                label.Foreground);
            return formattedText.Width;
        }
        #endregion
    }
}
