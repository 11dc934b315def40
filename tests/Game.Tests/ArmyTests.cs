/*
 * Drives the army screens by clicking named UI paths, then checks labels, alerts and the shared
 * GameData state after each step. OpenArmy builds a Client, enters the main city and opens one
 * slot's army screen. Pick then chooses a bar army by its name label, and most tests start from
 * these two. Two tests enter a view directly through SceneManger instead. Results that come back
 * over later frames are awaited with RunUntil on an alert or label. The gold figures asserted here
 * fit a starting balance of 52000: 51600 after a 400 upgrade, 47000 after a 5000 expansion, and
 * 53000 after a 1000 sale.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using com.welnora.module.prop;
using com.welnora.view.itemInfo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The army screens from the main city's army slots, against the server stand-in (player1).</summary>
	public class ArmyTests
	{
		/// <summary>
		/// The prefixes below are joined with child names into the paths that client.Find and
		/// client.Label resolve. Bar is the grid whose children are the army items, Select is the
		/// detail card of the picked army, and Refit is the panel shared by upgrading, refitting
		/// and expanding.
		/// </summary>
		private const string Army = "ArmyViewPrefab/";
		private const string Bar = Army + "armyItemsBarPanel/scrollPanel/Scroll View/UIGrid/";
		private const string Select = Army + "selectArmyPanel/armyDetailPanel/ArmyDetailPanelChildPrefab(Clone)/";
		private const string Refit = Army + "armyRefinePanel/conSprite/";

		/// <summary>
		/// Enters the main city and opens the army screen of the slot; for a slot with an army, waits
		/// until the bar has shown the armory. Views go on layer 8 (GameLayer.MAPLAYER).
		/// </summary>
		private static Client OpenArmy(int slot, string seed = null)
		{
			// Tests that change the starting data pass the text of an edited seed.json here. The
			// others pass nothing.
			Client client = new Client(seed: seed);
			client.EnterMainCity("player1");
			client.Click("MainViewPrefab/mainSprite/armyBtn" + slot + "/armyLogo");
			// The army view builds over later frames, so its top panel is awaited before anything
			// is read or clicked.
			client.RunUntil(() => client.Find(Army + "topPanel") != null);
			// In the seeded data slot 3 holds no army and opens assembling instead, so the bar is
			// awaited only for the other slots.
			if (slot != 3) client.RunUntil(() => client.Find(Bar + "addBagBtn(Clone)") != null);
			return client;
		}

		/// <summary>Clicks the first bar item showing the army's name (the items are all named itemSprite(Clone)).</summary>
		private static void Pick(Client client, string name)
		{
			// item is assigned inside the RunUntil condition, so once the loop stops it holds the
			// match that stopped it.
			GameObject item = null;
			// Inactive children are skipped, and a child without a nameLabel yields null through
			// ?. and fails the match rather than throwing.
			client.RunUntil(() => client.Find(Bar) != null && (item = client.Find(Bar).transform.Cast<Transform>().Select(t => t.gameObject)
				.FirstOrDefault(g => g.activeSelf && g.transform.Find("nameLabel")?.GetComponent<UILabel>().text == name)) != null);
			item.SendMessage("OnClick");
		}

		[Fact]
		public void TheSlotsArmyShowsWithItsStatsAndAnotherIsDeployedFromTheBar()
		{
			using (Client client = OpenArmy(1))
			{
				// Four armies are held out of fifteen places. The expansion tests raise this to 20
				// or 30.
				Assert.Equal("4/15", client.Label(Army + "topPanel/remainSprite/valueLabel"));
				Assert.Equal("猎豹轻型坦克", client.Label(Army + "myArmyPanel/armySprite/nameLabel"));
				Assert.Equal("[b]880[/b]", client.Label(Army + "myArmyPanel/armyDetailPanel/ArmyDetailPanelChildPrefab(Clone)/Grid/lifeSprite/valueLabel"));
				Pick(client, "雷霆主战坦克");
				Assert.Equal("Lv.1", client.Label(Army + "selectArmyPanel/selectItemSprite/levelLabel"));
				// Deploying swaps the picked army into slot 1. The main screen's logo sprite
				// changes a few frames after the success alert, so both are awaited in order.
				client.Click(Army + "selectArmyPanel/chanageSpriteBtn");
				client.RunUntil(() => client.Alerts().Contains("更换成功!"));
				client.RunUntil(() => client.Find("MainViewPrefab/mainSprite/armyBtn1/armyLogo")?.GetComponent<UISprite>().spriteName == "103_1102");
			}
		}

		[Fact]
		public void AnEmptySlotOpensAssemblingAndTheNewArmyIsDeployedFromItsCard()
		{
			using (Client client = OpenArmy(3))
			{
				// For an empty slot, picking a bar army opens the assembling panel, whose part
				// 5002 reads 6 held of 5 needed, in green.
				Pick(client, "雷霆主战坦克");
				Assert.Equal("[b][69E827]6/5[-][/b]", client.Label(Army + "armyAssemblePanel/elementsSprite/5002/valueLabel"));
				client.Click(Army + "armyAssemblePanel/buyBtnSprite");
				string card = "ArmyAssembleAnimationPrefab1/animation3Panel/bgSpritePanel/";
				client.RunUntil(() => client.Find(card + "directChangeToMainBtn") != null);
				Assert.Equal("雷霆主战坦克", client.Label(card + "selectItemSprite/nameLabel"));
				// Assembling spends the 5 parts, leaving 6 - 5 = 1, so the label turns red. The
				// army list grows from the 4 counted at start to 5.
				Assert.Equal("[b][ff4d50]1/5[-][/b]", client.Label(Army + "armyAssemblePanel/elementsSprite/5002/valueLabel"));
				Assert.Equal(5, GameData.Instance.armyInfoModuleList.Count);
				client.Click(card + "directChangeToMainBtn");
				client.RunUntil(() => client.Alerts().Contains("更换成功!"));
				client.RunUntil(() => client.Find("MainViewPrefab/mainSprite/armyBtn3/armyLogo")?.GetComponent<UISprite>().spriteName == "103_1102");
			}
		}

		[Fact]
		public void MissingPartsAreRefusedAndThePartShowsWhereToGetIt()
		{
			using (Client client = OpenArmy(1))
			{
				// The second toggle switches the bar to the list that holds the army picked next.
				client.Click(Army + "topPanel/btnBar/toggle2");
				Pick(client, "暴雨火箭炮");
				client.Click(Army + "armyAssemblePanel/buyBtnSprite");
				// Part 5005 is short, 2 held of 3 needed, so the assembly is refused with an alert
				// and nothing is built.
				client.RunUntil(() => client.Alerts().Contains("组装材料不足！"));
				// Clicking the short part opens the panel that shows its count and the places it
				// can be gained.
				client.Click(Army + "armyAssemblePanel/elementsSprite/5005");
				Assert.Equal("2/3", client.Label("GetPropPanelPrefab/contentPanel/nameBgSprite/numLabel"));
				Assert.Equal("完成任务关卡 沿海防线-1", client.Label("GetPropPanelPrefab/contentPanel/getPathGridParent/Grid/131/Label"));
			}
		}

		[Fact]
		public void AnArmyIsUpgradedForGold()
		{
			using (Client client = OpenArmy(1))
			{
				Pick(client, "雷霆主战坦克");
				client.Click(Select + "upLeveSpriteBtn");
				// The upgrade price is 400 gold, so the balance falls from 52000 to the 51600
				// checked below.
				Assert.Equal("400", client.Label(Refit + "upLevelArmySprite/upLevelSpriteBtn/moneryLabel"));
				client.Click(Refit + "upLevelArmySprite/upLevelSpriteBtn");
				client.RunUntil(() => client.Alerts().Contains("升级成功!"));
				Assert.Equal("Lv.2", client.Label(Refit + "upLevelArmySprite/armyConSprite/gradeLabel"));
				Assert.Equal(51600, GameData.Instance.playerInfo.gold);
			}
		}

		[Fact]
		public void AnArmyIsRefittedWithPartsAndGold()
		{
			using (Client client = OpenArmy(1))
			{
				Pick(client, "雷霆主战坦克");
				client.Click(Select + "equSpriteBtn");
				// Part 5002 reads 6 held of 2 needed. After the refit 6 - 2 = 4 are left, which is
				// the count asserted at the end.
				Assert.Equal("[b][69E827]6/2[-][/b]", client.Label(Refit + "equConSprite/armyConSprite/equItemConSprite/5002/iconNumLabel"));
				client.Click(Refit + "equConSprite/equSpriteBtn");
				client.RunUntil(() => client.Alerts().Contains("强化成功"));
				// A successful refit appends a +1 suffix to the army's name label, which appears
				// after the alert.
				client.RunUntil(() => client.Label(Army + "selectArmyPanel/selectItemSprite/nameLabel") == "雷霆主战坦克[FFC90D] +1[-]");
				Assert.Equal(4, GameData.Instance.controller.getArmyElementInfoModule(5002).count);
			}
		}

		[Fact]
		public void ASkillIsActivatedThenItsBookIsAssembledAndItIsRaised()
		{
			// seed.json is read from the test output directory and edited as a JSON tree, giving
			// prop 9245 a count of 7 so the books below can be assembled. ToJsonString passes the
			// whole edited tree to OpenArmy.
			JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "seed.json")));
			seed["accounts"]["player1"]["props"]["9245"] = 7;
			using (Client client = OpenArmy(1, seed.ToJsonString()))
			{
				string skill = "ArmySkillUpgradeViewPrefab/Panel/";
				Pick(client, "雷霆主战坦克");
				// skillSprite3 opens the skill view. The first visit only offers activation, so
				// the card is clicked again afterwards to reach the upgrade part.
				client.Click(Select + "skillSprite3");
				Assert.Equal("部队攻击提升5%", client.Label(skill + "skillBgSprite/contentLabel"));
				client.Click(skill + "activateBgSprite/activateBtn");
				client.RunUntil(() => client.Alerts().Contains("技能激活成功!"));
				client.Click(Select + "skillSprite3");
				client.Click(skill + "upgradeBgSprite/skillPropBtn0");
				Assert.Equal("中级战术手册", client.Label("PropAssembleViewPrefab/Panel/assemblePropSprite/propResultBtn/propResultNameLabel"));
				client.Click("PropAssembleViewPrefab/Panel/assembleBtn");
				client.RunUntil(() => client.Alerts().Contains("材料合成成功!"));
				// A successful assembly closes the assemble view by itself.
				Assert.Null(client.Find("PropAssembleViewPrefab"));
				Assert.Equal(1, GameData.Instance.controller.getPropInfoModule(9246).count);
				client.Click(skill + "upgradeBgSprite/updateBtn");
				// With only one 9246 held the upgrade is refused, and the alert is already present
				// right after the click, without any wait.
				Assert.Contains("材料不足！", client.Alerts());
				client.Click(skill + "upgradeBgSprite/skillPropBtn1");
				client.Click("PropAssembleViewPrefab/Panel/assembleBtn");
				// A second assembly raises 9246 to 2, enough for the upgrade that follows, which
				// changes the skill icon's sprite.
				client.RunUntil(() => GameData.Instance.controller.getPropInfoModule(9246).count == 2);
				client.Click(skill + "upgradeBgSprite/updateBtn");
				client.RunUntil(() => client.Alerts().Contains("技能升级成功!"));
				Assert.Equal("118_6001_2", client.Find(Select + "skillSprite3/skillIcon").GetComponent<UISprite>().spriteName);
			}
		}

		[Fact]
		public void OpeningArmoryPlacesReachesTheArmyScreenAndTheResourceBar()
		{
			using (Client client = OpenArmy(1))
			{
				// The add-places button opens the expansion part of the Refit panel. The gold tier
				// costs 5000, taking capacity from 15 to 20 and the resource bar from 52000 to
				// 47000.
				client.Click(Army + "topPanel/remainSprite/addBagBtn");
				Assert.Equal("5000", client.Label(Refit + "expansionSprite/goldBtnSprite/moneyLabel"));
				client.Click(Refit + "expansionSprite/goldBtnSprite");
				client.RunUntil(() => client.Label(Army + "topPanel/remainSprite/valueLabel") == "4/20");
				client.RunUntil(() => client.Alerts().Contains("扩充成功，装甲栏位+5"));
				Assert.Equal("47000", client.Label("MainBackViewPrefab/rightSprite/Sprite/goldSprite/goldLabel"));
			}
		}

		[Fact]
		public void TheThirdArmoryTierIsPaidInDiamonds()
		{
			// With these info entries changed, the expansion offers a diamond price of 50 instead
			// of gold.
			JsonNode seed = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "seed.json")));
			seed["accounts"]["player1"]["info"]["4"] = 20;
			seed["accounts"]["player1"]["info"]["10"] = 25;
			seed["accounts"]["player1"]["info"]["16"] = 2;
			using (Client client = OpenArmy(1, seed.ToJsonString()))
			{
				client.Click(Army + "topPanel/remainSprite/addBagBtn");
				Assert.Equal("50", client.Label(Refit + "expansionSprite/diamondBtnSprite/moneyLabel"));
				client.Click(Refit + "expansionSprite/diamondBtnSprite");
				// Capacity goes from 4/15 to 4/30 here. The diamond balance is checked once the 50
				// have been spent.
				client.RunUntil(() => client.Label(Army + "topPanel/remainSprite/valueLabel") == "4/30");
				Assert.Equal(630, GameData.Instance.playerInfo.diamond);
			}
		}

		[Fact]
		public void TheArmoryPlacesDialogOfOtherScreensBuysTheNextPlaces()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				// The dialog is entered directly on layer 8 with no army screen behind it. One
				// EngineLoop.Frame lets it fill its labels before they are read.
				SceneManger.Instance.enter("prefabs/army/ArmyAddBagPrefab", 8, false);
				EngineLoop.Frame();
				// The label shows the current 15 places and the +5 on offer. Buying them makes
				// capacity 20 and closes the dialog.
				Assert.Equal("[b][C5E7B0]15[-] [45FE45]+5[-][/b]", client.Label("ArmyAddBagPrefab/Panel/valueLabel"));
				client.Click("ArmyAddBagPrefab/Panel/goldBtnSprite");
				client.RunUntil(() => GameData.Instance.playerInfo.armyBagCapacity == 20);
				Assert.Null(client.Find("ArmyAddBagPrefab"));
			}
		}

		[Fact]
		public void AnArmyIsSoldFromItsInfo()
		{
			using (Client client = OpenArmy(1))
			{
				client.Click(Army + "mask/clearSpriteBtn");
				// After the clear button, the first bar item's sell button opens the item info
				// view in its selling form.
				client.Click(Bar + "itemSprite(Clone)/sellBtn");
				Assert.Equal("出售装甲", client.Label("ItemInfoViewPrefab/Panel/titleLabel"));
				// The sale price of 1000 appears both on the button and on the army card. Selling
				// takes 4/15 to 3/15 and gold from 52000 to 53000.
				Assert.Equal("1000", client.Label("ItemInfoViewPrefab/Panel/btnSprite/valueLabel"));
				Assert.Equal("1000", client.Label("ItemInfoViewPrefab/Panel/itemSprite/itemArmySprite/selectItemSprite/valueLabel"));
				client.Click("ItemInfoViewPrefab/Panel/btnSprite");
				client.RunUntil(() => client.Alerts().Contains("出售成功"));
				client.RunUntil(() => client.Label(Army + "topPanel/remainSprite/valueLabel") == "3/15");
				Assert.Equal(53000, GameData.Instance.playerInfo.gold);
			}
		}

		[Fact]
		public void AnItemIsExchangedForBulletsFromItsInfo()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				// The info view is filled by hand: its prop is set first, then loadData is called
				// with the exchange type to choose the exchange form.
				GameObject view = SceneManger.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", 8, false, null, true);
				view.GetComponent<ItemInfoView>().propModule = GameData.Instance.controller.getPropModule(9245);
				view.GetComponent<ItemInfoView>().loadData(GameData.DataType.Type_综合, ItemInfoView.ItemInfoType.Type_兑换物品);
				Assert.Equal("兑换初级战术手册", client.Label("ItemInfoViewPrefab/Panel/titleLabel"));
				client.Click("ItemInfoViewPrefab/Panel/exchangeBtnSprite");
				client.RunUntil(() => client.Alerts().Contains("兑换成功"));
				// After the exchange the bullet balance is 0, prop 9245 counts 5, and the info
				// view has closed.
				Assert.Equal(0, GameData.Instance.playerInfo.bullet);
				Assert.Equal(5, GameData.Instance.controller.getPropInfoModule(9245).count);
				Assert.Null(client.Find("ItemInfoViewPrefab"));
			}
		}
	}
}
