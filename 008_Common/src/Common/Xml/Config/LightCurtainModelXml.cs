/*
 * Loads LightCurtainModel.xml into a static list of models and answers lookups by series and
 * pitch. Each model holds a series, a pitch type and its beam counts. Read builds a new list and
 * swaps it in, and lookups search the list installed by the last Read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Common.Xml.Config
{
    /// <summary>
    /// モデル設定ファイル（LightCurtainModel.xml、読み取り専用）の読込みクラス
    /// </summary>
    /// <remarks>
    /// &lt;Models&gt;&lt;Model Series="SF4D" Pitch="F"&gt;&lt;BeamCount&gt;15&lt;/BeamCount&gt;…&lt;/Model&gt;…&lt;/Models&gt;
    /// </remarks>
    public static class LightCurtainModelXml
    {
        #region 定数

        /// <summary>ファイル名（実行ファイルのフォルダのData配下）</summary>
        private const string FILE_NAME = "LightCurtainModel.xml";

        #endregion

        #region メンバ変数

        /// <summary>モデル一覧</summary>
        private static List<LightCurtainModel> models = new List<LightCurtainModel>();

        #endregion

        #region メソッド

        /// <summary>
        /// モデル設定ファイルを読み込みます。ファイルが無い場合は一覧が空になります。
        /// </summary>
        public static void Read()
        {
            // 読み終えてから差し替える（読込み中も他のスレッドが前の一覧を参照できるように）
            List<LightCurtainModel> newModels = new List<LightCurtainModel>();

            // A null root still installs the empty list, clearing the models from an earlier Read.
            XElement root = DataFile.LoadRoot(FILE_NAME);
            if (root != null)
            {
                // Missing attributes become null. Each BeamCount element is parsed as an int and
                // throws on other text, which leaves the old list in place.
                newModels = root.Elements("Model").Select(model => new LightCurtainModel
                {
                    SeriesName = (string)model.Attribute("Series"),
                    PitchType = (string)model.Attribute("Pitch"),
                    BeamCountList = model.Elements("BeamCount").Select(count => (int)count).ToList(),
                }).ToList();
            }

            models = newModels;
        }

        /// <summary>
        /// シリーズとピッチ種別のモデルを取得します。
        /// </summary>
        /// <param name="series">シリーズ名</param>
        /// <param name="pitchType">ピッチ種別</param>
        /// <returns>モデル。該当が無い場合は光軸数が空のモデル</returns>
        public static LightCurtainModel GetLightCurtainModel(string series, string pitchType)
        {
            // Both names are compared by exact, case-sensitive string equality, and the first
            // match in file order wins.
            LightCurtainModel model = models.Find(m => m.SeriesName == series && m.PitchType == pitchType);
            if (model == null)
            {
                // Callers never get null. A miss yields a fresh model that is not stored in the
                // list and has only the requested series and pitch set.
                model = new LightCurtainModel { SeriesName = series, PitchType = pitchType };
            }
            return model;
        }

        #endregion
    }
}
