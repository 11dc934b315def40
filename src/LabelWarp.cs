/*
 * At start, wraps a UILabel's text to its height and ends cut text with an ellipsis.
 */
using UnityEngine;


public class LabelWarp : MonoBehaviour
{
	void Start(){
		UILabel labl=gameObject.GetComponent<UILabel> ();
		string s=labl.text;
		string newStr=string.Empty;
		bool flag=labl.Wrap(s,out newStr,labl.height);
		if(!flag)
		{
			newStr=newStr.Substring(0,newStr.Length-1);
			newStr+="...";
		}
		labl.text=newStr;
	}
}
