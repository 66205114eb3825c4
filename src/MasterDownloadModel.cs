/*
 * Tracks downloadable master files: Set loads the entries, each carrying key, category, extension
 * and version. GetValidDownload keeps the entries whose local file is absent or whose listed
 * version is above the version stored under category+key. Write must record that version after
 * saving the bytes, or the file keeps counting as new. url, fileName and filePath derive the
 * remote address and the local location from the same fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// マスターデータを扱うModelクラス
/// </summary>
public class MasterDownloadModel : CommonModel
{
	public MasterDownloadModel( object jsonString )
	{
		jsonObject = new JsonObject(jsonString);
	}

	private static List<MasterDownloadModel> masterDownloads = new List<MasterDownloadModel>();

	public static List<MasterDownloadModel> GetAll()
	{
		return masterDownloads;
	}

	public static List<MasterDownloadModel> GetValidDownload()
	{
		return masterDownloads.FindAll( x => x.CheckNewVersion() );
	}

	public static bool CheckNewDownload()
	{
		return GetValidDownload()==null ? false : GetValidDownload().Count>0;
	}

	public static MasterDownloadModel FindByKey( string key )
	{
		return masterDownloads.Find( x => x.key == key );
	}

	public static void Set( object jsonString )
	{
		masterDownloads = new List<MasterDownloadModel>();
		var json = new JsonObject( jsonString );

		if( json == null ) return;

		var data = json.GetList();

		for( int i = 0; i < data.Count; i++ )
		{
			masterDownloads.Add( new MasterDownloadModel( data[i] ) );
		}
	}
	//------------------------------ MasterDownloadModel / property ------------------------------//

	public string url
	{
		get
		{
			// Example: category "a", key "b", ext "txt", version 3 gives DlUrl + "a/" + mode +
			// "/b.txt?ver=3", so the address changes whenever the version rises.
			return GameDefine.DlUrl + category + "/" + GameDefine.mode + "/" + key + "." + ext + "?ver=" + jsonObject.GetInt("version");
		}
	}

	public string key
	{
		get
		{
			return jsonObject.GetString("key");
		}
	}

	public string ext
	{
		get
		{
			return jsonObject.GetString("ext");
		}
	}

	public string category
	{
		get
		{
			return jsonObject.GetString("category");
		}
	}

	public string fileName
	{
		get
		{
			string str = category + key;
			return WWW.EscapeURL( CustomString.EncryptString( str ) );
		}
	}

	public string filePath
	{
		get
		{
			string path = GameDefine.DataPath;
			return path + "/" + fileName;
		}
	}

	public void Write( byte[] bytes )
	{
		string path = GameDefine.DataPath;
		// Creates the data directory on the first write so that WriteAllBytes does not fail on a
		// missing folder.
		if( !Directory.Exists( path ) ) Directory.CreateDirectory( path );
		File.WriteAllBytes( filePath, bytes );
		// Runs only after the write succeeds, so a write that throws leaves the old version saved
		// and CheckNewVersion still reports the entry.
		SaveInt( category + key, GetNowVersion() );
	}

	public byte[] Read()
	{
		if( !existsFile ) return new byte[1];
		return File.ReadAllBytes( filePath );
	}

	public string ReadToText()
	{
		if( !existsFile ) return string.Empty;
		return File.ReadAllText( filePath );
	}

	public bool CheckNewVersion()
	{
		// A missing local file always counts as new, whatever version is saved.
		if( !File.Exists(filePath) ) return true;

		return GetNowVersion() > GetSaveVersion();
	}

	public int GetNowVersion()
	{
		return jsonObject.GetInt("version");
	}

	public int GetSaveVersion()
	{
		return LoadInt( category+key );
	}

	public bool existsFile
	{
		get
		{
			return File.Exists(filePath);
		}
	}

	public AssetBundle LoadAssetBundle()
	{
		return AssetBundle.CreateFromFile(filePath);
	}
}
