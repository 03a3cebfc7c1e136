// Stand-in for the JsonFx JSON library's reader and writer: objects to JSON text and back, by their
// public fields and properties, with System.Text.Json doing the work. Enums are written by name and
// read by name or number; numbers may also be read from strings.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	static class JsonFxOptions
	{
		internal static readonly JsonSerializerOptions Options = Create();

		static JsonSerializerOptions Create()
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.PropertyNameCaseInsensitive = true;
			options.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			options.Converters.Add(new JsonStringEnumConverter());
			return options;
		}
	}

	public static class JsonReader
	{
		/// <summary>The object that the JSON text describes; default(T) for empty text.</summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return default(T);
			return JsonSerializer.Deserialize<T>(value, JsonFxOptions.Options);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object data)
		{
			if (data == null)
				return "null";
			return JsonSerializer.Serialize(data, data.GetType(), JsonFxOptions.Options);
		}
	}
}
