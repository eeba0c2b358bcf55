/*
 * Static helpers for head-image textures and a screenshot share. Textures are cached in dicTexture
 * by path. LoadPersistentDataPathImg falls back to a default from Resources when the file is
 * absent, and LoadLocalHeadImg decodes the file and caches the result. LoadMailHeadImg reads files
 * without using the cache. CheckGifFile identifies a file by its first two bytes, and GetCapture
 * is a coroutine that writes, compresses and shares a screenshot.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class LoadImgs
{
	public enum FileExtension
	{
		JPG = 255216,
		GIF = 7173,
		PNG = 13780,
		SWF = 6787,
		RAR = 8297,
		ZIP = 8075,
		_7Z = 55122,
		VALIDFILE = 9999999
	}
	public static Dictionary<string, Texture2D> dicTexture = new Dictionary<string, Texture2D>();
	public static void LoadPersistentDataPathImg(string fileName, string filePath, UITexture headImgTexture)
	{
		if (!File.Exists(filePath))
		{
			// The default is cached under the file's path. If the file appears later,
			// LoadLocalHeadImg finds that entry and keeps showing the default.
			if (dicTexture.ContainsKey(filePath))
			{
				headImgTexture.mainTexture = dicTexture[filePath];

			}
			else
			{
				headImgTexture.mainTexture = (Texture2D)Resources.Load("DefaultImgs/" + fileName);
				dicTexture.Add(filePath, (Texture2D)Resources.Load("DefaultImgs/" + fileName));
			
			}
			
		}
		else
		{
			
			LoadLocalHeadImg(filePath, headImgTexture);
		}

	}


	public static void LoadLocalHeadImg(string url, UITexture headImgTexture)
	{
		if (dicTexture.ContainsKey(url))
		{
			headImgTexture.mainTexture = dicTexture[url];

		}
		else
		{
			// A read failure is only logged and nothing is cached, so the next call tries again.
			try
			{
				// LoadImage replaces the initial 100x100 size with the decoded image's size.
				Texture2D tempTexture = new Texture2D(100, 100);
				byte[] imgBytes = File.ReadAllBytes(url);
				
				tempTexture.LoadImage(imgBytes);
				headImgTexture.mainTexture = tempTexture;
				dicTexture.Add(url, tempTexture);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	public static void LoadMailHeadImg(string url, UITexture headImg)
	{
		if (!File.Exists(url))
		{
			headImg.mainTexture = (Texture2D)Resources.Load("DefaultImgs/head");
			return;
		}
		
		try
		{
			Texture2D tempTexture = new Texture2D(100, 100);
			byte[] buffer = File.ReadAllBytes(url);
			tempTexture.LoadImage(buffer);
			
			headImg.mainTexture = tempTexture;
		}
		catch (Exception e)
		{
			Debug.Log(e);
		}
	}
	
	
	public static bool CheckGifFile(string filePath)
		{
			// FileMode.Open throws before the try if the file is missing, so there is no stream to
			// close in that case.
			FileStream fs = new FileStream(filePath, FileMode.Open);
			BinaryReader r = new BinaryReader(fs);
			string headerCode = "";
			try
			{
				// The decimal texts of the two bytes are concatenated and matched against the enum
				// values by Enum.Parse. A parse failure maps to VALIDFILE, and only a GIF match
				// returns true. A file shorter than two bytes throws, and the exception is
				// rethrown after the stream is closed.
				byte buffer = r.ReadByte();
				headerCode = buffer.ToString();
				buffer = r.ReadByte();
				headerCode += buffer.ToString();
				FileExtension retFileExtension;
				try
				{
					retFileExtension = (FileExtension)Enum.Parse(typeof(FileExtension), headerCode);
				}
				catch (Exception e1)
				{
					retFileExtension = FileExtension.VALIDFILE;
				}
				if (retFileExtension == FileExtension.GIF)
				{
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				throw;
			}
			finally
			{
				fs.Close();
			}

		
	}

	public static IEnumerator GetCapture()

	{	//这一帧的最后才截图的yield

		// Waiting for the end of the frame lets ReadPixels capture the fully rendered screen.
		yield return new WaitForEndOfFrame(); 

		//1.创建一个与屏幕大小相同的图片
		int width=Screen.width;
		int Height=Screen.height;

		Texture2D tex=new Texture2D(width,Height,TextureFormat.RGB24,false);
		//2.把当前屏幕内容读到这个图片上面
		tex.ReadPixels(new Rect(0,0,width,Height),0,0,true);
		//一般只保存Jpg或者png
		byte[] pngBytes = tex.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath+"/screencapture.png",pngBytes);
		UnityEngine.Object.Destroy(tex);
		// The compress call gets 640x960 for screens under 960 pixels tall and 580x960 otherwise.
		if (Height < 960)
		{
			AndroidUtil.compressPng(Application.persistentDataPath + "/screencapture.png", 640, 960);
		}
		else
		{
			width = Convert.ToInt32(width / (Height / 960f));
			Height = 960;
			AndroidUtil.compressPng(Application.persistentDataPath + "/screencapture.png", 580, 960);
		}

		Texture2D t = new Texture2D(100,100);
		// The compressed file is read back, and its bytes are passed as both arguments of the
		// share call.
		byte[] byteImgs = File.ReadAllBytes(Application.persistentDataPath+"/screencapture.png");
		AndroidUtil.shareToWXFriendCircle(byteImgs, byteImgs);
	
	}

}
