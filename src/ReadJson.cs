/*
 * Reads the levels JSON from Resources in Awake; GetValue returns one named field of a level, with
 * the level number used as a string key.
 */
using UnityEngine;
using LitJson;

public class ReadJson : MonoBehaviour 
{
	string file;
	JsonData itemData;
	
	void Awake()
	{
		file = Resources.Load <TextAsset> ("levels").text;
		itemData = JsonMapper.ToObject (file);
	}

	public JsonData GetValue (int level, string name)
	{
		return itemData["Levels"][level.ToString ()][name].ToString();
	}
}
