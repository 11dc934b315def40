/*
 * Drives the refit screen for one army: the army portrait, the gold cost of the next refine level,
 * and the element materials that level needs with held/needed counts. loadData stores the army
 * data and runs initData and then initUI on every call. initUI builds an info object one refine
 * level higher (capped at 5), fetches its ArmyRefineModule, and clears isOk if any element is
 * short. onClickEquStart checks isOk and then gold, sends the refine request and opens the refine
 * animation. Element slots show a tip when enough is held and open GetPropView when short.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using com.welnora.module.army;
using com.welnora.module.atlas;
using com.welnora.view.army.animation;
using com.welnora.view.army.armyDetail;
using UnityEngine;

namespace com.welnora.view.army.armyRefine
{
	public class ArmyEquPanel : MonoBehaviour
	{
		private ArmyModule armyModule;

		private ArmyInfoModule armyInfoModule;

		private ArmyRefineModule armyRefineModule;

		private ArmyDetailType type;

		private ArmyInfoModule newArmyModule;

		private ArmyDetailPanel armyDetailPanel;

		/// <summary>
		/// initData fills these in child order from equItemConSprite, and initUI indexes them by
		/// element position, so both sides must stay at four or fewer.
		/// </summary>
		private UISprite[] itemSprites = new UISprite[4];

		private UISprite armySprite;

		private UILabel moneryLabel;

		/// <summary>
		/// True only when every element in the current refine cost is held in the needed count;
		/// recomputed by initUI.
		/// </summary>
		private bool isOk;

		private Transform equSpriteBtn;

		private void Start()
		{
		}

		public void onClickEquStart()
		{
			// Materials are checked before gold, so a player short of both sees only the materials
			// alert.
			if (isOk)
			{
				if (armyRefineModule.gold > GameData.Instance.playerInfo.gold)
				{
					GameTools.alert("金币不足！");
					return;
				}
				// The request goes out before the animation prefab opens; the animation receives
				// the army's static module.
				ServiceManager.Instance().armyService.armyRefineRequest(armyInfoModule.id);
				GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/army/animation/refine/ArmyRefineAnimationPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
				ArmyRefineAnimation component = gameObject.transform.GetComponent<ArmyRefineAnimation>();
				component.loadData(armyModule);
				MessageManger.sendMessage("guideUpdate");
			}
			else
			{
				GameTools.alert("材料不足！");
			}
		}

		public void loadData(ArmyDetailType type, ArmyModule armyModule, ArmyInfoModule armyInfoModule)
		{
			this.type = type;
			this.armyModule = armyModule;
			this.armyInfoModule = armyInfoModule;
			// Unlike the sibling panels, widget lookups are redone on every load.
			initData();
			initUI();
		}

		private void initData()
		{
			armyDetailPanel = base.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
			UISprite armyConSprite = base.transform.Find("armyConSprite").GetComponent<UISprite>();
			armySprite = armyConSprite.transform.Find("armySprite").GetComponent<UISprite>();
			UISprite equItemConSprite = armyConSprite.transform.Find("equItemConSprite").GetComponent<UISprite>();
			moneryLabel = base.transform.Find("equSpriteBtn").transform.Find("moneryLabel").GetComponent<UILabel>();
			int slot = 0;
			foreach (Transform item in equItemConSprite.transform)
			{
				itemSprites[slot] = item.GetComponent<UISprite>();
				slot++;
			}
			equSpriteBtn = base.transform.Find("equSpriteBtn");
			// The button is registered under two keys in the shared GameData.maskPosDic;
			// ArmyUpLevelPanel also writes key 10202, so whichever panel ran initData last owns
			// it.
			GameData.Instance.maskPosDic[10202] = equSpriteBtn.transform;
			GameData.Instance.maskPosDic[10204] = equSpriteBtn.transform;
		}

		private void initUI()
		{
			base.gameObject.SetActive(true);
			// A new object is filled from the army info and only its refineLevel is raised, so the
			// level shown by the detail panel stays the current one.
			newArmyModule = new ArmyInfoModule();
			ObjectUtil.copyObjectToObject(armyInfoModule, newArmyModule);
			newArmyModule.refineLevel++;
			// For example refineLevel 2 looks up level 3's cost; at 5 the lookup stays at 5.
			if (newArmyModule.refineLevel > 5)
			{
				newArmyModule.refineLevel = 5;
			}
			armyRefineModule = GameData.Instance.controller.getArmyRefineModule(newArmyModule.armyId, newArmyModule.refineLevel);
			armyDetailPanel.loadData(type, armyModule, armyInfoModule);
			armyDetailPanel.loadCompareData(armyModule, armyInfoModule);
			armySprite.spriteName = "103_" + armyModule.armyId;
			moneryLabel.text = armyRefineModule.gold.ToString();
			// The colour only signals affordability; the real gold check happens in
			// onClickEquStart.
			if (GameData.Instance.playerInfo.gold >= armyRefineModule.gold)
			{
				moneryLabel.color = GameData.Instance.gameColor.btnEnableColor;
			}
			else
			{
				moneryLabel.color = GameData.Instance.gameColor.btnDisableColor;
			}
			Hashtable elementes = armyRefineModule.elementes;
			int slot = 0;
			isOk = true;
			// Keys are element ids and values are needed counts, both parsed from their string
			// form; Hashtable enumeration order is unspecified, so the slot an element lands in
			// can vary.
			foreach (DictionaryEntry dictionaryEntry in elementes)
			{
				UISprite itemSprite = itemSprites[slot];
				UILabel iconNumLabel = itemSprite.transform.Find("iconNumLabel").GetComponent<UILabel>();
				UISprite iconSprite = itemSprite.transform.Find("iconSprite").GetComponent<UISprite>();
				iconSprite.atlas = AtlasManager.getAtlasById(AtlasType.Element, int.Parse(dictionaryEntry.Key.ToString()));
				iconSprite.spriteName = "icon_" + dictionaryEntry.Key;
				ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(int.Parse(dictionaryEntry.Key.ToString()));
				itemSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
				ArmyElementInfoModule armyElementInfoModule = GameData.Instance.controller.getArmyElementInfoModule(int.Parse(dictionaryEntry.Key.ToString()));
				// No info module means the player holds none of this element.
				int heldCount = 0;
				if (armyElementInfoModule != null)
				{
					heldCount = armyElementInfoModule.count;
				}
				string text = string.Empty;
				int needCount = int.Parse(dictionaryEntry.Value.ToString());
				// For example, holding 3 of a needed 5 shows "3/5" in the shortage colour, clears
				// isOk, and makes the slot open GetPropView.
				if (heldCount >= needCount)
				{
					text = "[b][69E827]" + heldCount + "/" + int.Parse(dictionaryEntry.Value.ToString()) + "[-][/b]";
					UIEventListener.Get(itemSprite.gameObject).onClick = onElementTrueBtnClick;
				}
				else
				{
					isOk = false;
					text = "[b][ff4d50]" + heldCount + "/" + int.Parse(dictionaryEntry.Value.ToString()) + "[-][/b]";
					UIEventListener.Get(itemSprite.gameObject).onClick = onElementFalseBtnClick;
				}
				// Renaming the slot to the element id lets both click handlers recover it with
				// int.Parse(go.name).
				itemSprite.name = armyElementModule.id.ToString();
				iconNumLabel.text = text;
				slot++;
			}
		}

		private void onElementTrueBtnClick(GameObject go)
		{
			int elementId = int.Parse(go.name);
			ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(elementId);
			string msg = Regex.Unescape("[ffff00]" + armyElementModule.name + "[-]\n" + "组装、改装军队必须品");
			GameTools.alertTip(AtlasManager.getElementIconName(elementId), msg, go, 1, AtlasManager.getElementAtlas(elementId));
		}

		private void onElementFalseBtnClick(GameObject go)
		{
			GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/components/GetPropPanelPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
			ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(int.Parse(go.name));
			gameObject.GetComponent<GetPropView>().loadData(armyElementModule, getNeedCountFromElementes(armyElementModule.id));
		}

		/// <summary>
		/// Linear scan of the current refine cost that returns 0 when the id is absent; entries
		/// whose key or value fail to parse are logged and skipped.
		/// </summary>
		private int getNeedCountFromElementes(int elementId)
		{
			foreach (DictionaryEntry element in armyRefineModule.elementes)
			{
				try
				{
					int key = int.Parse(element.Key.ToString());
					if (key == elementId)
					{
						return int.Parse(element.Value.ToString());
					}
				}
				catch (Exception ex)
				{
					Debug.LogError(ex);
				}
			}
			return 0;
		}

		private void initEvent()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
