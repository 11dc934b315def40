/*
 * Pairs a request code string with a Hashtable of request parameters.
 */
using UnityEngine;
using System.Collections;

// 请求数据用的类
public class RequestData 
{
	public string code = "0"; // 要请求的code

	public Hashtable param = new Hashtable(); // 请求的参数
}
