/*
 * Keeps one TCP connection to a game server and hands newline-terminated text replies to Unity's
 * main thread. Connect blocks up to seven seconds for the connection, then starts a background
 * thread that reads, decodes UTF-8 and appends to rspJson until the text ends with a newline, then
 * raises isGetData. Update passes that text to onReceiveDataHandle and clears the flag, which lets
 * the reader continue. Update also reports a completed connect once and raises one alert when the
 * socket drops. Connect must run before SendMessage, which otherwise returns without sending.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System;
using System.Threading;

public class GameSocket : Singleton<GameSocket> {

	private Socket socket;
	/// <summary>
	/// Set by the receive thread and cleared by Update; while it is true the reader loops without
	/// reading.
	/// </summary>
	private bool isGetData = false;
	/// <summary>
	/// Makes the drop alert in Update fire once per connection; Connect resets it.
	/// </summary>
	private bool isBreak = false;
	private string ip;
	private int port;
	public CallFun onReceiveDataHandle;
	public Action onTimeOut;
	private string rspJson = string.Empty;
	/// <summary>
	/// Written on the connect-callback thread and read by Update on the main thread, hence
	/// volatile.
	/// </summary>
	private volatile bool isConnectSuccess = false;

	public bool connected
	{
		get
		{
			return socket == null ? false : socket.Connected;
		}
	}

	// Update is called once per frame
	void Update () {
		if (isConnectSuccess)
		{
			isConnectSuccess = false;
			GameData.Instance.gameSetting.sessionConnectCount ++;
			MessageManger.sendMessage("connect_success");
		}
		if (isGetData)
		{
			if (onReceiveDataHandle != null)
			{
				// If no handler is set, the flag stays true and the reader keeps waiting.
				string _json = rspJson;
				rspJson = string.Empty;
				isGetData = false;
				onReceiveDataHandle(_json);
			}
		}
		if (socket != null && !socket.Connected && !isBreak)
		{
			isBreak = true;
			print("【error】掉线了！！！！------socket:" + socket + "-------isBreak:" + isBreak + "-----------socket.Connected:" + (socket != null ? socket.Connected.ToString() : "null") + "------------");
			MessageManger.sendMessage("alert_confirm_message");
		}
	}

	public void Connect(string ip, int port)
	{
		isBreak = false;
		// A reply cut off by the last close would be joined to this connection's first reply.
		rspJson = string.Empty;
		this.ip = ip;
		this.port = port;
		//建立Socket
		socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		//创建远程终结点
		IPAddress ipAddress = IPAddress.Parse(ip);
		// IPAddress.Parse above runs outside the try, so a malformed address throws to the caller.
		IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, port);
		try
		{
			IAsyncResult result = socket.BeginConnect(ipEndPoint, new System.AsyncCallback(ConnectCallback), socket);

			// Blocks the calling thread up to 7000 ms; the handle is also signaled when the
			// connect fails, and then the reader finds the socket unconnected and closes it.
			bool success = result.AsyncWaitHandle.WaitOne(7000, true);
			Debug.Log("【请求socket】"+ip+":"+port);
			if (!success)
			{
				Closed();
				Debug.Log("【socket请求超时】！！！");
				if (onTimeOut != null)
				{
					onTimeOut();
				}
			}
			else
			{
				Debug.Log("【socket正在请求】"+ip+":"+port);
				Thread thr = new Thread(new ThreadStart(ReceiveSorket));
				thr.Start();
			}
		}
		catch(Exception ex)
		{
			Debug.LogError(ex);
		}
		
	}

	//连接完成的回调
	private void ConnectCallback(IAsyncResult asyncConnect)
	{
		try
		{
			((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
			isConnectSuccess = true;
		}
		catch (Exception)
		{
		}
		
	}
	
	private void ReceiveSorket()
	{
		// Takes its own reference, so a later Connect or Closed replacing the field does not
		// change this loop's socket.
		Socket socket = this.socket;
		if (socket == null)
			return;
		Decoder decoder = Encoding.UTF8.GetDecoder();
		while (true)
		{
			if (!socket.Connected)
			{
				socket.Close();
				break;
			}

			if (isGetData)
			{
				continue;
			}

			try
			{
				if (socket.Available < 0)
				{
					continue;
				}
				byte[] mybytes = new byte[5000];
				int readSize = socket.Receive(mybytes);
				//接收
				if (readSize <= 0 && socket != null)
				{
					socket.Close();
					break;
				}
				// Counts bytes up to the first zero; the new buffer is zero-filled, so with
				// readSize 12 and no zero in the data, len is 12.
				int len = 0;
				for(int i = 0; i < mybytes.Length; i++)
				{
					if (mybytes[i] == 0)
						break;
					else
						len ++;
				}
				byte[] destinationArray = new byte[len];
				for (int j = 0; j < len; j++)
				{
					destinationArray[j] = mybytes[j];
				}

				// 返回包，可能因为数据比较大返回一个不完整的包，将包全部拼凑起来
				char[] chars = new char[decoder.GetCharCount(destinationArray, 0, len)];
				decoder.GetChars(destinationArray, 0, len, chars, 0);
				rspJson += new string(chars);
				// True only when the text ends in a newline: for a 3-char text with its newline at
				// index 2, 2 + 1 equals 3.
				if (rspJson.Length == rspJson.LastIndexOf("\n") + 1){
					isGetData = true;
					mybytes = null;
					destinationArray = null;
				}
			}

			catch (Exception)
			{
				socket.Close();
				break;
			}
		}
	}
	
	public void SendMessage(string str)
	{
		if (socket == null)
			return;

		byte[] bts = Encoding.UTF8.GetBytes(str);
		if (!socket.Connected)
		{
			socket.Close();
			return;
		}
		try
		{

			IAsyncResult result = socket.BeginSend(bts, 0, bts.Length, SocketFlags.None, new System.AsyncCallback(SendCallback), socket);

			// Blocks the caller up to 5000 ms; on timeout the socket is closed, and Update then
			// reports the drop.
			bool success = result.AsyncWaitHandle.WaitOne(5000, true);

			if (!success)
			{
				socket.Close();
			}
		}
		catch
		{
			
		}
	}

	private void SendCallback(IAsyncResult asyncConnect)
	{
	}
	
	/// <summary>
	/// 连接断开
	/// </summary>
	public void Closed()
	{
        if (socket != null && socket.Connected)
		{
			socket.Shutdown(SocketShutdown.Both);
			// Waits 500 ms on the calling thread between shutdown and close.
			System.Threading.Thread.Sleep(500);
			socket.Close();
		}
		// Cleared even when already disconnected, which also stops Update's drop check.
		socket = null;
	}
}
