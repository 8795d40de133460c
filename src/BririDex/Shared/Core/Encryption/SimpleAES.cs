using System;
using System.Security.Cryptography;
using System.Text;

namespace BririDex.Shared.Core.Encryption
{
    /// <summary>
    /// AES (CBC, PKCS7) with a fixed key and vector. Strings are UTF-8 text; cipher text is Base64.
    /// </summary>
    public class SimpleAES
    {
        private readonly byte[] m_byKey;
        private readonly byte[] m_byVector;

        /// <param name="byKey">16, 24 or 32 bytes</param>
        /// <param name="byVector">16 bytes</param>
        public SimpleAES(byte[] byKey, byte[] byVector)
        {
            m_byKey = byKey ?? throw new ArgumentNullException(nameof(byKey));
            m_byVector = byVector ?? throw new ArgumentNullException(nameof(byVector));
        }

        public string EncryptToString(string sPlainText)
        {
            using (Aes oAes = CreateAes())
            {
                byte[] byPlain = Encoding.UTF8.GetBytes(sPlainText ?? "");
                return System.Convert.ToBase64String(oAes.EncryptCbc(byPlain, m_byVector, PaddingMode.PKCS7));
            }
        }

        /// <summary>
        /// Null or empty gives ""; text that is not Base64 or not encrypted with this key throws.
        /// </summary>
        public string DecryptFromString(string sCipherText)
        {
            if (String.IsNullOrEmpty(sCipherText))
            {
                return "";
            }

            using (Aes oAes = CreateAes())
            {
                byte[] byCipher = System.Convert.FromBase64String(sCipherText);
                return Encoding.UTF8.GetString(oAes.DecryptCbc(byCipher, m_byVector, PaddingMode.PKCS7));
            }
        }

        private Aes CreateAes()
        {
            Aes oAes = Aes.Create();
            oAes.Key = m_byKey;
            return oAes;
        }
    }
}
