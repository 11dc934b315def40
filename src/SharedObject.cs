/*
 * Stores typed values in a local text file, one key:base64 line per entry, behind per-name
 * instances cached in a static Map. setData serializes a value to XML, base64-encodes it and
 * rewrites the file with the new line first; getData reads the first line whose key matches and
 * deserializes it. Base64 text holds no colon, so splitting on ':' separates key and data as long
 * as the key has none.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class SharedObject
{
	private static Map _shareMap=Map.create(); //保存所有对象的

	public string shareId;//共享对象的ID

	private string localPath=ResourcePath.resPath+"local/"+"shareDate.welnora";
	public SharedObject ()
	{
		
	}

	/// <summary>
	/// //存储本地文件夹，默认是这个文件，如果有特殊情况可以填入特殊路径
	/// </summary>
	/// <returns>The local.</returns>
	/// <param name="name">文件名，</param>
	public static SharedObject getLocal (string name,string localPath=null)
	{
		// The cache is keyed by name only, so localPath applies just when the instance is first
		// created; later calls with another path get the existing object.
		SharedObject so=_shareMap.getItem(name) as SharedObject;
		if (so==null) {//创建一个本地的共享对象
			so=new SharedObject();
			so.shareId=name;
			if(localPath!=null)
			{
				so.localPath=localPath;
			}
			_shareMap.add(name,so);
		}
		return so;

	}

	/// <summary>
	/// 修改数据
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="entity">Entity.</param>
	public void setData<T>(string key, T entity)
	{
		
		
		string str = XmlHelper.ObjectToXML<T>(entity);

		byte[] byteArray = System.Text.Encoding.Default.GetBytes(str);
		
		str = Convert.ToBase64String(byteArray);
		FileInfo fileInfo = new FileInfo(localPath);
		
		if (fileInfo.Exists)
		{
			
			ArrayList array = LoadFile();
			if (array.Count>0)
			{
				char[] splitStr = new char[] { ':' };
				
				//更新指定值
				int index=0;
				try
				{
					foreach (string item in array)
					{
						string[] arrssStr = item.Split(splitStr);

						// The old line for this key is removed so the rewritten file holds it only
						// once, as the new first line.
						if (arrssStr[0].Equals(key))
						{
							array.RemoveAt(index);
							if(array.Count<=0)
							{
								break;
							}
						}
						index++;
					}
					
				
				}
				catch (Exception exp)
				{
					Console.WriteLine(exp);
				}
				// The file is deleted, then each line, new entry first, is written back through
				// SaveFile.
				fileInfo.Delete();
				
				str = key + ":" + str;
				array.Insert(0,str); 
				foreach (string item in array)
				{
					SaveFile(null,item, fileInfo);
				}
			}
		}
		else
		{
			
			SaveFile(key,str, fileInfo);
		}
	}

	/// <summary>
	/// 读取本地数据
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="key">Key.</param>
	public T getData<T>(string key)
	{
		T t = default(T);
		
		ArrayList array = LoadFile();
		if (array == null)
		{
			return t;
		}
		string tempStr = null;
		char[] splitStr = new char[] { ':' };
		foreach (string item in array)
		{
			
			string[] arrssStr = item.Split(splitStr);
			// Keys must match exactly; a missing file or key returns default(T).
			if (arrssStr[0].Equals(key))
			{
				
				tempStr = arrssStr[1];
				break;
			}
		}
		if (tempStr != null)
		{
			
			
			byte[] outputb = Convert.FromBase64String(tempStr);
			
			string orginalStr = System.Text.Encoding.Default.GetString(outputb);
			
			
			t = XmlHelper.XMLToObject<T>(orginalStr);
			return t;
		}
		return t;
	}

	/// <summary>
	/// Writes each UTF-16 byte as eight binary digits, so "A" becomes 0100000100000000.
	/// </summary>
	public static string encodToBinary(string s)
	{
		byte[] bytes = Encoding.Unicode.GetBytes(s);
		StringBuilder sb = new StringBuilder(bytes.Length * 8);
		foreach (byte b in bytes)
		{
			sb.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
		}
		return sb.ToString();
	}

	public static string decodeToString(string s)
	{
		// Only the first run of whole 8-digit groups is read, each capture turning back into one
		// byte.
		CaptureCollection cs = System.Text.RegularExpressions.Regex.Match(s, @"([01]{8})+").Groups[1].Captures;
		byte[] bytes = new byte[cs.Count];
		for (int i = 0; i < cs.Count; i++)
		{
			bytes[i] = Convert.ToByte(cs[i].Value, 2);
		}
		return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// 写入文件
	/// </summary>
	private void SaveFile(string key,string info,FileInfo fileInfo)
	{
	
		StreamWriter write;
		string tempInfo = info;
		// A null key means info already carries its key prefix, as in the rewrite in setData.
		if (key != null)
		{
			 tempInfo =key+ ":" +info; ;
		}
		if (!fileInfo.Exists)
		{
			//写文件
			write = fileInfo.CreateText();
		}
		else
		{
			//写文件
			write = fileInfo.AppendText();
		}

		write.WriteLine(tempInfo);
		write.Close();
		write.Dispose();
	}

	/// <summary>
	/// 读取文件
	/// </summary>
	private ArrayList LoadFile()
	{
		
		StreamReader read = null;
		try
		{
        
			// Returns null when the file cannot be opened, for example when it does not exist;
			// otherwise one element per line.
			read = File.OpenText(localPath);

		}
		catch (Exception e)
		{
			Console.WriteLine(e.ToString());
			return null;
		}
		string line;
		ArrayList array = new ArrayList();
		
			while ((line = read.ReadLine()) != null )
			{
				array.Add(line);
			}
		
		read.Close();
		read.Dispose();
		return array;
	}

	private string loadFile()
	{
		
		StreamReader read = null;
		try
		{
			
			read = File.OpenText(localPath);
			
		}
		catch (Exception e)
		{
			Console.WriteLine(e.ToString());
			return null;
		}
		string str=read.ReadToEnd();

		return str;
	}

}
