/*
 * About page: shows the product version of the executing assembly's file and closes with
 * ResultValue OK.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Common;

namespace SF4D.Pages
{
    public partial class P4004Version : Page
    {
        #region Constructor

        public P4004Version()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public DialogResult ResultValue { get; set; }

        #endregion

        #region Events
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            var fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.lblText2.Text = string.Format("Ver {0}", fileVersion.ProductVersion);

            // Focus on OK lets the user close the page with Enter.
            this.btnOK.Focus();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OUTパラメーターへ
            this.ResultValue = DialogResult.OK;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }
        #endregion
    }
}
