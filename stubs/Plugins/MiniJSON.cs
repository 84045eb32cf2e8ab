// Stand-in of the MiniJSON helper: objects become Hashtable, arrays ArrayList, numbers double.
// Parsing and writing are handed on to System.Text.Json.
using System.Collections;
using System.IO;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>Null for empty or invalid text.</summary>
	public static object jsonDecode(string iJson)
	{
		if (string.IsNullOrEmpty(iJson))
			return null;
		try
		{
			using (JsonDocument l_Document = JsonDocument.Parse(iJson))
				return Read(l_Document.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Read(JsonElement iElement)
	{
		switch (iElement.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable l_Table = new Hashtable();
				foreach (JsonProperty l_Property in iElement.EnumerateObject())
					l_Table[l_Property.Name] = Read(l_Property.Value);
				return l_Table;
			case JsonValueKind.Array:
				ArrayList l_List = new ArrayList();
				foreach (JsonElement l_Item in iElement.EnumerateArray())
					l_List.Add(Read(l_Item));
				return l_List;
			case JsonValueKind.Number: return iElement.GetDouble();
			case JsonValueKind.String: return iElement.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object iJson)
	{
		MemoryStream l_Stream = new MemoryStream();
		using (Utf8JsonWriter l_Writer = new Utf8JsonWriter(l_Stream))
			Write(l_Writer, iJson);
		return System.Text.Encoding.UTF8.GetString(l_Stream.ToArray());
	}

	private static void Write(Utf8JsonWriter iWriter, object iValue)
	{
		switch (iValue)
		{
			case null: iWriter.WriteNullValue(); break;
			case string l_String: iWriter.WriteStringValue(l_String); break;
			case bool l_Bool: iWriter.WriteBooleanValue(l_Bool); break;
			case IDictionary l_Table:
				iWriter.WriteStartObject();
				foreach (DictionaryEntry l_Entry in l_Table)
				{
					iWriter.WritePropertyName(l_Entry.Key.ToString());
					Write(iWriter, l_Entry.Value);
				}
				iWriter.WriteEndObject();
				break;
			case IEnumerable l_List:
				iWriter.WriteStartArray();
				foreach (object l_Item in l_List)
					Write(iWriter, l_Item);
				iWriter.WriteEndArray();
				break;
			default: iWriter.WriteNumberValue(System.Convert.ToDouble(iValue)); break;
		}
	}
}
