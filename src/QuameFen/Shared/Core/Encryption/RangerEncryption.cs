using BririDex.Shared.Core.Encryption;

namespace QuameFen.Shared.Core.Encryption
{
    /// <summary>
    /// AES helper bound to one static 32-byte key and 16-byte vector, so every instance uses the
    /// same key material.
    /// </summary>
    public class RangerEncryption : SimpleAES
    {
        // Placeholder key material (32-byte key, 16-byte vector); supply the deployment values
        private static readonly byte[] m_byRangerKey = new byte[32];
        private static readonly byte[] m_byRangerVector = new byte[16];

        public RangerEncryption()
            : base(m_byRangerKey, m_byRangerVector)
        {
        }
    }
}
