// Stand-in for Polenter's SharpSerializer (not the library itself): it hands the work to
// Newtonsoft.Json and writes UTF-8 JSON in both modes (the binary flag is accepted but changes nothing,
// so files written by the real library cannot be read). Like the library it stores public instance
// properties with both a public getter and setter (no fields, no indexers), keeps type names
// ("Type, Assembly"), and keeps the exact type of values held in object-typed slots, so a boxed int
// comes back as int and a List<int> as List<int>. The stream is neither closed nor disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Polenter.Serialization
{
	public class SharpSerializer
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto,
			TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			ContractResolver = new PropertiesResolver()
		};
		public SharpSerializer(bool binary) { }

		public void Serialize(object data, Stream stream)
		{
			using (StreamWriter text = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
			using (JsonTextWriter writer = new JsonTextWriter(text) { CloseOutput = false })
			{
				JsonSerializer.Create(settings).Serialize(writer, data, typeof(object));
			}
		}

		/// <summary>The object graph read from the stream; null for an empty stream, or (logged) for one it cannot read.</summary>
		public object Deserialize(Stream stream)
		{
			try
			{
				using (StreamReader text = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
				using (JsonTextReader reader = new JsonTextReader(text) { CloseInput = false })
				{
					return JsonSerializer.Create(settings).Deserialize(reader, typeof(object));
				}
			}
			catch (JsonException e)
			{
				UnityEngine.Debug.LogError("SharpSerializer: cannot read the data: " + e.Message);
				return null;
			}
		}
	}

	/// <summary>Public get/set properties only, and the exact-type converter on every object-typed slot.</summary>
	class PropertiesResolver : DefaultContractResolver
	{
		static readonly JsonConverter exact = new ExactObjectConverter();

		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			return base.GetSerializableMembers(objectType).Where(m =>
			{
				PropertyInfo p = m as PropertyInfo;
				return p != null && p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod() != null;
			}).ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			if (p.PropertyType == typeof(object)) p.Converter = exact;
			return p;
		}

		protected override JsonDictionaryContract CreateDictionaryContract(Type objectType)
		{
			JsonDictionaryContract c = base.CreateDictionaryContract(objectType);
			if (c.DictionaryValueType == typeof(object)) c.ItemConverter = exact;
			return c;
		}

		protected override JsonArrayContract CreateArrayContract(Type objectType)
		{
			JsonArrayContract c = base.CreateArrayContract(objectType);
			if (c.CollectionItemType == typeof(object)) c.ItemConverter = exact;
			return c;
		}
	}

	/// <summary>
	/// For values in object-typed slots: numbers other than long and double, chars, enums and dates
	/// are written as {"$type": "Type, Assembly", "$value": value} so they come back as that type;
	/// anything else is written with its type name when it is not a plain JSON value.
	/// </summary>
	class ExactObjectConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) { return true; }

		static bool Wrapped(Type t)
		{
			return (t.IsPrimitive && t != typeof(bool) && t != typeof(long) && t != typeof(double))
				|| t.IsEnum || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan) || t == typeof(Guid);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null || !Wrapped(value.GetType()))
			{
				serializer.Serialize(writer, value, typeof(object));
				return;
			}
			Type t = value.GetType();
			writer.WriteStartObject();
			writer.WritePropertyName("$type");
			writer.WriteValue(t.FullName + ", " + t.Assembly.GetName().Name);
			writer.WritePropertyName("$value");
			serializer.Serialize(writer, value, t);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null) return null;
			JToken token = JToken.Load(reader);
			JObject o = token as JObject;
			if (o != null && o.Count == 2 && o["$value"] != null && o["$type"] != null)
			{
				string name = (string)o["$type"];
				int comma = name.IndexOf(',');
				Type t = serializer.SerializationBinder.BindToType(name.Substring(comma + 1).Trim(), name.Substring(0, comma).Trim());
				return o["$value"].ToObject(t, serializer);
			}
			using (JsonReader inner = token.CreateReader())
			{
				return serializer.Deserialize(inner, typeof(object));
			}
		}
	}
}
