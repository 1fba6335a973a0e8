using System.IO;

namespace DravatroSerialization
{
	public interface IDravatroSerializable
	{
		/// <summary>
		/// Fills this object and returns it.
		/// </summary>
		IDravatroSerializable ReadBinary(BinaryReader i_Reader);
		void WriteBinary(BinaryWriter i_Writer);
	}
}
