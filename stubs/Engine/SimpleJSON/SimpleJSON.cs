// Stand-in for SimpleJSON, the small JSON reader that the game's scripts use (JSON.Parse, JSONNode).
// A plain replacement written for this project from the callers: it hands the parsing on to
// System.Text.Json and gives an empty node (Count 0, Value "") for any key or index that is missing.
using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>
		/// Reads JSON text into a node. Empty or unreadable text gives an empty node (a failure is
		/// written to the log), so the callers' lookups all come back empty.
		/// </summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return JSONNode.Empty;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text, options))
				{
					return new JSONNode(document.RootElement.Clone());
				}
			}
			catch (JsonException e)
			{
				UnityEngine.Debug.Log("SimpleJSON: cannot parse JSON: " + e.Message);
				return JSONNode.Empty;
			}
		}
	}

	/// <summary>
	/// One value of a parsed JSON text: an object, an array, a string, a number, a bool, null, or
	/// an empty node that stands for something missing.
	/// </summary>
	public class JSONNode
	{
		internal static readonly JSONNode Empty = new JSONNode();

		static readonly JsonWriterOptions writerOptions = new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		readonly JsonElement element;
		readonly bool exists;

		JSONNode()
		{
			exists = false;
		}

		internal JSONNode(JsonElement element)
		{
			this.element = element;
			exists = true;
		}

		/// <summary>The member of an object with that name; an empty node when there is none.</summary>
		public JSONNode this[string key]
		{
			get
			{
				if (!exists || key == null || element.ValueKind != JsonValueKind.Object)
				{
					return Empty;
				}
				JsonElement child;
				if (element.TryGetProperty(key, out child))
				{
					return new JSONNode(child);
				}
				return Empty;
			}
		}

		/// <summary>
		/// The item of an array at that index, or the value of an object's member at that position;
		/// an empty node when the index is out of range.
		/// </summary>
		public JSONNode this[int index]
		{
			get
			{
				if (!exists || index < 0)
				{
					return Empty;
				}
				if (element.ValueKind == JsonValueKind.Array)
				{
					if (index < element.GetArrayLength())
					{
						return new JSONNode(element[index]);
					}
					return Empty;
				}
				if (element.ValueKind == JsonValueKind.Object)
				{
					int i = 0;
					foreach (JsonProperty property in element.EnumerateObject())
					{
						if (i == index)
						{
							return new JSONNode(property.Value);
						}
						i++;
					}
				}
				return Empty;
			}
		}

		/// <summary>
		/// The text of a string, number ("1.50" stays "1.50") or bool ("true"/"false");
		/// "" for objects, arrays, null and missing nodes.
		/// </summary>
		public string Value
		{
			get
			{
				if (!exists)
				{
					return "";
				}
				switch (element.ValueKind)
				{
					case JsonValueKind.String:
						return element.GetString();
					case JsonValueKind.Number:
						return element.GetRawText();
					case JsonValueKind.True:
						return "true";
					case JsonValueKind.False:
						return "false";
					default:
						return "";
				}
			}
		}

		/// <summary>The number of members of an object or items of an array; 0 for anything else.</summary>
		public int Count
		{
			get
			{
				if (!exists)
				{
					return 0;
				}
				if (element.ValueKind == JsonValueKind.Array)
				{
					return element.GetArrayLength();
				}
				if (element.ValueKind == JsonValueKind.Object)
				{
					int count = 0;
					foreach (JsonProperty property in element.EnumerateObject())
					{
						count++;
					}
					return count;
				}
				return 0;
			}
		}

		/// <summary>
		/// Compact JSON text of this node, which JSON.Parse reads back the same. A missing node
		/// gives "", which JSON.Parse reads back as an empty node.
		/// </summary>
		public override string ToString()
		{
			if (!exists)
			{
				return "";
			}
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writerOptions))
				{
					element.WriteTo(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}
}
