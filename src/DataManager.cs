/*
 * Saves a Game's progress as JSON in one file under Application.persistentDataPath and loads it
 * back. SaveFile copies the game's fields into a GameData and writes its UTF-8 JSON. LoadFile
 * parses that JSON and pushes each field back onto the same Game. InitDatamanager must run first,
 * because both methods read m_gameState and nothing else here sets it.
 */
using UnityEngine;
using System.IO;
using System.Text;
using HammerTime;

public class DataManager : MonoBehaviour
{
	Game m_gameState;
	
	// Start is called before the first frame update
	public void Start()
	{
		
	}

	public void InitDatamanager(Game game)
	{
		m_gameState = game;
	}
	public void SaveFile()
	{
		string destination = Application.persistentDataPath + "/NailingItSaveData.dat";
		FileStream saveFile;
		if (File.Exists(destination))
		{
			// OpenWrite keeps the old contents and starts writing at offset 0, so the SetLength
			// below is what removes leftover bytes when the new JSON is shorter.
			saveFile = File.OpenWrite(destination);
		}
		else
		{
			saveFile = File.Create(destination);
		} 
		
		var gameData = new GameData(
			m_gameState.Score, 
			m_gameState.CurrentHammerType, 
			m_gameState.CurrentNailType, 
			m_gameState.CurrentWoodType, 
			m_gameState.GetMaxAutoHammerCooldown(), 
			m_gameState.AutoClickUpgradeCost,
			m_gameState.GetInitalCost(),
			m_gameState.HammerTier,
			m_gameState.WoodTier,
			m_gameState.NailTier,
			m_gameState.Nails,
			m_gameState.Hits);
		byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(gameData));
		saveFile.Write(bytes, 0, bytes.Length);
		// Without this, a 120-byte save written over an earlier 150-byte save would leave 30 stale
		// bytes after the JSON.
		saveFile.SetLength(bytes.Length);

		saveFile.Close();

	}	
	public void LoadFile()
	{
		string source = Application.persistentDataPath + "/NailingItSaveData.dat";
		FileStream saveFile;
		
		if(File.Exists(source))
		{
			saveFile = File.OpenRead(source);
		}
		else
		{
			// With no file, the game state stays unchanged.
			Debug.LogError("File not found");
			return;
		}

		string json;
		using (var reader = new StreamReader(saveFile, Encoding.UTF8))
		{
			json = reader.ReadToEnd();
		}
		var data = JsonUtility.FromJson<GameData>(json);
		saveFile.Close();

		m_gameState.Score = data.Score;
		m_gameState.CurrentHammerType = data.Hammer;
		m_gameState.CurrentNailType = data.Nail;
		m_gameState.CurrentWoodType = data.Wood;
		m_gameState.HammerTier = data.CurrentHammerTier;
		m_gameState.NailTier = data.CurrentNailTier;
		m_gameState.WoodTier = data.CurrentWoodTier;
		m_gameState.Nails = data.Nails;
		m_gameState.Hits = data.Hits;
		m_gameState.SetMaxAutoHammer(data.MaxAutoClickCooldown);
		m_gameState.AutoClickUpgradeCost = data.AutoClickUpgradeCost;
		m_gameState.SetInitialCost(data.InitialCost);
	}
}
