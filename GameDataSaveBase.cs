/*
 * Static helpers that read and write single game values through Unity's PlayerPrefs under a string
 * key. Each read passes the caller's current value as the default, so a key that was never saved
 * leaves the variable as it was. Bools are stored as the int 1 or 0 and read back as true for any
 * stored int above zero. A Vector3 is split across three float keys. RefreshData must be called to
 * write pending values to storage.
 */
using UnityEngine;

public class GameDataSaveBase
{
	//游戏数据读取
	public static void ReadInt(ref string name, ref int value)
	{
		//读取一个对象参数的值
		value = PlayerPrefs.GetInt(name, value);
	}
	//存储游戏数据，游戏中很多个值
	public static void SaveInt(ref string name, int value)
	{
		//存储或修改参数对象名称，及相应的值
		PlayerPrefs.SetInt(name, value);
	}
	//游戏数据读取
	public static void ReadFloat(ref string name, ref float value)
	{
		//读取一个对象参数的值
		value = PlayerPrefs.GetFloat(name, value);
	}
	//存储游戏数据，游戏中很多个值
	public static void SaveInt(ref string name, float value)
	{
		//存储或修改参数对象名称，及相应的值
		PlayerPrefs.SetFloat(name, value);
	}
	//游戏数据读取
	public static void ReadString(ref string name, ref string value)
	{
		//读取一个对象参数的值
		value = PlayerPrefs.GetString(name, value);
	}
	//存储游戏数据，游戏中很多个值
	public static void SaveString(ref string name, ref string value)
	{
		//存储或修改参数对象名称，及相应的值
		PlayerPrefs.SetString(name, value);
	}
	//游戏数据读取
	public static void ReadBool(ref string name, ref bool value)
	{
		//读取一个对象参数的值
		value = PlayerPrefs.GetInt(name, value ? 1 : 0) > 0;
	}
	//存储游戏数据，游戏中很多个值
	public static void SaveBool(ref string name, bool value)
	{
		//存储或修改参数对象名称，及相应的值
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}
	//游戏数据读取
	public static void ReadVector3(ref string name, ref Vector3 value)
	{
		//读取一个对象参数的值
		value.x = PlayerPrefs.GetFloat(name + "x", value.x);
		// Each component falls back to its own current value, so if only name + "x" was saved,
		// just x changes.
		value.y = PlayerPrefs.GetFloat(name + "y", value.y);
		value.z = PlayerPrefs.GetFloat(name + "z", value.z);
	}
	//存储游戏数据，游戏中很多个值
	public static void SaveVector3(ref string name, Vector3 value)
	{
		//存储或修改参数对象名称，及相应的值
		PlayerPrefs.SetFloat(name + "x", value.x);
		// These suffixes must match the ones ReadVector3 uses; a name of "pos" writes the keys
		// posx, posy and posz.
		PlayerPrefs.SetFloat(name + "y", value.y);
		PlayerPrefs.SetFloat(name + "z", value.z);
	}

	//游戏数据保存
	public static void RefreshData()
	{
		// Flushes every value set through PlayerPrefs to disk, not only the ones set in this
		// class.
		PlayerPrefs.Save();
	}
}
