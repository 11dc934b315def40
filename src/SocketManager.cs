/*
 * Sends requests and dispatches replies over the shared GameSocket. request turns a RequestData
 * into one newline-terminated JSON line. Incoming text is split into a line queue, and each line
 * goes to the first service registered with add whose GetHashCode(int) returns true for its code.
 */
using System;
using UnityEngine;
using System.Collections;
using core.utils;
using System.Collections.Generic;
using LitJson;
public class SocketManager
{
	private GameSocket socket;
	private static SocketManager _instace;
	/// <summary>
	/// Each service is held once by reference; getPackage scans them in insertion order, so the
	/// earliest match wins.
	/// </summary>
	private List<BaseService> mapList = new List<BaseService>();
	private List<string> msges = new List<string>();
	
	public SocketManager()
	{
		socket = Singleton<GameSocket>.Instance;
		socket.localName = "GameSocket";
		socket.onReceiveDataHandle = new CallFun(onReceiveData);
	}
	
	private static SocketManager socketMananger = null;
	
	public static SocketManager Instance
	{
		get
		{
			if (_instace == null)
			{
				_instace = new SocketManager();
			}
			return _instace;
		}
	}
	
	public bool connected
	{
		get
		{
			if (socket == null)
				return false;
			return socket.connected;
		}
	}
	
	public void add(BaseService package)
	{
		if (!hasPackage(package))
		{
			mapList.Add(package);
		}
	}
	
	public BaseService getPackage(int code)
	{
		for (int i = 0; i < mapList.Count; i++)
		{
			if (mapList[i].GetHashCode(code))
				return mapList[i];
		}
		
		return null;
	}
	
	public bool remove(BaseService package)
	{
		for (int i = 0; i < mapList.Count; i++)
		{
			if (mapList[i] == package)
			{
				mapList[i].dispose();
				mapList[i] = null;
				mapList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	public bool hasPackage(BaseService package)
	{
		for (int i = 0; i < mapList.Count; i++)
		{
			if (mapList[i] == package)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/**
	 * player connect server.
	 * @param ip ->
	 * @param port ->
	 * @param onTimeOut ->
	 */
	public void init(string ip, int port, Action onTimeOut)
	{
		socket.onTimeOut = onTimeOut;
		socket.Connect(ip, port);
	}
	
	/**
	 * 将发送的数据格式化后发送。
	 * @param request ->
	 * @param data ->
	 */
	public void request(RequestData reqData)
	{
		// param must not be null, because foreach over null throws. Hashtable order is not fixed,
		// so key order in the JSON can vary.
		Hashtable param = reqData.param;
		string requestData = "{";
		// code is always quoted. Example: code 101 with uid=5 and ids="[1,2]" gives
		// {"code":"101","content":{"uid":"5","ids":[1,2]}}.
		requestData = requestData + "\"code\"" + ":" + "\"" + reqData.code;
		requestData = requestData + "\",\"content\"" + ":{";
		int count = 0;
		foreach (DictionaryEntry entry in param)
		{
			if (entry.Value == null)
			{
				continue;
			}
			string key = entry.Key.ToString();
			string value = entry.Value.ToString();
			if (key != null && value != null)
			{
				// A value that starts with "[" and ends with "]" is inserted as a JSON array when it
				// parses as one; anything else is quoted as an escaped string.
				if (value.IndexOf("[") == 0 && value.IndexOf("]") == (value.Length - 1))
				{
					requestData += "\"" + key + "\"" + ":" + toJsonArray(value) + ",";
				}
				else
				{
					requestData += "\"" + key + "\"" + ":" + "\"" + escapeJson(value) + "\"" + ",";
				}
			}
			
			count++;
		}
		// This cuts the last entry's trailing comma. With no non-null values, the last comma is
		// the one before "content", so the output becomes {"code":"101"}.
		requestData = requestData.Substring(0, requestData.LastIndexOf(","));
		if (count > 0)
			requestData += "}";
		requestData += "}\n";
		MonoBehaviour.print("requestData:::: " + requestData);
		socket.SendMessage(requestData);
	}
	
	/// <summary>
	/// Backslashes are doubled first, so those added by later replacements stay single: a"b becomes
	/// a\"b.
	/// </summary>
	private static string escapeJson(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
	}
	
	/// <summary>
	/// A bracketed value that is not valid JSON, such as [x], is sent as an escaped string. A valid
	/// array is re-serialised by LitJson.
	/// </summary>
	private static string toJsonArray(string value)
	{
		try
		{
			JsonData arr = JsonMapper.ToObject(value);
			if (arr != null && arr.IsArray)
				return arr.ToJson();
		}
		catch (Exception)
		{
		}
		return "\"" + escapeJson(value) + "\"";
	}
	
	/**
	 * 收到的数据。
	 * @param data ->action(socket["data"])
	 * @see GameSocket#socket_onMessages(e:[Event]).
	 */
	private void onReceiveData(params object[] data)
	{
		string[] sz = data[0].ToString().Split('\n');
		for (int i = 0; i < sz.Length; i++)
		{
			if (sz[i] != string.Empty)
			{
				msges.Add(sz[i]);
			}
		}
		if (msges.Count > 0)
			exeMesg();
	}
	
	private void exeMesg()
	{
		string msg = msges[0];
		msges.RemoveAt(0);
		if (msg != string.Empty)
		{
			MonoBehaviour.print("responseData:::: " + msg);
			JsonData obj = JsonUtil.ToObject(msg);
			// A missing or non-numeric status becomes -1. Only a line with status 0 is kept from
			// reaching a service.
			int status = -1;
			try
			{
				status = Convert.ToInt32(obj["status"].ToString());
			}
			catch (Exception ex)
			{
				status = -1;
			}
			
			if (status != 0)
			{
				// code must be present and numeric. If this throws, the remaining queued lines
				// wait for the next received chunk.
				int code = Convert.ToInt32(obj["code"].ToString());
				BaseService package = getPackage(code);
				if (package != null)
					package.onReceiveData(obj);
			}
		}
		
		if (msges.Count > 0)
			exeMesg();
	}
	
	public void closeSocket()
	{
		if (socket != null)
		{
			socket.Closed();
		}
	}
	
	public void callFunc()
	{
	}
}
