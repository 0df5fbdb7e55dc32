/*
 * Static helpers for AES-128 in CBC mode with zero padding, plus key derivation and hex parsing,
 * used by the licence check. GenerateKeyFromPassword produces the key and IV that Encrypt, Decrypt
 * and GetGUIDFromDate require. Encrypt and Decrypt both write into a fixed 16-byte array, so each
 * handles exactly one block of output. GetGUIDFromDate encrypts today's date as an 8-character
 * string and reinterprets the 16-byte ciphertext as a GUID.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ItakatuBello
{
    class msAES
    {
	/// -----------------------------------------------
	/// <summary>
	/// データを暗号化する
	/// </summary>
	/// <param name="key">Key</param>
	/// <param name="iv">IV</param>
	/// <param name="inStr">暗号化するデータ</param>
	/// <returns>暗号文</returns>
	public static byte[] Encrypt(byte[] key, byte[] iv, string inStr)
        {
            // AESオブジェクト
            AesCryptoServiceProvider AES = new AesCryptoServiceProvider();
            // These sizes are in bits, so the key and IV passed in must each be 16 bytes.
            AES.BlockSize = 128;
            AES.KeySize = 128;
            // CBCモードで暗号化する
            AES.Mode = CipherMode.CBC;
            // パディングは16で割り切れないときは0を詰める
            AES.Padding = PaddingMode.Zeros;

            // IV(初期化ベクタ)
            AES.IV = iv;
            // 暗号鍵
            AES.Key = key;

            // 対象の文字列を暗号化
            // 暗号化オブジェクトを生成
            ICryptoTransform encryptor = AES.CreateEncryptor();
            // 暗号化されたデータの出力先(暗号化後はこのバイト配列にデータが記録される)
            byte[] destData = new Byte[16];
            // A MemoryStream over a fixed array cannot grow. Input up to 16 UTF-8 bytes pads to
            // one block; 17 or more produce a second block, and the write throws
            // NotSupportedException.
            MemoryStream msDest = new System.IO.MemoryStream(destData);
            // 暗号化ストリームを生成
            CryptoStream csDecrpt = new CryptoStream(msDest, encryptor, CryptoStreamMode.Write);

            //暗号化するデータをストリームに書き込む(渡す)
            byte[] srcData = System.Text.Encoding.UTF8.GetBytes(inStr);
            System.IO.MemoryStream msData = new System.IO.MemoryStream(srcData);

            int cSize = 16;
            int i;
            byte[] dt = new byte[cSize];

            // Data is copied in 16-byte chunks. CryptoStream buffers partial blocks itself, so the
            // chunk size does not affect the output.
            while ((i = msData.Read(dt, 0, dt.Length)) > 0)
            {
                csDecrpt.Write(dt, 0, i);
            }

            // 後始末
            msData.Close();
            // Closing the CryptoStream flushes the final block with zero padding, so destData is
            // complete only after this call.
            csDecrpt.Close();
            encryptor.Dispose();
            msDest.Close();

            // 暗号化されたデータを返す
            return destData;
        }

	/// -----------------------------------------------
	/// <summary>
	/// データを復号化
	/// </summary>
	/// <param name="key">Key</param>
	/// <param name="iv">IV</param>
	/// <param name="inBuf">暗号化されたデータ</param>
	/// <returns>平文</returns>
	public static byte[] Decrypt(byte[] key, byte[] iv, byte[] inBuf)
        {

            // AESオブジェクト
            AesCryptoServiceProvider AES = new AesCryptoServiceProvider();

            AES.BlockSize = 128;
            AES.KeySize = 128;
            // CBCモードで暗号化する
            AES.Mode = CipherMode.CBC;
            // パディングは16で割り切れないときは0を詰める
            AES.Padding = PaddingMode.Zeros;

            // Keyを設定
            AES.Key = key;
            // IV(初期化ベクタ)は暗号化時と同じIVを使用する
            AES.IV = iv;

            // 暗号化されたデータを復号化
            // 暗号化されたデータをストリームに出力する
            MemoryStream msSrc = new System.IO.MemoryStream(inBuf);
            ICryptoTransform dencryptor = AES.CreateDecryptor();
            // With zero padding the decryptor does not strip trailing zeros, so the plaintext
            // always fills all 16 bytes, and callers read only the prefix they need.
            byte[] destData = new Byte[16];
            MemoryStream msDest = new System.IO.MemoryStream(destData);
            // A ciphertext longer than one block overflows the fixed output array. A partial block
            // cannot be decrypted and fails when the stream is closed.
            CryptoStream csDecrpt = new CryptoStream(msDest, dencryptor, CryptoStreamMode.Write);

            int cSize = 16;
            int i;
            byte[] dt = new byte[cSize];

            // 復号化したデータをストリームに出力する
            while ((i = msSrc.Read(dt, 0, dt.Length)) > 0)
            {
                csDecrpt.Write(dt, 0, i);
            }

            // 後始末
            msSrc.Close();
            csDecrpt.Close();
            dencryptor.Dispose();
            msDest.Close();

            return destData;
        }

	/// ---------------------------------------
	/// <summary>
	/// パスワードから共通鍵を生成する
	/// </summary>
	/// <param name="password">パスワード</param>
	/// <param name="keySize">鍵長</param>
	/// <param name="key">パスワードから生成した鍵</param>
	/// <param name="blockSize">ブロックサイズ</param>
	/// <param name="iv">パスワードから生成した鍵</param>
	static public void GenerateKeyFromPassword
	(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            //パスワードから共有キーと初期化ベクタを作成
            byte[] salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
            // Rfc2898DeriveBytes is PBKDF2, and the salt is fixed, so the same password always
            // yields the same key and IV.
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
            // Changing the iteration count changes every derived key, so existing licence keys
            // would no longer decrypt.
            deriveBytes.IterationCount = 1000;

            //鍵作成
            key = deriveBytes.GetBytes(keySize / 8);
            //IV作成
            iv = deriveBytes.GetBytes(blockSize / 8);
        }

	/// ---------------------------------------
	/// <summary>
	/// 今日の日付を暗号化してGUIDを生成する
	/// </summary>
	/// <param name="key">パスワードから生成した鍵</param>
	/// <param name="iv">パスワードから生成した鍵</param>
	static public Guid GetGUIDFromDate(byte[] key, byte[] iv)
        {
            byte[] destData = new Byte[16];
            String str;
            String mm;
            String nn;

            String ss;
            Guid gd;



            // 対象の文字列を暗号化
            str = System.DateTime.Today.Year.ToString("d4");
            mm = System.DateTime.Today.Month.ToString("d2");
            nn = System.DateTime.Today.Day.ToString("d2");
            ss = str + mm + nn;
            // The 8 UTF-8 bytes are zero-padded to one block, so the ciphertext fills destData
            // exactly.
            destData = msAES.Encrypt(key, iv, ss);
            // BitConverter gives hyphen-separated pairs, and removing the hyphens leaves 32 hex
            // digits. The GUID parsed from them prints back as the same hex in lowercase.
            String ks=System.BitConverter.ToString(destData).Replace("-", "");
            gd = new Guid(ks);
            return gd;
        }

	/// -------------------------------------
	/// <summary>
	/// 16進数文字列をバイト配列に変換
	/// </summary>
	/// <param name="str">16進数文字列</param>
	/// <returns></returns>
	static public byte[] FromHexString(String str)
        {
            int i;
            // An odd-length string drops its last character, and an empty string yields an empty
            // array.
            int len = str.Length / 2;
            byte[] buf = new byte[len];
            int index = 0;

            for (i = 0; i < len; i++)
            {
                // A pair that is not valid hex makes Convert.ToByte throw FormatException.
                buf[i] = Convert.ToByte(str.Substring(index,2), 16);
                index += 2;
            }
            return buf;
        }
    }
}
