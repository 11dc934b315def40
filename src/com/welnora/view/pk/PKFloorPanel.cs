/*
 * Builds the floor grid at Start. Each cell of the view's position array gets a clone of a hidden
 * template tile, placed at the posDict entry keyed "row_col" and stored under that key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.welnora.view.pk
{
		public class PKFloorPanel:MonoBehaviour
		{
				private const float ITEM_WIDTH = 100;
				private const float ITEM_HEIGHT = 100;
				/* 容器 */
				private UISprite containerSprite;
				/* 动态创建的组件 */
				private UISprite tempItemSprite;
				/// <summary>
				/// Only the sizes of this array are used, as grid rows and columns.
				/// </summary>
				private int[,] floorArray;
				/* 位置点信息 */
				public Dictionary<string,Vector3> posDict;
				/* 主panle */
				public PKView parentPKView;
				public Dictionary<string,PKFloorItem> pkFloorItemDict;

				/// <summary>
				/// Round of the last accepted tile click, written and read by PKFloorItem.
				/// </summary>
				public int floorItemClickRount;
				
				void Start(){
						initData();
						initUI();
				}
				
				/* 初始化数据 */
				private void initData(){
						containerSprite = transform.Find("containerSprite").GetComponent<UISprite>();
						tempItemSprite = transform.Find("itemSprite").GetComponent<UISprite>();
						// The template gets a PKFloorItem added once so every clone carries one;
						// hiding it leaves only the clones visible.
						tempItemSprite.gameObject.AddComponent<PKFloorItem>();
						tempItemSprite.gameObject.SetActive(false);
						parentPKView = transform.GetComponentInParent<PKView>();
						floorArray = parentPKView.posArray;
						posDict = parentPKView.posDict;
						pkFloorItemDict = new Dictionary<string, PKFloorItem>();
				}

				/* 初始化UI */
				private void initUI(){
						initItems();
				}
		
				private void initItems(){
		// 动态创建道路
						for (int i = 0; i < floorArray.GetLength(0); i++) {
								int y = i;
								for (int j = 0; j < floorArray.GetLength(1); j++) {
										int x = j;
										GameObject obj = NGUITools.AddChild (containerSprite.gameObject, tempItemSprite.gameObject);
										obj.SetActive (true);
										PKFloorItem p = obj.GetComponent<PKFloorItem> ();

										string itemName = i + "_" + j;
										Vector3 pos = posDict [itemName];
										obj.transform.localPosition = pos;
										p.loadData (itemName, pos, PKFloorItem.FloorType.Type_Road);
										pkFloorItemDict.Add (itemName, p);
								}
						}
				}
		}
}
