/*
 * Runs the PK top bar: the turn banner with the current player, round counter and countdown, plus
 * three tip cards for the attacking army, the targeted army and the targeted commander. Start
 * caches widgets and tweens, adds the tip scripts to their sprites and subscribes to five PK
 * messages, which OnDestroy unsubscribes. The public setData recolours and restarts the banner for
 * the current turn. The click and target messages then fill the tip cards and play their tweens,
 * the commander-skill and round-start messages pause or resume the countdown, and when the
 * countdown expires the panel asks PKView for a cool-down request.
 */
using UnityEngine;
using com.welnora.module.pk;

namespace com.welnora.view.pk.topBar
{
	public class PKTopBarPanel : MonoBehaviour {

		// 背景图
		private UISprite bgSprite;
		// 回合框
		private UISprite roundSprite;
		// 当前玩家名字
		private UILabel nameLabel;
		// 倒计时
		private UILabel cdLabel;
		// 回合数
		private UILabel roundLabel;
		// 时间工具，只有戏瘾PVP才有
		private TimerUtil timeUtil;

		// 攻击军头部提示
		private UISprite attackArmyTipSprite;
		// 目标军头部提示
		private UISprite targetArmyTipSprite;
		// 目标主公头部提示
		private UISprite targetCommanderTipSprite;

		// 攻击军头部提示
		private PKTopArmyTip attackArmyTip;
		// 目标军头部提示
		private PKTopArmyTip targetArmyTip;
		// 目标主公头部提示
		private PKTopCommanderTip targetCommanderTip;

		// 背景Sprite的移动特效
		private TweenPosition bgSpriteTP;
		// 攻击队列提示Panel的移动特效1
		private TweenPosition attackArmyTipSpriteTP1;
		// 攻击队列提示Panel的移动特效2
		private TweenPosition attackArmyTipSpriteTP2;
		// 攻击队列提示Panel的移动特效3
		private TweenPosition attackArmyTipSpriteTP3;
		// 目标队列提示Panel的移动特效
		private TweenPosition targetArmyTipSpriteTP;
		// 目标队列提示Panel的移动特效
		private TweenPosition targetCommanderTipSpriteTP;

		// 战斗信息仓库
		private FightInfoModule fightInfoModule;
		// 队伍1战斗信息仓库
		private FightTeamInfoModule fightTeamInfoModule1;
		// 队伍2战斗信息仓库
		private FightTeamInfoModule fightTeamInfoModule2;
		// 当前队伍战斗信息仓库
		private FightTeamInfoModule currentFightTeamInfoModule;
		// 攻击队列
		private PKArmyItem attackArmyItem;
		// 攻击目标
		private PKBaseItem targetItem;


		// pk父类
		public PKView parentPKView;
		// 是否是自己
		private bool isMe;
		// 是否是队伍1
		private bool isTeam1;
		// 回合数
		public int roundNum = 0;
		// 当前玩家名
		public string currentPlayerName = "";
		
		void Start()
		{
			initData();
			initUI();
			initEvent();
		}
		
		// 数据
		private void initData()
		{
			bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
			roundSprite = bgSprite.transform.Find("roundSprite").GetComponent<UISprite>();
			nameLabel = roundSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			cdLabel = roundSprite.transform.Find("cdLabel").GetComponent<UILabel>();
			roundLabel = roundSprite.transform.Find("roundLabel").GetComponent<UILabel>();
			timeUtil = cdLabel.transform.GetComponent<TimerUtil>();
			attackArmyTipSprite = transform.Find("attackArmyTipSprite").GetComponent<UISprite>();
			targetArmyTipSprite = transform.Find("targetArmyTipSprite").GetComponent<UISprite>();
			targetCommanderTipSprite = transform.Find("targetCommanderTipSprite").GetComponent<UISprite>();
			// 取到PK对战界面类
			parentPKView = transform.GetComponentInParent<PKView>();

			// 给sprite增加内容脚本
			attackArmyTipSprite.gameObject.AddComponent<PKTopArmyTip>();
			targetArmyTipSprite.gameObject.AddComponent<PKTopArmyTip>();
			targetCommanderTipSprite.gameObject.AddComponent<PKTopCommanderTip>();
			attackArmyTip = attackArmyTipSprite.GetComponent<PKTopArmyTip>();
			targetArmyTip = targetArmyTipSprite.GetComponent<PKTopArmyTip>();
			targetCommanderTip = targetCommanderTipSprite.GetComponent<PKTopCommanderTip>();

			// 战斗特效
			bgSpriteTP = bgSprite.GetComponent<TweenPosition>();
			targetArmyTipSpriteTP = targetArmyTipSprite.GetComponent<TweenPosition>();
			targetCommanderTipSpriteTP = targetCommanderTipSprite.GetComponent<TweenPosition>();
			// The attacking tip sprite needs at least three TweenPosition components. Index 1
			// plays when an army is selected, index 0 plays when a target is chosen, and index 2
			// plays at the start of every round after the first.
			TweenPosition[] tps = attackArmyTipSprite.GetComponents<TweenPosition> ();
			attackArmyTipSpriteTP1 = tps [1];
			attackArmyTipSpriteTP2 = tps [0];
			attackArmyTipSpriteTP3 = tps [2];

			// 战斗模块
			fightInfoModule = GameData.Instance.fightInfoModule;
			fightTeamInfoModule1 = fightInfoModule.teamInfo1;
			fightTeamInfoModule2 = fightInfoModule.teamInfo2;
			// 判断自己是左边还是右边
			if (fightTeamInfoModule1.name == GameData.Instance.playerInfo.playerName) {
				isTeam1 = true;
			} else {
				isTeam1 = false;
			}
		}

		// 界面
		private void initUI()
		{
			// 整体上移
			bgSprite.transform.localPosition = new Vector3( 0f, 100f, 0f );
		}

		// 事件
		private void initEvent()
		{
			// Every subscription passes the panel's gameObject and 100000, and OnDestroy removes
			// each one with the same arguments, so a new message added here needs a matching
			// remove there.
			MessageManger.addMessage ("pkArmyItemClickEvent" ,onPKArmyItemClickEvent, gameObject , 100000 );
			// 选择射击的目标
			MessageManger.addMessage ("pkShootArmyAttackEvent" ,onShootArmyTargetEvent, gameObject , 100000 );
			// 主公技能开始事件
			MessageManger.addMessage ("pkCommanderSkillStartEvent" ,onCommanderSkillStartEvent, gameObject , 100000 );
			// 主公技能结束事件
			MessageManger.addMessage ("pkCommanderSkillEndEvent" ,onCommanderSkillEndEvent, gameObject , 100000 );
			// 回合开始
			MessageManger.addMessage ("pkBeginRoundEffectEvent" ,onBeginRoundEffectEvent, gameObject , 100000 );
		}

		private void OnDestroy()
		{
			MessageManger.remove ("pkArmyItemClickEvent" ,gameObject , 100000 );
			MessageManger.remove ("pkShootArmyAttackEvent" ,gameObject , 100000 );
			MessageManger.remove ("pkCommanderSkillStartEvent" ,gameObject , 100000 );
			MessageManger.remove ("pkCommanderSkillEndEvent" ,gameObject , 100000 );
			MessageManger.remove ("pkBeginRoundEffectEvent" ,gameObject , 100000 );
		}
		
		/// <summary>
		/// 设置数据
		/// </summary>
		public void setData()
		{
			// 如果战斗没有开始
			if (fightInfoModule.fightState == FightInfoModule.FightState.Type_未开始) 
			{
				// Before the fight starts, nothing in the banner changes and no countdown is
				// started.
				return;
			}
			roundNum 		= fightInfoModule.currentRound;
			// 判断是否是自己回合
			if (fightInfoModule.currentPlayerName == GameData.Instance.playerInfo.playerName) {
				isMe = true;
			} else {
				isMe = false;
			}
			// 判断当前队伍
			if (fightInfoModule.currentPlayerName == fightTeamInfoModule1.name) {
				currentFightTeamInfoModule = fightTeamInfoModule1;
			} else {
				currentFightTeamInfoModule = fightTeamInfoModule2;
			}

			currentPlayerName = parentPKView.getPlayerName (currentFightTeamInfoModule);

			if(isMe)
			{
				// 左边背景（自己回合）
				bgSprite.spriteName = "core_top2_bg_blue";
				roundSprite.spriteName = "core_top1_bg_blue";
			}
			else
			{
				// 右边背景（NPC回合）
				bgSprite.spriteName = "core_top2_bg_red";
				roundSprite.spriteName = "core_top1_bg_red";
			}
			nameLabel.text = currentPlayerName;
			// The round total is fixed at 30 in the text; for example, round 3 shows 3/30.
			roundLabel.text = roundNum + "/" + 30;
			// 显示倒计时， 比原始时间多一点，以到达面字面值
			timeUtil.cancelCountDown();
			// The duration is currentCountdownTime plus one, capped at 15; for example, 9 gives 10
			// and 20 gives 15. When the countdown reaches zero, onCountdownFinish runs.
			int showTime = (fightInfoModule.currentCountdownTime + 1) > 15
				? 15 : (fightInfoModule.currentCountdownTime + 1);
			timeUtil.countDown( showTime , TimerUtil.ShowType.SS, onCountdownFinish, null );
			timeUtil.startCountDown();

			// 整体上移
			bgSprite.transform.localPosition = new Vector3( 0f, 100f, 0f );
			// 特效显示
			showRoundTween();
		}

		/// <summary>
		/// 显示回合特效
		/// </summary>
		private void showRoundTween()
		{
			bgSpriteTP.ResetToBeginning();
			bgSpriteTP.Play ();
			// 不是第一回合
			if (roundNum != 1) {
				// Only the attacking tip's third tween is skipped on round 1; the two target tips
				// are always played in reverse.
				attackArmyTipSpriteTP3.Play ();
			}
			targetArmyTipSpriteTP.PlayReverse ();
			targetCommanderTipSpriteTP.PlayReverse ();
		}

		/// <summary>
		/// 倒计时结束
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onCountdownFinish( params object[] datas )
		{
			// 发送战斗冷却请求
			parentPKView.fightCoolDownRequest();
		}

		/// <summary>
		/// 停止倒计时
		/// </summary>
		public void stopCountDown()
		{
			// timeUtil is null until initData has run, or if cdLabel carries no TimerUtil, and in
			// those cases these public methods do nothing.
			if (timeUtil != null) {
				timeUtil.stopCountDown();
			}
		}

		/// <summary>
		/// 继续倒计时
		/// </summary>
		public void continueCountDown()
		{
			if (timeUtil != null) {
				timeUtil.startCountDown();
			}
		}

		/// <summary>
		/// 攻击元件点击
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onPKArmyItemClickEvent( params object[] datas )
		{
			// datas[0] is expected to be the selected PKArmyItem. The card colour follows isMe,
			// which setData sets from the turn owner, not from the army's own side.
			attackArmyItem = datas[0] as PKArmyItem;
			
			attackArmyTipSpriteTP1.Play ();
			// 动态创建脚本，显示军头部信息
			attackArmyTip.loadDataArmy (attackArmyItem.memberInfoModule, isMe);
		}

		/// <summary>
		/// 射击目标点击事件
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onShootArmyTargetEvent( params object[] datas )
		{
			// The target's itemType picks the card. Type 1 casts to PKArmyItem and uses that
			// item's own isMe, and type 2 casts to PKCommanderItem and uses the turn owner's isMe.
			// Any other value only reverses the banner and plays the attacking tip's tween.
			targetItem = datas [0] as PKBaseItem;

			bgSpriteTP.PlayReverse ();
			attackArmyTipSpriteTP2.Play ();
			// 如果是军
			if (targetItem.itemType == 1) {
				PKArmyItem targetArmyItem = targetItem as PKArmyItem;
				targetArmyTip.loadDataArmy (targetArmyItem.memberInfoModule, targetArmyItem.isMe);
				targetArmyTipSpriteTP.Play ();
			} else if (targetItem.itemType == 2) {
				// 如果是主公
				PKCommanderItem targetCommanderItem = targetItem as PKCommanderItem;
				targetCommanderTip.loadDataCommander (targetCommanderItem.teamInfo,isMe);
				targetCommanderTipSpriteTP.Play ();
			}
		}

		/// <summary>
		/// 主公技能释放开始事件
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onCommanderSkillStartEvent( params object[] datas )
		{
			// A commander skill pauses the countdown, and the end message restarts it with
			// startCountDown, the same call continueCountDown makes.
			timeUtil.stopCountDown();
		}

		/// <summary>
		/// 主公技能释放结束事件
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onCommanderSkillEndEvent( params object[] datas )
		{
			timeUtil.startCountDown();
		}

		/// <summary>
		/// 回合开始
		/// </summary>
		/// <param name="datas">Datas.</param>
		private void onBeginRoundEffectEvent( params object[] datas )
		{
			// The countdown stops at round start; the next call to setData cancels it and
			// configures a fresh one.
			timeUtil.stopCountDown();
		}
	}
}
