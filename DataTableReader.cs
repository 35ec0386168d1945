/*
 * Turns a JSON array text asset from Resources/Data into a list of rows, returning an empty list
 * when the asset is missing or parses to null. It also turns a saved JSON string into an object,
 * giving null when the save is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 读取配置表：Resources/Data/<表名> 的 JSON 文本（每行一个对象的数组），
/// 以及玩家存档中保存的 JSON 实时数据
/// </summary>
public static class DataTableReader
{
	public static List<T> Read<T>(string table)
	{
		TextAsset textAsset = Resources.Load("Data/" + table) as TextAsset;
		if (textAsset == null)
		{
			Debug.LogError("Data table not found: Data/" + table);
			return new List<T>();
		}
		List<T> rows = LitJson.JsonMapper.ToObject<List<T>>(textAsset.text);
		if (rows == null)
		{
			rows = new List<T>();
		}
		return rows;
	}

	/// <summary>
	/// 存档中的实时数据，没有存档时返回null
	/// </summary>
	public static T ReadSaved<T>(string saved) where T : class
	{
		if (string.IsNullOrEmpty(saved))
		{
			return null;
		}
		return LitJson.JsonMapper.ToObject<T>(saved);
	}
}
