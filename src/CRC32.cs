/*
 * Computes a CRC-32 of a byte array using a 256-entry table built once when the class first loads.
 */
namespace DRAVATRO
{
	/// <summary>
	/// Standard CRC-32 (IEEE 802.3, reflected, initial and final XOR 0xFFFFFFFF).
	/// </summary>
	public static class CRC32
	{
		private static readonly uint[] m_Table = MakeTable();

		private static uint[] MakeTable()
		{
			uint[] l_Table = new uint[256];
			for(uint l_I = 0; l_I < 256; ++l_I)
			{
				uint l_Crc = l_I;
				for(int l_Bit = 0; l_Bit < 8; ++l_Bit)
				{
					l_Crc = (l_Crc & 1) != 0 ? (l_Crc >> 1) ^ 0xEDB88320u : l_Crc >> 1;
				}
				l_Table[l_I] = l_Crc;
			}
			return l_Table;
		}

		public static uint Compute(byte[] i_Data)
		{
			uint l_Crc = 0xFFFFFFFFu;
			foreach(byte l_Byte in i_Data)
			{
				l_Crc = m_Table[(l_Crc ^ l_Byte) & 0xFF] ^ (l_Crc >> 8);
			}
			// Empty input skips the loop, so the result is 0xFFFFFFFF XOR 0xFFFFFFFF, which is
			// zero.
			return l_Crc ^ 0xFFFFFFFFu;
		}
	}
}
