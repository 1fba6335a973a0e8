using System.IO;

/// <summary>
/// One save slot: its key and how to load, save and reset the data behind it.
/// </summary>
public class RegisteredGameData
{
	public delegate void Load(BinaryReader i_Reader);
	public delegate void Save(BinaryWriter i_Writer);
	public delegate void Reset();

	public string m_Key;
	public Load m_Load;
	public Save m_Save;
	public Reset m_Reset;
}
