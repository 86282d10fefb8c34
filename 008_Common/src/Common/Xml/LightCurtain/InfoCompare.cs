/*
 * Supplies the shared helpers behind the settings classes' value semantics. ListEquals compares
 * lists element by element with a comparer from the caller, and CopyList deep-copies a list with a
 * copier from the caller. OperatorEquals implements == for the classes that override Equals.
 */
using System;
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データの値比較・複製の共通処理
    /// </summary>
    internal static class InfoCompare
    {
        /// <summary>
        /// 2つのリストを要素ごとに値で比較する
        /// </summary>
        /// <param name="a">比較するリスト</param>
        /// <param name="b">比較するリスト</param>
        /// <param name="equals">要素の比較方法</param>
        /// <returns>要素数と全要素が等しければtrue</returns>
        public static bool ListEquals<T>(List<T> a, List<T> b, Func<T, T, bool> equals) where T : class
        {
            // Reference checks come first, so two null lists are equal, and one null list is
            // unequal to any list.
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            if (a.Count != b.Count) return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (ReferenceEquals(a[i], b[i])) continue;
                // Null elements never reach the comparer, so the element ValueEquals methods need
                // no null check.
                if (a[i] == null || b[i] == null || !equals(a[i], b[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// リストを要素ごとに複製する
        /// </summary>
        /// <param name="source">複製元</param>
        /// <param name="copy">要素の複製方法</param>
        /// <returns>複製したリスト（複製元がnullなら空のリスト）</returns>
        public static List<T> CopyList<T>(List<T> source, Func<T, T> copy) where T : class
        {
            List<T> list = new List<T>();
            if (source == null) return list;
            foreach (T item in source)
            {
                // Null items stay null in the copy.
                list.Add(item == null ? null : copy(item));
            }
            return list;
        }

        /// <summary>
        /// 値比較する型の == 演算子の共通処理
        /// </summary>
        public static bool OperatorEquals<T>(T a, T b) where T : class
        {
            // ReferenceEquals and is null avoid the overloaded == that calls this method, so the
            // operator is not re-entered.
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return a.Equals(b);
        }
    }
}
