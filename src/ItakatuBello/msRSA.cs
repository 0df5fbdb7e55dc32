/*
 * Static RSA helpers built on RSACryptoServiceProvider. Keys pass as XML strings and ciphertext as
 * Base64. CreateKeys supplies the public key for EncryptRSA and the private key for DecryptRSA.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ItakatuBello
{
    class msRSA
    {

	/// ---------------------------------------
	/// <summary>
	/// 公開鍵と秘密鍵の作成
	/// </summary>
	/// <param name="publicKey">公開鍵</param>
	/// <param name="privateKey">秘密鍵</param>
	static public void CreateKeys(out string publicKey, out string privateKey)
	{
		// Each new provider generates a fresh random key pair, so every call returns a different
		// pair.
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();  // 公開鍵と秘密鍵の作成  
		publicKey = rsa.ToXmlString(false);                             // 公開鍵の取得  
		// The private XML also carries the public parameters, so it works for encryption as well.
		privateKey = rsa.ToXmlString(true);                             // 秘密鍵の取得  
   }
	/// ---------------------------------------
	/// <summary>
	/// RSAを使用した文字列の暗号化
	/// </summary>
	/// <param name="str">暗号化する文字列</param>
	/// <param name="publicKey">暗号化に使用する公開鍵</param>
	/// <returns></returns>
	static public string EncryptRSA(string str, string publicKey)
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();              // RSAオブジェクトのインスタンスを作成  
		rsa.FromXmlString(publicKey);                                               // 公開鍵を指定  
		byte[] buf = Encoding.UTF8.GetBytes(str);                                     // 文字列をbyte配列に変換  
		// false selects PKCS#1 v1.5 padding, which limits the plaintext to the key size in bytes
		// minus 11. Longer input throws CryptographicException.
		byte[] bufEncrypt = rsa.Encrypt(buf, false);                                // 暗号化 
		return Convert.ToBase64String(bufEncrypt);                                  // 暗号化された文字列を返す  
	}

	/// ---------------------------------------  
	/// <summary>  
	/// RSAを使用した文字列の復号  
	/// </summary>  
	/// <param name="str">復号する文字列</param>  
	/// <param name="privateKey">復号に使用する秘密鍵</param>  
	/// <returns></returns>  
	static public string DecryptRSA(string str, string privateKey)
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();              // RSAオブジェクトのインスタンスを作成  
		rsa.FromXmlString(privateKey);                                              // 秘密鍵を指定  
		byte[] buf = Convert.FromBase64String(str);                                 // 文字列をbyte配列に変換  
		// Decryption must use the same padding flag as encryption. A wrong key or altered
		// ciphertext throws CryptographicException.
		byte[] bufDecrypt = rsa.Decrypt(buf, false);                                // 復号化  
		return Encoding.UTF8.GetString(bufDecrypt);                                   // 復号された文字列を返す  
	}
}
}
