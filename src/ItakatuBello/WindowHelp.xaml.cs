/*
 * A help window that switches its texts to English when the main window's Japanese check box is
 * unchecked, and opens the licence key dialog. SetWindow1 must run before the licence button is
 * used, because the dialog reads bJaponese from this window to choose its language.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ItakatuBello
{
    /// <summary>
    /// WindowHelp.xaml の相互作用ロジック
    /// </summary>
    public partial class WindowHelp : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WindowHelp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// ウィンドウ１の参照を保存
        /// </summary>
        /// <param name="win1"></param>
        public void SetWindow1(Window1 win1)
        {
            Win1 = win1;
            // IsChecked is a nullable bool, so an indeterminate (null) check box counts as not
            // Japanese.
            bJaponese = Win1.CheckBox_Giapponese.IsChecked == true;
            if (!bJaponese)
            {
                button_Licence.Content = "Register the License Key(serial key)";
                textBlock_ValidLicence.Text = "The valid Licence Key is registered.";
            }
        }
        /// <summary>
        /// ライセンスキー入力画面の表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Licence_Click(object sender, RoutedEventArgs e)
        {
            WindowLicence window = new WindowLicence();
            window.SetWindowHelp(this);
            // ShowDialog blocks until the licence dialog closes. After a successful registration
            // the process exits inside the dialog, so the line below runs only if no key was
            // accepted.
            window.ShowDialog();
            // The window is hidden rather than closed, so the same instance can be shown again.
            this.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 閉じるボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
        private Window1 Win1;
        /// <summary>
        /// This field is public because WindowLicence reads it to choose the language of its labels
        /// and messages.
        /// </summary>
        public bool bJaponese;
    }
}
