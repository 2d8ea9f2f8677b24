/*
 * Process-wide holder of the settings. The first access to Instance creates it, loads the saved
 * config (or falls back to defaults) and applies the sound settings. config is the live copy,
 * stored on disk as UTF-8 XML inside a Deflate stream. configBuffer is a separate deep copy that a
 * settings screen can edit and then commit with ApplyConfigBuffer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Unity.IO.Compression;
using UnityEngine;

public class ConfigManager
{
    protected static ConfigManager instance = null;

    public static ConfigManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new ConfigManager();
                instance.InnerInitialize();
            }
            return instance;
        }
    }

    //-----------------------------------
	//実行時の状態を以下に記述(ただし、ConfigInfoに記録する状態は
	//変数そのものにデフォルトありとか、いれちゃってConfig側でゲッター・セッター用意するのが
	//効率的なのかな。
    //-----------------------------------
    public ConfigInfo config = new ConfigInfo();
    public ConfigInfo configBuffer = new ConfigInfo();


    //--------------------------
    private void InnerInitialize()
    {
        LoadConfig();
    }

    public void Initialize()
    {
    }

    
    public void LoadConfig() {
        try
        {
            // A missing or unreadable file, or one that fails to decompress or parse, ends in the
            // catch below.
            using (Stream fileStream = new FileStream(GlobalDefine.GetConfigFilePath(), FileMode.OpenOrCreate, FileAccess.Read))
            using (DeflateStream compStream = new DeflateStream(fileStream, CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(compStream, Encoding.UTF8))
            {
                XmlSerializer s = new XmlSerializer(typeof(ConfigInfo));
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so reading the file never loads other
                // documents.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    config = (ConfigInfo)s.Deserialize(xmlReader);
                }
            }
            Debug.Log("Success Load Config");
        }
        catch(Exception)
        {
            Debug.Log("Faild Load Config");
            // On any failure the current object is reset to defaults; clearedStage keeps its
            // value, because Initialize does not touch it.
            config.Initialize();
        }

        // Runs after success and failure alike, so the mixer always matches config once a load
        // finishes.
        config.ApplyCurrent();
    }

    public void SaveConfig()
    {
        try
        {
            using (Stream fileStream = new FileStream(GlobalDefine.GetConfigFilePath(), FileMode.Create, FileAccess.Write))
            using (DeflateStream compStream = new DeflateStream(fileStream, CompressionMode.Compress, true))
            using (StreamWriter writer = new StreamWriter(compStream, Encoding.UTF8))
            {
                XmlSerializer s = new XmlSerializer(typeof(ConfigInfo));
                s.Serialize(writer, config);
            }
            Debug.Log("Success Save Config");
        }
        catch(Exception)
        {
            // A failed save is only logged; the config in memory is unchanged.
            Debug.Log("Faild Save Config");
        }

        Debug.Log("cleared stage : " + config.clearedStage);
    }

    public void SaveConfigXML() {
        XmlSerializer s = new XmlSerializer(typeof(ConfigInfo));
        // Writes an uncompressed copy under the data folder; LoadConfig reads only the compressed
        // file.
        FileStream fs = new FileStream(Path.Combine(Application.dataPath, "config.xml"), FileMode.Create);
        s.Serialize(fs, config);
        fs.Close();
    }


    //ゲーム起動時もしくは、設定シーンから抜けたときに呼び出す
    //configBufferに反映
    public void BeginConfigSetting()
    {
        // A deep copy, so edits to configBuffer do not reach config until ApplyConfigBuffer is
        // called.
        configBuffer = CSLib.DeepCopyHelper.DeepCopy(config);
    }

    public void ApplyConfigBuffer()
    {
        // Copied back rather than shared, so later buffer edits stay separate. ApplyCurrent then
        // updates the mixer, but writing to disk still needs SaveConfig.
        config = CSLib.DeepCopyHelper.DeepCopy(configBuffer);
        config.ApplyCurrent();
    }
}
