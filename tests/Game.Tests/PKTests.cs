/*
 * Plays academy fights on the board through PKView's own items, moving, attacking and using skills
 * by sending OnClick to their children. It ends with a direct check of the AStar path finder.
 * Fight selects a level, starts it and waits for the player's first turn. MyTurn is the gate
 * between actions, since round changes, the opponent's moves, cooldown requests and move
 * animations all finish over later frames. Clicking before they finish would act out of turn.
 * Battle state is read from GameData.Instance.fightInfoModule, and texts come from labels under
 * the view's panels.
 */
using System.Collections.Generic;
using com.welnora.module.pk;
using com.welnora.view.pk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle board of an academy fight against the instructor, played through its own views.</summary>
	public class PKTests
	{
		/// <summary>
		/// This is the first chapter item of the academy list under the battle hub. Its numLabel
		/// appearing again marks the return to the hub.
		/// </summary>
		private const string Chapter = BattleTests.Hub + "Panel/BattleSchoolPrefab(Clone)/Scroll View/UIGrid/itemSprite(Clone)/Panel/";

		/// <summary>Challenges the academy level at the index and waits for the player's first turn.</summary>
		private static PKView Fight(Client client, int level)
		{
			// level is a child index of the level container. The tests use 5 and 6.
			client.Find(Chapter + "levelItemContainerSprite").transform.GetChild(level).gameObject.SendMessage("OnClick");
			client.Click(Chapter + "btnSprite");
			// A limit of 15 is given because loading the fight view can outlast the default wait.
			client.RunUntil(() => Object.FindObjectOfType<PKView>() != null, 15f);
			PKView view = Object.FindObjectOfType<PKView>();
			MyTurn(client, view, 1);
			return view;
		}

		/// <summary>Waits for the player's turn in the round given or later.</summary>
		private static void MyTurn(Client client, PKView view, int round)
		{
			FightInfoModule fight = GameData.Instance.fightInfoModule;
			// All five must hold together: the round has reached the given one, the top bar shows
			// the current round, the turn is the local player's, no cooldown request is open, and
			// isMoveFinish is back to 0.
			client.RunUntil(() => fight.currentRound >= round && view.pkTopBarPanel.roundNum == fight.currentRound && fight.currentPlayerName == GameData.Instance.playerInfo.playerName
				&& !view.hasCooldownRequest && view.pkArmysPanel.isMoveFinish == 0, 30f);
		}

		private static void Tap(Component item, string child)
		{
			item.transform.Find(child).gameObject.SendMessage("OnClick");
		}

		private static string Text(Component item, string child)
		{
			return item.transform.Find(child).GetComponent<UILabel>().text;
		}

		[Fact]
		public void AnArmyMovesThenAttacksAndHitPointsFall()
		{
			using (Client client = BattleTests.OpenHub("player1"))
			{
				PKView view = Fight(client, 6);
				PKArmyItem tank = view.pkArmysPanel.getPKArmyItemById("10001-a1");
				Tap(tank, "armySprite/bodySprite");
				List<Transform> marks = new List<Transform>();
				foreach (Transform t in view.pkAreaPanel.transform.Find("containerSprite")) marks.Add(t);
				// The move mark at local position (100, 100, 0) is taken as the target. After the
				// click the tank stands on 1_0 and isMoveFinish is already 0.
				Transform held = marks.Find(t => t.localPosition == new Vector3(100, 100, 0));
				held.gameObject.SendMessage("OnClick");
				Assert.Equal("1_0", tank.coordinate);
				Assert.Equal(0, view.pkArmysPanel.isMoveFinish);

				PKArmyItem robot = view.pkArmysPanel.getPKArmyItemById("10001-a3");
				PKCommanderItem instructor = view.pkArmysPanel.rightCommanderItem;
				Tap(robot, "armySprite/bodySprite");
				// A type 3 army of move 4 reaches tiles up to 5 steps away, on every side alike.
				string[] at = robot.coordinate.Split('_');
				// Each move-type area must lie within a Manhattan distance of 5 from the robot's
				// x_y coordinate. For example, from 1_3 the tile 4_5 is at 3 + 2 = 5.
				foreach (PKAreaItem area in view.pkAreaPanel.transform.Find("containerSprite").GetComponentsInChildren<PKAreaItem>())
				{
					string[] to = area.coordinate.Split('_');
					if (area.areaItemType == PKAreaItem.AREA_ITEM_TYPE_MOVE)
						Assert.True(System.Math.Abs(int.Parse(to[0]) - int.Parse(at[0])) + System.Math.Abs(int.Parse(to[1]) - int.Parse(at[1])) <= 5, area.coordinate);
				}
				// With the robot selected, the instructor's attack logo becomes active.
				Assert.True(instructor.transform.Find("attackLogoSprite").gameObject.activeSelf);
				Tap(instructor, "attackLogoSprite");
				// The log reports 840 damage and the instructor's label then reads 580, so he
				// stood at 580 + 840 = 1420 before the hit.
				client.RunUntil(() => Text(view.pkBottomBarPanel, "bgSprite/textLabel").Contains("造成了[ff9494]-840伤害"), 15f);
				Assert.Equal("[ff9494]580[-]", Text(instructor, "dataPanel/dataSprite/hpLabel"));
				Assert.NotEqual("1_3", robot.coordinate);
			}
		}

		[Fact]
		public void AHitOnTheInstructorNamesHimAsTheDefender()
		{
			using (Client client = BattleTests.OpenHub("player1"))
			{
				PKView view = Fight(client, 6);
				Tap(view.pkArmysPanel.getPKArmyItemById("10001-a3"), "armySprite/bodySprite");
				Tap(view.pkArmysPanel.rightCommanderItem, "attackLogoSprite");
				client.RunUntil(() => Text(view.pkBottomBarPanel, "bgSprite/textLabel").Contains("造成了"), 15f);
				Assert.Contains("对军队[ff9494]雷诺[-]", Text(view.pkBottomBarPanel, "bgSprite/textLabel"));
			}
		}

		[Fact]
		public void TheRobotPlaysForThePlayerThenASurrenderLandsInTheHub()
		{
			using (Client client = BattleTests.OpenHub("player1"))
			{
				PKView view = Fight(client, 6);
				// The auto button hands the local team to the robot: teamInfo1 stops being the
				// player and the button sprite switches. The fight then advances unaided to round
				// 3.
				Tap(view.pkSettingPanel, "autoBtnSprite");
				Assert.False(GameData.Instance.fightInfoModule.teamInfo1.isPlayer);
				Assert.Equal("core_ui_btn_tuoguan2", view.pkSettingPanel.transform.Find("autoBtnSprite").GetComponent<UISprite>().spriteName);
				client.RunUntil(() => GameData.Instance.fightInfoModule.currentRound == 3, 30f);
				Tap(view.pkSettingPanel, "settingBtnSprite");
				// The settings button leaves the fight. The hub's chapter label reappearing, with
				// PKView gone and isPKBegin false, confirms the return.
				client.RunUntil(() => client.Find(Chapter + "numLabel") != null);
				Assert.Null(Object.FindObjectOfType<PKView>());
				Assert.False(GameData.Instance.gameState.isPKBegin);
			}
		}

		/// <summary>
		/// The robot army hits the instructor, then one of his armies; the commander's skill (XP full
		/// after two attacks) heals; a second hit on the instructor wins level 106, which opens the
		/// military-rank battles.
		/// </summary>
		[Fact]
		public void AWonFightShowsItsRewardsAndGoesBackToTheHub()
		{
			using (Client client = BattleTests.OpenHub("player1"))
			{
				PKView view = Fight(client, 5);
				PKArmyItem robot = view.pkArmysPanel.getPKArmyItemById("10001-a3");
				PKCommanderItem instructor = view.pkArmysPanel.rightCommanderItem;
				Tap(robot, "armySprite/bodySprite");
				Tap(instructor, "attackLogoSprite");
				MyTurn(client, view, 3);
				Tap(robot, "armySprite/bodySprite");
				// The first active transform whose name ends in LogoSprite under a dataPanel is
				// clicked, which attacks one of the opponent's armies.
				Transform logo = System.Array.Find(view.pkArmysPanel.GetComponentsInChildren<Transform>(true), t => t.gameObject.activeInHierarchy && t.name.EndsWith("LogoSprite") && t.parent.name == "dataPanel");
				logo.gameObject.SendMessage("OnClick");
				MyTurn(client, view, 5);
				// Two attacks fill the commander's XP to 100, which lets the skill be used.
				Assert.Equal(100, GameData.Instance.fightInfoModule.teamInfo1.currentXp);
				int hp = robot.memberInfoModule.currentHp;
				view.pkArmysPanel.leftCommanderItem.gameObject.SendMessage("OnClick");
				client.RunUntil(() => Text(view.pkBottomBarPanel, "bgSprite/textLabel").Contains("使用了指挥官技能[45efff]坚守阵地"));
				// HP is read only after the skill animation ends and no triggered skills remain
				// queued. The heal is capped at 1800, so 1700 + 200 gives 1800.
				client.RunUntil(() => !view.isPlayingCommanderSkill && GameData.Instance.fightTriggerSkillInfoList.Count == 0);
				Assert.Equal(System.Math.Min(hp + 200, 1800), robot.memberInfoModule.currentHp);
				Tap(robot, "armySprite/bodySprite");
				Tap(instructor, "attackLogoSprite");
				client.RunUntil(() => BattleTests.Pop("PKFinishViewPrefab") != null, 20f);
				Transform win = BattleTests.Pop("PKFinishViewPrefab/Panel/schoolWinSprite").transform;
				// The win pays 450 gold, so the resource bar later reads 52000 + 450 = 52450. The
				// exp label shows 120 with +45 against 6400.
				Assert.Equal("450", Text(win, "detailSprite/goldLabel"));
				Assert.Equal("[b][c3ff4a]120[-] +45/[ab9a9a]6400[-][/b]", Text(win, "detailSprite/expLabel"));
				Assert.True(win.Find("starSprite/Grid/star1/goldStar").gameObject.activeSelf);
				// Closing the result view brings up the unlock notice, and closing that returns to
				// the hub.
				BattleTests.Pop("PKFinishViewPrefab/Panel/blackBgSprite").SendMessage("OnClick");
				Assert.Equal("军衔战场已经开启", BattleTests.Pop("BattleSchoolUnlockSuccessPrefab/Panel/Panel2/militaryButtleTipLabel").GetComponent<UILabel>().text);
				BattleTests.Pop("BattleSchoolUnlockSuccessPrefab/Panel/blackBgSprite").SendMessage("OnClick");
				client.RunUntil(() => client.Find(Chapter + "numLabel") != null);
				Assert.Equal("52450", client.Label("MainBackViewPrefab/rightSprite/Sprite/goldSprite/goldLabel"));
			}
		}

		/// <summary>A*, on a board of 3 by 3 with a wall in the middle row but at its right end.</summary>
		[Fact]
		public void APathGoesRoundAWallAndNoneLeadsIntoAClosedCell()
		{
			// Nodes are added column by column, so index = x * 3 + y, putting board[0] at 0_0,
			// board[1] at 0_1 and board[2] at 0_2. Type 1 marks 0_1 and 1_1 closed, while 2_1
			// stays open.
			List<AstarNode> board = new List<AstarNode>();
			for (int x = 0; x < 3; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					board.Add(new AstarNode { coordinate = x + "_" + y, nodeType = y == 1 && x < 2 ? 1 : 0 });
				}
			}
			List<AstarNode> path = new AStar().loadData(board, board[0], board[2]);
			// The path includes both ends and goes round through the open right column, since the
			// middle row is closed at 0_1 and 1_1.
			Assert.Equal(new[] { "0_0", "1_0", "2_0", "2_1", "2_2", "1_2", "0_2" }, path.ConvertAll(n => n.coordinate).ToArray());
			// The target 0_1 is itself closed, so no path is returned.
			Assert.Empty(new AStar().loadData(board, board[0], board[1]));
		}
	}
}
