/*
 * Base for Unity components that subscribe through addMessage. Each registration is kept locally
 * and also passed to MessageManger, and Unity's OnDestroy removes them all before calling the
 * onDestroy hook and then onClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseMonoBehaviour : MonoBehaviour
{
	private struct MessageStuct
	{
		public string msg;
		public CallFun fun;
		public GameObject target;
		public int id;
	}

	protected System.Action onClose;

	protected BaseMonoBehaviour()
	{
	}

	private List<MessageStuct> messageList = new List<MessageStuct>();
	public virtual void onDestroy()
	{
	}
	
	protected void addMessage(string msg, CallFun fun, GameObject target = null, int id = 100000)
	{
		messageList.Add(new MessageStuct(){msg = msg, fun = fun, target = target, id = id});
		MessageManger.addMessage(msg, fun, target, id);
	}

	private void OnDestroy()
	{
		for(int i=0;i<messageList.Count;i++)
		{
			MessageStuct msgData = messageList[i];
			// Removal passes msg, target and id, but not fun.
			MessageManger.remove(msgData.msg, msgData.target, msgData.id);
		}
		
		onDestroy();
		if(onClose != null)
		{
			onClose();
		}
	}
}
