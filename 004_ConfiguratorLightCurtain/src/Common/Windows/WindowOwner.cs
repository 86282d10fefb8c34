/*
 * Picks the window a dialog should belong to: the application's active window, otherwise the main
 * window if it is shown, otherwise null, which callers take as a cue to centre on the screen.
 */
using System.Linq;
using System.Windows;

namespace Common.Windows
{
    /// <summary>
    /// ﾀﾞｲｱﾛｸﾞの親にするｳｨﾝﾄﾞｳを探します。
    /// </summary>
    internal static class WindowOwner
    {
        /// <summary>
        /// ｱｸﾃｨﾌﾞなｳｨﾝﾄﾞｳ、なければ表示中のﾒｲﾝｳｨﾝﾄﾞｳを返します。
        /// </summary>
        /// <returns>親にするｳｨﾝﾄﾞｳ。無い場合はnull</returns>
        public static Window Find()
        {
            if (Application.Current == null)
            {
                return null;
            }

            Window active = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (active != null)
            {
                return active;
            }

            Window main = Application.Current.MainWindow;
            if (main != null && main.IsVisible)
            {
                return main;
            }
            return null;
        }
    }
}
