using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class XmlUtil
{
	/// <summary>
	/// Reads a stage's updated config from persistentDataPath + "/" + relPath + ".xml", written as
	/// the serialized StageConfig.
	/// </summary>
	public static StageConfig LoadStageConfig(string relPath)
	{
		using (FileStream stream = File.OpenRead(Application.persistentDataPath + "/" + relPath + ".xml"))
		{
			return (StageConfig)new XmlSerializer(typeof(StageConfig)).Deserialize(stream);
		}
	}

	/// <summary>
	/// The ring-run waves a level can draw.
	/// </summary>
	public static List<SpecialWave> LoadSpecialWaveList(int level)
	{
		return ResourcesMgr.Instance.SpecialWaveList;
	}
}
