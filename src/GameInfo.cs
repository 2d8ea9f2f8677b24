/*
 * Keeps one shared GameInfo instance on disk as Deflate-compressed XML under the persistent data
 * path. Save serializes instance to XML in memory, compresses those bytes and overwrites the file.
 * Load decompresses the file straight into an XmlReader and replaces instance with the result.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class GameInfo
{
	public GameInfo()
    {
    }

	public static GameInfo instance = new GameInfo();
	private static string savePath = Path.Combine(Application.persistentDataPath, "game.bin");

	public static void Save()
	{
		// シリアライズ(XML形式)
		byte[] saveData;
		using( MemoryStream stream = new MemoryStream() )
		{
			XmlSerializer serializer = new XmlSerializer (typeof(GameInfo));
			serializer.Serialize (stream, instance);
			saveData = stream.ToArray ();
		}
		// 圧縮
		using( MemoryStream stream = new MemoryStream() )
		{
			// leaveOpen is true so the MemoryStream outlives the DeflateStream, whose disposal
			// flushes the final compressed block; ToArray must therefore come after this inner
			// using.
			using( var writer = new Unity.IO.Compression.DeflateStream( stream, Unity.IO.Compression.CompressionMode.Compress, true))
			{
				writer.Write(saveData, 0, saveData.Length);
			}
			saveData = stream.ToArray();
		}
		// 保存
		using( Stream stream = new FileStream(savePath, FileMode.Create, FileAccess.Write) ){
			stream.Write (saveData, 0, saveData.Length);
		}
	}

	public static void Load(){
		try{
			using( Stream stream = new FileStream(savePath, FileMode.Open, FileAccess.Read) ){
				using (var reader = new Unity.IO.Compression.DeflateStream (stream, Unity.IO.Compression.CompressionMode.Decompress)) {
					XmlReaderSettings settings = new XmlReaderSettings ();
					settings.ProhibitDtd = true;
					settings.XmlResolver = null;
					using (XmlReader xmlReader = XmlReader.Create (reader, settings)) {
						XmlSerializer serializer = new XmlSerializer (typeof(GameInfo));
						instance = (GameInfo)serializer.Deserialize (xmlReader);
					}
				}
			}
		}catch(Exception){
			// Any failure, such as a missing or unreadable file, keeps the previous instance and
			// calls Initialize on it.
			instance.Initialize ();
		}
	}

	public void Initialize(){
	}
}
