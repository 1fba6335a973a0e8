/*
 * Writes a list of self-serializing objects as an int count followed by each item's WriteBinary,
 * and reads it back the same way.
 */
using System.Collections.Generic;
using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// A list of IDravatroSerializable: int count, then each item's own WriteBinary.
	/// </summary>
	public static class DravatroSerializerClass<TList, T> where TList : IList<T>, new() where T : IDravatroSerializable, new()
	{
		public static void Write(BinaryWriter i_Writer, TList i_List)
		{
			i_Writer.Write(i_List.Count);
			foreach(T l_Item in i_List)
			{
				l_Item.WriteBinary(i_Writer);
			}
		}

		public static void Read(BinaryReader i_Reader, out TList o_List)
		{
			o_List = new TList();
			int l_Count = i_Reader.ReadInt32();
			for(int l_I = 0; l_I < l_Count; ++l_I)
			{
				// Each item is a fresh T filled by ReadBinary, whose returned object must be a T
				// for the cast.
				o_List.Add((T)new T().ReadBinary(i_Reader));
			}
		}
	}
}
