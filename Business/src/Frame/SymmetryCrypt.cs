/*
 * Encrypts and decrypts strings in two separate ways. EncryptString and DecryptString run a .NET
 * symmetric algorithm whose key and IV are rebuilt from the Key field on every call, and they
 * exchange Base64 text. My_JiaMi and My_JieMi encode each character on its own: they add 3, XOR
 * the result with a two-digit number read from a digit string, and write it as hex. Text encrypted
 * by one instance only decrypts on an instance built with the same constructor arguments.
 */
using System.Text;
using System.Security.Cryptography;
using System;
using System.IO;

namespace Frame
{
	/// <summary>
	/// 对称加密的类
	/// </summary>
	public sealed class SymmetryCrypt
	{

		//声明对称算法变量
		private SymmetricAlgorithm mobjCryptoService;
		/// <summary>
		/// Feeds both GetSecretKey and GetInitIV; with the string constructor the caller's text
		/// comes first, so a long argument can push the suffix past the key size.
		/// </summary>
		private string Key;

		public enum SymmetryProvEnum
		{
			DES, RC2, Rijndael
		};

		public SymmetryCrypt()
		{
			mobjCryptoService = new RijndaelManaged();
			Key = "SYMMETRIC_KEY_PLACEHOLDER";
		}
		public SymmetryCrypt(string strKey)
		{
			mobjCryptoService = new RijndaelManaged();
			Key = strKey + "SYMMETRIC_KEY_PLACEHOLDER";
		}
		/// <summary>
		/// The default branch handles integers cast to the enum that match none of its three names.
		/// </summary>
		public SymmetryCrypt(SymmetryProvEnum NetSelected)
		{
			//根据算法提供者，实例化对称算法类
			switch (NetSelected)
			{
				case SymmetryProvEnum.DES:
					mobjCryptoService = new DESCryptoServiceProvider();
					break;
				case SymmetryProvEnum.RC2:
					mobjCryptoService = new RC2CryptoServiceProvider();
					break;
				case SymmetryProvEnum.Rijndael:
					mobjCryptoService = new RijndaelManaged();
					break;
				default:
					mobjCryptoService = new RijndaelManaged();
					break;
			}
			//设置初始化密钥
			Key = "SYMMETRIC_KEY_PLACEHOLDER";
		}

		//根据输入的秘密密钥字符串，获得可用的对称加密的密钥
		private byte[] GetSecretKey(string strKey)
		{
			//产生随机产生的密钥
			mobjCryptoService.GenerateKey();

			//获得正确密钥的大小
			int intKeySize = mobjCryptoService.Key.Length;

			//如果输入的字符串的长度大于密钥的长度，则截断
			if (strKey.Length > intKeySize)
				strKey = strKey.Substring(0, intKeySize);
			//如果输入的字符串的长度小于密钥的长度，则不足部分用空格补足
			else
				if (strKey.Length < intKeySize)
					strKey = strKey.PadRight(intKeySize, ' ');

			// GenerateKey is called so that Key.Length gives the algorithm's default key size in
			// bytes, such as 32 for Rijndael or 8 for DES; the string is cut or space-padded to
			// that many characters before encoding.
			return ASCIIEncoding.ASCII.GetBytes(strKey);
		}

		//根据传入的字符串，获得合适的对称加密初始化向量
		private byte[] GetInitIV(string strIV)
		{
			//产生随机产生的初始化向量
			mobjCryptoService.GenerateIV();

			//获得正确初始化向量的大小
			int intKeySize = mobjCryptoService.IV.Length;

			//如果输入的字符串的长度大于mobjCryptoService.IV的长度，则截断
			if (strIV.Length > intKeySize)
				strIV = strIV.Substring(0, intKeySize);
			//如果输入的字符串的长度小于mobjCryptoService.IV的长度，则不足部分用空格补足
			else
				if (strIV.Length < intKeySize)
					strIV = strIV.PadRight(intKeySize, ' ');

			// With Rijndael the IV is 16 bytes, so it is built from the first 16 characters of the
			// Key text.
			return ASCIIEncoding.ASCII.GetBytes(strIV);
		}

		//加密字符串
		public string EncryptString(string encryptString)
		{
			byte[] bytIn = System.Text.Encoding.UTF8.GetBytes(encryptString);
			MemoryStream ms = new MemoryStream();
			//设置密钥及密钥向量
			mobjCryptoService.Key = GetSecretKey(Key);
			mobjCryptoService.IV = GetInitIV(Key);
			ICryptoTransform cryptoTransform = mobjCryptoService.CreateEncryptor();
			CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write);
			cs.Write(bytIn, 0, bytIn.Length);
			// FlushFinalBlock writes the padded last block; without it the output would end short.
			cs.FlushFinalBlock();
			ms.Close();
			byte[] bytOut = ms.ToArray();
			ms.Flush();
			return Convert.ToBase64String(bytOut);
		}

		//解密字符串
		public string DecryptString(string decryptString)
		{
			try
			{
				// Bad Base64, a mismatched key or bad padding all land in the catch and return "",
				// the same result as decrypting an encrypted empty string.
				byte[] bytIn = Convert.FromBase64String(decryptString);
				MemoryStream ms = new MemoryStream(bytIn, 0, bytIn.Length);
				//设置密钥及密钥向量
				mobjCryptoService.Key = GetSecretKey(Key);
				mobjCryptoService.IV = GetInitIV(Key);
				ICryptoTransform cryptoTransform = mobjCryptoService.CreateDecryptor();
				CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Read);
				StreamReader sr = new StreamReader(cs);
				return sr.ReadToEnd();
			}
			catch
			{
				return "";
			}
		}

		public string My_JiaMi(string oldCode)
		{
			string Phrase = "";
			string HuanChong = "01234567890123456789012345678901234567890123456789012345678901";//二次密匙
			int x = 0;
			for (int i = 0; i < oldCode.Length; i++)
			{
				unchecked
				{
					ushort N1 = (ushort)(oldCode[i] + 3); //获取字符原始值
					// Two adjacent digits form a number from 0 to 99, for example i=0 gives 1 and
					// i=1 gives 12; the modulus 61 keeps index+1 in range.
					char c = (char)((((HuanChong[i % (HuanChong.Length - 1)]) - 48) * 10) + (HuanChong[i % (HuanChong.Length - 1) + 1] - 48));//获取对应二次密钥
					x = (N1) ^ c; // 与二次密钥进行运算
					string content2 = x.ToString("X");//转为十六进制字符串
					if (content2.Length < 2) //如果该字符串长度不够2位则补充0
					{
						content2 = "0" + content2;
					}
					// Results above 0xFF become Z plus four hex digits; for example '中' (0x4E2D)
					// at i=0 gives 0x4E30^1, written as Z4E31.
					if (content2.Length > 2) //超出两位（编码大于252的字符）则写成Z加四位
					{
						content2 = "Z" + x.ToString("X4");
					}
					Phrase = Phrase + content2;
				}
			}
			return Phrase;
		}

		public string My_JieMi(string oldCode)
		{
			string Phrase = "";
			string HuanChong = "01234567890123456789012345678901234567890123456789012345678901";
			char k = '0';
			// i counts decoded characters so the key digits line up with encoding; for example
			// "45" at i=0 gives 0x45^1=68, minus 3 gives 'A', and a lone trailing character is
			// ignored.
			for (int i = 0, p = 0; p + 1 < oldCode.Length; i++)
			{
				bool isLong = oldCode[p] == 'Z'; //Z开头的占四位
				string sq = isLong ? oldCode.Substring(p + 1, 4) : oldCode.Substring(p, 2);//截取相应位置的数据
				p += isLong ? 5 : 2;
				int n1 = int.Parse(sq, System.Globalization.NumberStyles.HexNumber); // 将截取的十六进制数字符串转换成数字
				char c = (char)(((HuanChong[i % (HuanChong.Length - 1)]) - 48) * 10 + ((HuanChong[i % (HuanChong.Length - 1) + 1]) - 48));//获取二次密匙
				k = (char)((n1 ^ c) - 3); //减去原先的加数
				Phrase += Convert.ToString(k);
			}
			return Phrase;
		}
	}
}
