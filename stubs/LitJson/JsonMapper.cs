// Stand-in for LitJSON (LitJson.JsonMapper): hands on to System.Text.Json with public fields included
// (enums written as names, read from names or numbers; List<T>, Dictionary<string, T>), so ToObject<T>(ToJson(x)) round-trips x.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), s_options); }
		public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
	}
}
