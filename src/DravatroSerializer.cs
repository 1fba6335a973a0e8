/*
 * Writes and reads single int, long, float, bool and string values, and lists of them, in
 * BinaryWriter's encoding. The single-value class picks the case from the runtime value when
 * writing but from T when reading, so data must be read back with the same T it was written with.
 * The list class writes an int count, then hands each item to the single-value class; reading
 * builds a new list of that many items.
 */
using System.Collections.Generic;
using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// BinaryWriter's own encoding of int, long, float, bool and string.
	/// </summary>
	public static class DravatroSerializer<T>
	{
		public static void Write(BinaryWriter i_Writer, T i_Value)
		{
			switch(i_Value)
			{
				case int l_Int: i_Writer.Write(l_Int); break;
				case long l_Long: i_Writer.Write(l_Long); break;
				case float l_Float: i_Writer.Write(l_Float); break;
				case bool l_Bool: i_Writer.Write(l_Bool); break;
				case string l_String: i_Writer.Write(l_String); break;
				// A null string also lands here, because a type pattern never matches null.
				default: throw new System.NotSupportedException(typeof(T).Name);
			}
		}

		public static void Read(BinaryReader i_Reader, ref T io_Value)
		{
			object l_Value;
			if(typeof(T) == typeof(int)) l_Value = i_Reader.ReadInt32();
			else if(typeof(T) == typeof(long)) l_Value = i_Reader.ReadInt64();
			else if(typeof(T) == typeof(float)) l_Value = i_Reader.ReadSingle();
			else if(typeof(T) == typeof(bool)) l_Value = i_Reader.ReadBoolean();
			else if(typeof(T) == typeof(string)) l_Value = i_Reader.ReadString();
			else throw new System.NotSupportedException(typeof(T).Name);
			// This unboxing cast works because the branch above picked a value of exactly type T.
			io_Value = (T)l_Value;
		}
	}

	/// <summary>
	/// A list of those: int count, then the items.
	/// </summary>
	public static class DravatroSerializer<TList, T> where TList : IList<T>, new()
	{
		public static void Write(BinaryWriter i_Writer, TList i_List)
		{
			i_Writer.Write(i_List.Count);
			foreach(T l_Item in i_List)
			{
				DravatroSerializer<T>.Write(i_Writer, l_Item);
			}
		}

		public static void Read(BinaryReader i_Reader, ref TList io_List)
		{
			// The caller's list is replaced, not appended to.
			io_List = new TList();
			int l_Count = i_Reader.ReadInt32();
			for(int l_I = 0; l_I < l_Count; ++l_I)
			{
				T l_Item = default(T);
				DravatroSerializer<T>.Read(i_Reader, ref l_Item);
				io_List.Add(l_Item);
			}
		}
	}
}
