/*
 * A licence key entry dialog. On Register it turns a fixed number, passed through Window1.Rand,
 * into a password, and derives an AES key and IV from that password. It then decrypts the hex text
 * the user typed and reads the first 8 plaintext bytes as a Shift-JIS decimal number. A nonzero
 * multiple of 2777 is accepted: the typed key, as a GUID, and a GUID made from today's encrypted
 * date are saved under APPDATA as GUL and GUD, and the process exits so the user restarts it.
 * SetWindowHelp must be called first, because every message depends on WH.bJaponese.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ItakatuBello
{
    /// <summary>
    /// WindowLicence.xaml の相互作用ロジック
    /// </summary>
    public partial class WindowLicence : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WindowLicence()
        {
            InitializeComponent();
        }
        /// <summary>
        /// ヘルプウィンドウと参照を保存
        /// </summary>
        /// <param name="wh"></param>
        public void SetWindowHelp(WindowHelp wh)
        {
            WH = wh;
            if (!WH.bJaponese)
            {
                this.Title = "Register License Key(serial key)";
                button_Register.Content = "Register";
                button_Cancel.Content = "Cencel";
            }
        }
        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 登録ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Register_Click(object sender, RoutedEventArgs e)
        {
            //AES暗号化 Key生成のための固定文言
            string password = "845013987";
            //AESのPassword
            password = Window1.Rand(int.Parse(password)).ToString();

            //Key生成用
            byte[] key0, iv0;
            //暗号化生成用変数
            Guid gd;

            // Any exception from hex parsing, decryption or GUID construction ends in the catch
            // below and is reported as a wrong key.
            try
            {
                //16バイトごとの８文字　合計16文字のPassword準備
                msAES.GenerateKeyFromPassword(password, 128, out key0, 128, out iv0);

                //AES 日付のみの暗号化
                gd = msAES.GetGUIDFromDate(key0, iv0);

                //プロダクトキーの表示値
                string keystr = texBox_LicenceKey.Text;

                //プロダクトキーの暗号作業用
                byte[] buf = msAES.FromHexString(keystr);

                //プロダクトキーは時刻を暗号化して貼り付け
                byte[] enc = msAES.Decrypt(key0, iv0, buf);
                //デコード
                string str = Encoding.GetEncoding("sjis").GetString(enc, 0, 8);
                // Any 8-character decimal fits in an Int32. A TryParse failure maps to 0, which
                // takes the invalid-key branch.
                Int32 time = Int32.TryParse(str, out var parsInt) ? parsInt : 0;

                //時間が無い場合は復号失敗
                if (time == 0)
                {
                    if (WH.bJaponese)
                    {
                        MessageBox.Show("不正なライセンスキーです。", " ", MBB, MBI, MBR, MBO);
                    }
                    else
                    {
                        MessageBox.Show("License Key is Invalid.", " ", MBB, MBI, MBR, MBO);
                    }
                    this.Close();
                }
                //7のレフレーン数なら登録
                else if ((time % 2777) == 0)
                {
                    //展示用プロダクトキーはガイドで登録する
                    Guid gd_product = new Guid(keystr);

                    //レジストリに登録
                    Regist.SetRegist("APPDATA", "GUL", gd_product.ToString());
                    //レジストリに登録
                    Regist.SetRegist("APPDATA", "GUD", gd.ToString());

                    if (WH.bJaponese)
                    {
                        MessageBox.Show("有効なライセンスキーが登録されました。", " ", MBB, MBI, MBR, MBO);
                        MessageBox.Show("もう一度起動してください。", " ", MBB, MBI, MBR, MBO);
                    }
                    else
                    {
                        MessageBox.Show("The valid License Key is registered.", " ", MBB, MBI, MBR, MBO);
                        MessageBox.Show("Please restart ItakatuBello", " ", MBB, MBI, MBR, MBO);
                    }

                    this.Close();

                    // Exit ends the whole process, so code after ShowDialog in the help window
                    // never runs on success.
                    Environment.Exit(0);
                }
            }
            catch
            {
                if (WH.bJaponese)
                {
                    MessageBox.Show("ライセンスキーが間違っています。再度確認の上、入力して下さい。", " ", MBB, MBI, MBR, MBO);
                }
                else
                {
                    MessageBox.Show("License Key is Invalid. Please reconfirm the Key and input again.", " ", MBB, MBI, MBR, MBO);
                }
                this.Close();
            }
        }
        /// <summary>
        /// These shared message box settings give an OK button, an asterisk icon and OK as the
        /// default result.
        /// </summary>
        MessageBoxButton MBB = MessageBoxButton.OK;
        MessageBoxImage MBI = MessageBoxImage.Asterisk;
        MessageBoxResult MBR = MessageBoxResult.OK;
        /// <summary>
        /// DefaultDesktopOnly shows the box on the default desktop, so it is not owned by this
        /// window.
        /// </summary>
        MessageBoxOptions MBO = MessageBoxOptions.DefaultDesktopOnly;
        private WindowHelp WH;
    }
}
