using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One file, save.dat in persistentDataPath: int version, int count, then per key a string key,
/// an int length and that many bytes. Each key's blob is read and written on its own, so one slot
/// reading less than it once wrote cannot shift the next.
/// </summary>
public class SaveGameManager : Singleton<SaveGameManager>
{
	private const int c_Version = 2;

	/// <summary>
	/// The version of the file that was loaded (c_Version when there was none).
	/// </summary>
	public int m_FileVersion = c_Version;

	// Blobs of every key in the file, kept even for keys nobody registers this run.
	private Dictionary<string, byte[]> m_Blobs = new Dictionary<string, byte[]>();
	private List<RegisteredGameData> m_Registered = new List<RegisteredGameData>();

	private string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.dat"); }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();

		if(File.Exists(FilePath))
		{
			using(BinaryReader l_Reader = new BinaryReader(File.OpenRead(FilePath)))
			{
				m_FileVersion = l_Reader.ReadInt32();
				int l_Count = l_Reader.ReadInt32();
				for(int l_I = 0; l_I < l_Count; ++l_I)
				{
					string l_Key = l_Reader.ReadString();
					m_Blobs[l_Key] = l_Reader.ReadBytes(l_Reader.ReadInt32());
				}
			}
		}
	}

	/// <summary>
	/// Loads the key's data at once if the file has it, else resets it.
	/// </summary>
	public void Register(string i_Key, RegisteredGameData.Load i_Load, RegisteredGameData.Save i_Save, RegisteredGameData.Reset i_Reset)
	{
		m_Registered.RemoveAll(l_Data => l_Data.m_Key == i_Key);
		m_Registered.Add(new RegisteredGameData { m_Key = i_Key, m_Load = i_Load, m_Save = i_Save, m_Reset = i_Reset });

		byte[] l_Blob;
		if(m_Blobs.TryGetValue(i_Key, out l_Blob))
		{
			using(BinaryReader l_Reader = new BinaryReader(new MemoryStream(l_Blob)))
			{
				i_Load(l_Reader);
			}
		}
		else
		{
			i_Reset();
		}
	}

	// The system may end a paused app without another call.
	void OnApplicationPause(bool i_Pause)
	{
		if(i_Pause)
		{
			SaveAllData();
		}
	}

	void OnApplicationQuit()
	{
		SaveAllData();
	}

	public void SaveAllData()
	{
		foreach(RegisteredGameData l_Data in m_Registered)
		{
			MemoryStream l_Stream = new MemoryStream();
			using(BinaryWriter l_Writer = new BinaryWriter(l_Stream))
			{
				l_Data.m_Save(l_Writer);
			}
			m_Blobs[l_Data.m_Key] = l_Stream.ToArray();
		}

		Directory.CreateDirectory(Application.persistentDataPath);
		using(BinaryWriter l_Writer = new BinaryWriter(File.Create(FilePath)))
		{
			l_Writer.Write(c_Version);
			l_Writer.Write(m_Blobs.Count);
			foreach(KeyValuePair<string, byte[]> l_Blob in m_Blobs)
			{
				l_Writer.Write(l_Blob.Key);
				l_Writer.Write(l_Blob.Value.Length);
				l_Writer.Write(l_Blob.Value);
			}
		}
	}
}
