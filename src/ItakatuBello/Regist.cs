/*
 * Reads and writes string values under the application's per-user registry subtree in
 * HKEY_CURRENT_USER. Each key path is a fixed root with a caller-supplied subkey name appended.
 * The three existence checks all look directly in the APPDATA subkey, so values written with
 * SetRegist("APPDATA", ...) are the ones IsLicenceExists, IsTimeExists and IsExists report. All
 * members are static and need no setup.
 */
using System;
using Microsoft.Win32;

namespace ItakatuBello
{
    class Regist
    {
	/// <summary>
	/// 使用時点の確認
	/// </summary>
	/// <returns></returns>
	public static bool CheckOverTime()
        {
            // CurrentUserを基準にして、サブキーを開く。
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\APPDATA\GUD", false);

            // On the first call the GUD subkey is missing, so it is created and a value is
            // written. Both branches return true, so the result does not depend on whether the
            // subkey existed.
            if(regkey == null)
            {
                regkey = Registry.CurrentUser.CreateSubKey(@"Software\Norsaren\ItakatuBello\APPDATA\GUD");
                regkey.SetValue("123456", RegistryValueKind.String);
                return true;
            }
            else
            {
                string retValue = (string)regkey.GetValue("string");
                return true;
            }
        }

	/// <summary>
	/// ライセンス キーが登録済みかを確認
	/// </summary>
	/// <returns></returns>
	public static bool IsLicenceExists()
        {
            // CurrentUserを基準にして、サブキーを開く。
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\APPDATA", false);

            // 開けなかったのなら、falseで戻る。
            if (regkey == null)
                return false;
            // GUL is looked up as a value under APPDATA, not as a subkey. GetValue returns null
            // only when the name is absent, so any stored value counts as registered.
            if (regkey.GetValue("GUL") == null)
                return false;
            return true;
        }

	/// <summary>
	/// 時間キー登録済みかを確認
	/// </summary>
	/// <returns></returns>
	public static bool IsTimeExists()
        {
            // CurrentUserを基準にして、サブキーを開く。
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\APPDATA", false);

            // 開けなかったのなら、falseで戻る。
            if (regkey == null)
                return false;
            // GUD is written together with GUL when a licence key is accepted, so after a
            // successful registration both checks return true.
            if (regkey.GetValue("GUD") == null)
                return false;
            return true;
        }

	/// <summary>
	/// エレメントが登録済みかを確認
	/// </summary>
	/// <param name="Xkey"></param>
	/// <returns></returns>
	public static bool IsExists(String Xkey)
        {
            // CurrentUserを基準にして、サブキーを開く。
            RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\APPDATA", false);

            // 開けなかったのなら、falseで戻る。
            if (regkey == null)
                return false;
            // This is the general form of the two checks above. Any value name under APPDATA can
            // be tested, and the same null rule applies.
            if (regkey.GetValue(Xkey) == null)
                return false;
            return true;
        }
	/// <summary>
	/// 指定されたレジストリにキー登録
	/// </summary>
	/// <param name="RegiKey"></param>
	/// <param name="RegiName"></param>
	/// <param name="RegiValue"></param>
	public static void SetRegist(string RegiKey, string RegiName, string RegiValue)
	{
		// CurrentUserを基準にして、サブキーを開く。
		RegistryKey regkey =
			Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\" + RegiKey, false);


		// キーを作成
		regkey = Registry.CurrentUser.CreateSubKey(@"Software\Norsaren\ItakatuBello\" + RegiKey);
		// CreateSubKey opens the key with write access, creating it if needed, and this replaces
		// the read-only handle opened above. The value is stored as REG_SZ and overwrites any
		// existing value of the same name.
		regkey.SetValue(RegiName, RegiValue, RegistryValueKind.String);

		// キーを閉じる
		regkey.Close();

	}


	/// <summary>
	/// 指定されたレジストリキーを取得
	/// </summary>
	/// <param name="RegiKey"></param>
	/// <param name="RegiName"></param>
	/// <returns></returns>
	public static string GetRegist(string RegiKey, string RegiName)
        {
            // A missing subkey gives an empty string.
            string strRet = "";
            // CurrentUserを基準にして、サブキーを開く。
            RegistryKey regkey =
                Registry.CurrentUser.OpenSubKey(@"Software\Norsaren\ItakatuBello\" + RegiKey, false);

            if (regkey != null)
            {
                // If the subkey exists but the value does not, GetValue returns null, so the
                // method returns null rather than an empty string. A stored non-string value, such
                // as a DWORD, makes this cast throw InvalidCastException.
                strRet = (string)regkey.GetValue(RegiName);
            }
            else
            {
                strRet = "";
            }
            return strRet;
        }
        
    }
}
