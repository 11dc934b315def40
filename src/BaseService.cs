/*
 * Base class for network services: each instance registers itself with the SocketManager singleton
 * when built and is removed by dispose. Subclasses fill codes and override onReceiveData, which
 * throws here.
 */
using UnityEngine;
using LitJson;
using System;

public class BaseService
	{
		protected SocketManager socketManager;
		/// <summary>
		/// Unused slots stay 0, so GetHashCode(0) matches whenever a slot is unfilled.
		/// </summary>
		private int[] _codes = new int[30];

		public BaseService ()
		{
				socketManager = SocketManager.Instance;
				socketManager.add (this);
		}

		public int[] codes {
				get{ return _codes;} 
				set{ _codes = value;}
		}

		public bool GetHashCode (int code)
		{  
				for (int i = 0; i < _codes.Length; i++) {
						if (_codes [i] == code)
								return true;
				}
				return false;
		}

		protected void sendData (RequestData data)
		{
				socketManager.request (data);
		}

		public void dispose ()
		{
				SocketManager.Instance.remove (this);
		}
	
		public virtual void onReceiveData (JsonData data)
		{
				throw new Exception ("请在子类重写onReceiveData初始化数据........");
		}

}
