/*
 * Converts between JSON text and flat string-to-string dictionaries using the JsonFx writer and
 * reader.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

public class JsonEx : MonoBehaviour {

	public static string Write(Dictionary<string, string> dic)
	{
		return JsonWriter.Serialize (dic);
	}

	public static Dictionary<string,string> Read(string json)
	{
		return JsonReader.Deserialize<Dictionary<string,string>> (json);
	}
}
