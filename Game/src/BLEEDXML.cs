using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML read and write of the game's data objects. The object passed in only gives the type to
/// read; the result is a new object, or null when the file is not there. Files are
/// folder + name + ".xml".
/// </summary>
public class BLEEDXML {
	public static string SerializeObject (object obj) {
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
		namespaces.Add(string.Empty, string.Empty);
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.OmitXmlDeclaration = true;
		StringWriter text = new StringWriter();
		using (XmlWriter writer = XmlWriter.Create(text, settings)) {
			serializer.Serialize(writer, obj, namespaces);
		}
		return text.ToString();
	}
	
	public static object DeserializeObject (string xml, object obj) {
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		return serializer.Deserialize(new StringReader(xml));
	}
	
	public static void WriteObjectToXML (object obj, string filepath, string filename) {
		Directory.CreateDirectory(filepath);
		File.WriteAllText(filepath + filename + ".xml", SerializeObject(obj), new UTF8Encoding(false));
	}
	
	public static object ReadObjectFromXML (object obj, string filepath, string filename) {
		string path = filepath + filename + ".xml";
		if (!File.Exists(path)) {
			Debug.Log("BLEEDXML: no file " + path);
			return null;
		}
		return DeserializeObject(File.ReadAllText(path), obj);
	}
	
	/// <summary>
	/// Reads XML shipped inside the game as a text asset (Resources). A folder under the read-only
	/// path names the same folder under Resources, so BLEEDIO.GetReadOnlyPath("") + "GameInfo"
	/// loads the asset "GameInfo".
	/// </summary>
	public static object ReadObjectFromXMLEmbedded (object obj, string filepath, string filename) {
		string root = BLEEDIO.GetReadOnlyPath(string.Empty);
		string folder = filepath.StartsWith(root) ? filepath.Substring(root.Length) : filepath;
		TextAsset asset = Resources.Load(folder + filename, typeof(TextAsset)) as TextAsset;
		if (asset == null) {
			Debug.Log("BLEEDXML: no text asset " + folder + filename);
			return null;
		}
		return DeserializeObject(asset.text, obj);
	}
}
