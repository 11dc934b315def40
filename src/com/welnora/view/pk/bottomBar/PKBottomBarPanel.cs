/*
 * Shows a one-line narration bar at the bottom of the PK battle screen, updated whenever a battle
 * message arrives. On Start it caches its sprite, label and tween, takes both team records from
 * GameData and registers eight message handlers, which OnDestroy unregisters. Each handler picks a
 * template from getText, fills its {n} placeholders with player, army or commander names and HP
 * change, replays the slide-in tween and replaces the label text. Only the start-round handler
 * calls updataRoundState, which sets currentFightTeamInfoModule and the bar colour; every other
 * handler, along with getText and getPlayerName, reads that field afterwards.
 */
using System;
using UnityEngine;
using DG.Tweening;
using com.welnora.module.pk;
using com.welnora.module.commander;
using com.welnora.module.army;
using LitJson;

namespace com.welnora.view.pk.bottomBar
{
    public class PKBottomBarPanel : MonoBehaviour
    {

        /// <summary>
        /// Background bar; its spriteName is switched between a blue and a red variant each round.
        /// </summary>
        private UISprite bgSprite;
        private UILabel textLabel;  //文本面板

        /// <summary>
        /// Tween on the background bar, replayed from its start for every message.
        /// </summary>
        private TweenPosition bgSpriteTP;

        /// <summary>
        /// Although public, initData overwrites it with the nearest PKView parent; handlers use it
        /// to reach pkArmysPanel.
        /// </summary>
        public PKView parentPKView;

        private FightInfoModule fightInfoModule;
        /// <summary>
        /// References are taken once in initData; getPlayerName compares currentFightTeamInfoModule
        /// against these two by reference to find the other team.
        /// </summary>
        private FightTeamInfoModule fightTeamInfoModule1;
        private FightTeamInfoModule fightTeamInfoModule2;
        /// <summary>
        /// Team whose turn it is, assigned only in updataRoundState; it selects the colour set in
        /// getText and the name lookup in getPlayerName.
        /// </summary>
        private FightTeamInfoModule currentFightTeamInfoModule;
        //当前玩家是否为自己
        private bool isMe;

        // Use this for initialization
        void Start()
        {
            // initData must run before initEvent, because the handlers read the fields it caches.
            initData();
            initUI();
            initEvent();
        }

        private void initData()
        {
            // Expects a child named "bgSprite" with a child "textLabel"; Transform.Find returns
            // null when a child is missing.
            bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
            textLabel = bgSprite.transform.Find("textLabel").GetComponent<UILabel>();
            bgSpriteTP = bgSprite.GetComponent<TweenPosition>();

            fightInfoModule = GameData.Instance.fightInfoModule;
            fightTeamInfoModule1 = fightInfoModule.teamInfo1;
            fightTeamInfoModule2 = fightInfoModule.teamInfo2;

            parentPKView = transform.GetComponentInParent<PKView>();
        }

        private void initUI()
        {
            // Places the bar at y = -60 before any tween has run.
            bgSprite.transform.localPosition = new Vector3(0, -60, 0);
        }

        private void initEvent()
        {
            // Each registration is keyed on this gameObject so OnDestroy can remove it with the
            // same key.
            MessageManger.addMessage("pkWordsStartRoundEvent", onPKWordsStartRoundEvent, this.gameObject);
            MessageManger.addMessage("pkWordsUseCommanderSkillEvent", onPKWordsUseCommanderSkillEvent, this.gameObject);
            MessageManger.addMessage("pkWordsChooseArmyEvent", onPKWordsChooseArmyEvent, this.gameObject);
            MessageManger.addMessage("pkWordsArmyMoveEvent", onPKWordsArmyMoveEvent, this.gameObject);
            MessageManger.addMessage("pkWordsAttackArmyNotKillEvent", onPKWordsAttackArmyNotKillEvent, this.gameObject);
            MessageManger.addMessage("pkWordsAttackCommanderNotKillEvent", onPKWordsAttackCommanderNotKillEvent, this.gameObject);
            MessageManger.addMessage("pkWordsAttackArmyKillEvent", onPKWordsAttackArmyKillEvent, this.gameObject);
            MessageManger.addMessage("pkWordsAttackCommanderKillEvent", onPKWordsAttackCommanderKillEvent, this.gameObject);

        }

        private void OnDestroy()
        {
            // Mirrors each addMessage call in initEvent one for one.
            MessageManger.remove("pkWordsStartRoundEvent", this.gameObject);
            MessageManger.remove("pkWordsUseCommanderSkillEvent", this.gameObject);
            MessageManger.remove("pkWordsChooseArmyEvent", this.gameObject);
            MessageManger.remove("pkWordsArmyMoveEvent", this.gameObject);
            MessageManger.remove("pkWordsAttackArmyNotKillEvent", this.gameObject);
            MessageManger.remove("pkWordsAttackCommanderNotKillEvent", this.gameObject);
            MessageManger.remove("pkWordsAttackArmyKillEvent", this.gameObject);
            MessageManger.remove("pkWordsAttackCommanderKillEvent", this.gameObject);
        }

        #region 播放回合结果文字体

        private void onPKWordsStartRoundEvent(params object[] datas)
        {
            // Must come first: it sets the current team and bar colour that getText and
            // getPlayerName read below.
            updataRoundState();

            string startRoundText = getText(1).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(startRoundText);
        }

        private void onPKWordsUseCommanderSkillEvent(params object[] datas)
        {
            // datas[0] is expected to be JsonData whose key "1" holds the player name and key "3"
            // the skill id.
            JsonData jd = datas[0] as JsonData;

            string playerName = jd["1"].ToString();
            int skillId = int.Parse(jd["3"].ToString());

            FightTeamInfoModule tempFightTeamInfoModule = null;
            // Chooses the team by comparing GameData's currentPlayerName with teamInfo1's name,
            // otherwise teamInfo2; the commander id and skill level used for the lookup come from
            // that team.
            if (GameData.Instance.fightInfoModule.currentPlayerName == GameData.Instance.fightInfoModule.teamInfo1.name)
            {
                tempFightTeamInfoModule = GameData.Instance.fightInfoModule.teamInfo1;
            }
            else
            {
                tempFightTeamInfoModule = GameData.Instance.fightInfoModule.teamInfo2;
            }

            CommanderSkillModule currentCommanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(tempFightTeamInfoModule.commanderId, tempFightTeamInfoModule.cmdSkillLv);

            // Here {1} comes from the message's own player name, not from the current team.
            string useSkillText = getText(2).Replace("{1}", getPlayerName(playerName));
            useSkillText = useSkillText.Replace("{2}", currentCommanderSkillModule.name);

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(useSkillText);
        }

        private void onPKWordsChooseArmyEvent(params object[] datas)
        {
            // The "as" cast yields null if datas[0] is not a PKArmyItem.
            PKArmyItem pkArmyItem = datas[0] as PKArmyItem;
            ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(pkArmyItem.memberInfoModule.armyId);

            string chooseArmyText = getText(3).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            chooseArmyText = chooseArmyText.Replace("{2}", armyModule.name);

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(chooseArmyText);
        }

        private void onPKWordsArmyMoveEvent(params object[] datas)
        {
            PKArmyItem pkArmyItem = datas[0] as PKArmyItem;
            ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(pkArmyItem.memberInfoModule.armyId);

            // Same fill pattern as the choose-army text, using template 4.
            string armyMoveText = getText(4).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            armyMoveText = armyMoveText.Replace("{2}", armyModule.name);

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(armyMoveText);
        }

        private void onPKWordsAttackArmyNotKillEvent(params object[] datas)
        {
            FightHpChangeModule fightHpChangeModule = datas[0] as FightHpChangeModule;
            // Both the attacker and the target are looked up by id on the armies panel; the
            // handler returns silently only when the attacker is not found.
            PKArmyItem attackItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.attackId);
            PKArmyItem defenseItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.targetId);

            if (attackItem == null)
            {
                return;
            }

            // Template 5 is shared with the commander-not-killed case; {4} is hpChanged as stored,
            // whereas the kill texts use Mathf.Abs, so an hpChanged of -30 reads "-30" here but
            // "30" there.
            string attackArmyNotKillText = getText(5).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            attackArmyNotKillText = attackArmyNotKillText.Replace("{2}", attackItem.armyModule.name);
            attackArmyNotKillText = attackArmyNotKillText.Replace("{3}", defenseItem.armyModule.name);
            attackArmyNotKillText = attackArmyNotKillText.Replace("{4}", fightHpChangeModule.hpChanged.ToString());

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(attackArmyNotKillText);
        }

        private void onPKWordsAttackCommanderNotKillEvent(params object[] datas)
        {
            FightHpChangeModule fightHpChangeModule = datas[0] as FightHpChangeModule;
            PKArmyItem attackItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.attackId);
            // For commander attacks targetId is treated as a player name and passed through
            // getPlayerName, not looked up as an army.
            string defenseCommanderName = fightHpChangeModule.targetId;

            if (attackItem == null)
            {
                return;
            }

            string attackCommanderNotKillText = getText(5).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            attackCommanderNotKillText = attackCommanderNotKillText.Replace("{2}", attackItem.armyModule.name);
            attackCommanderNotKillText = attackCommanderNotKillText.Replace("{3}", getPlayerName(defenseCommanderName));
            attackCommanderNotKillText = attackCommanderNotKillText.Replace("{4}", fightHpChangeModule.hpChanged.ToString());

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(attackCommanderNotKillText);
        }

        private void onPKWordsAttackArmyKillEvent(params object[] datas)
        {
            FightHpChangeModule fightHpChangeModule = datas[0] as FightHpChangeModule;
            PKArmyItem attackItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.attackId);
            PKArmyItem defenseItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.targetId);

            // When the fight state is already Type_结束, the kill is narrated by
            // onPKWordsFinishEvent (template 8) with the same datas, and this handler stops.
            if (fightInfoModule.fightState == FightInfoModule.FightState.Type_结束)
            {
                onPKWordsFinishEvent(datas);
                return;
            }

            if (attackItem == null)
            {
                return;
            }

            string attackArmyKillText = getText(6).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            attackArmyKillText = attackArmyKillText.Replace("{2}", attackItem.armyModule.name);
            attackArmyKillText = attackArmyKillText.Replace("{3}", defenseItem.armyModule.name);
            // Both {3} and {5} are the defending army's name: one as the damage target, one as the
            // destroyed unit.
            attackArmyKillText = attackArmyKillText.Replace("{4}", Mathf.Abs(fightHpChangeModule.hpChanged).ToString());
            attackArmyKillText = attackArmyKillText.Replace("{5}", defenseItem.armyModule.name);

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(attackArmyKillText);

        }

        private void onPKWordsAttackCommanderKillEvent(params object[] datas)
        {
            FightHpChangeModule fightHpChangeModule = datas[0] as FightHpChangeModule;
            PKArmyItem attackItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.attackId);
            // The target id is used as a player name for both {3} (damaged) and {5} (destroyed) in
            // template 7.
            string defenseCommanderId = fightHpChangeModule.targetId;

            if (attackItem == null)
            {
                return;
            }

            string attackCommanderKillText = getText(7).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            attackCommanderKillText = attackCommanderKillText.Replace("{2}", attackItem.armyModule.name);
            attackCommanderKillText = attackCommanderKillText.Replace("{3}", getPlayerName(defenseCommanderId));
            attackCommanderKillText = attackCommanderKillText.Replace("{4}", Mathf.Abs(fightHpChangeModule.hpChanged).ToString());
            attackCommanderKillText = attackCommanderKillText.Replace("{5}", getPlayerName(defenseCommanderId));


            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(attackCommanderKillText);
        }

        /// <summary>
        /// Not registered as a message handler; it is reached only from
        /// onPKWordsAttackArmyKillEvent when the fight has ended.
        /// </summary>
        private void onPKWordsFinishEvent(params object[] datas)
        {
            FightHpChangeModule fightHpChangeModule = datas[0] as FightHpChangeModule;
            PKArmyItem attackItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.attackId);
            PKArmyItem defenseItem = parentPKView.pkArmysPanel.getPKArmyItemById(fightHpChangeModule.targetId);

            if (attackItem == null)
            {
                return;
            }

            string finishText = getText(8).Replace("{1}", getPlayerName(currentFightTeamInfoModule.name));
            finishText = finishText.Replace("{2}", attackItem.armyModule.name);
            finishText = finishText.Replace("{3}", defenseItem.armyModule.name);
            finishText = finishText.Replace("{4}", Mathf.Abs(fightHpChangeModule.hpChanged).ToString());
            finishText = finishText.Replace("{5}", defenseItem.armyModule.name);

            //左边入场动画
            showBgTweenPosition();
            //显示文字
            showText(finishText);

        }

        private string getPlayerName(string showName)
        {
            // If showName is the current team's name, that team is used; otherwise the other of
            // the two cached teams. For example, with team 1 current and showName "base2",
            // nameTeam is team 2 and the result is team 2's commander name.
            FightTeamInfoModule nameTeam = showName == currentFightTeamInfoModule.name ? currentFightTeamInfoModule
                : (currentFightTeamInfoModule == fightTeamInfoModule1 ? fightTeamInfoModule2 : fightTeamInfoModule1);
            // "电脑" and "base2" resolve to the commander name looked up from the chosen team's
            // commanderId; "base1" resolves to that team's name; any other value is shown
            // unchanged.
            if (showName == "电脑" || showName == "base2")
            {
                return GameData.Instance.controller.getCommanderModule(nameTeam.commanderId).name;
            }
            else if (showName == "base1")
            {
                return nameTeam.name;
            }
            else
            {
                return showName;
            }
        }

        private void updataRoundState()
        {
            // isMe is true only when the acting player's name equals the local player's name.
            if (fightInfoModule.currentPlayerName == GameData.Instance.playerInfo.playerName)
            {
                isMe = true;
            }
            else
            {
                isMe = false;
            }

            // Any name other than team 1's selects team 2, including a name matching neither team.
            if (fightInfoModule.currentPlayerName == fightTeamInfoModule1.name)
            {
                currentFightTeamInfoModule = fightTeamInfoModule1;
            }
            else
            {
                currentFightTeamInfoModule = fightTeamInfoModule2;
            }

            if (isMe)
            {
                // Blue background for the local player's turn, red for the opponent's.
                bgSprite.spriteName = "core_down_bg_blue";
            }
            else
            {
                bgSprite.spriteName = "core_down_bg_red";
            }

        }

        private string getText(int num)
        {
            string textStr = string.Empty;
            // Uses the same name test as isMe. Text between [rrggbb] and [-] is drawn in that
            // colour by the label: in this branch the acting side is 45efff and the opposing side
            // ff9494.
            if (currentFightTeamInfoModule.name == GameData.Instance.playerInfo.playerName)
            {
                switch (num)
                {
                    case 1:
                        textStr = "[45efff]{1}[-]开始指挥战斗，每回合可指挥一个作战单位";
                        break;
                    case 2:
                        textStr = "[45efff]{1}[-]使用了指挥官技能[45efff]{2}[-]";
                        break;
                    case 3:
                        textStr = "[45efff]{1}[-]对军队[45efff]{2}[-]下达命令";
                        break;
                    case 4:
                        textStr = "[45efff]{1}[-]对军队[45efff]{2}[-]向前移动";
                        break;
                    case 5:
                        textStr = "[45efff]{1}[-]的军队[45efff]{2}[-]对军队[ff9494]{3}[-]造成了[ff9494]{4}伤害[-]，回合结束";
                        break;
                    case 6:
                        textStr = "[45efff]{1}[-]的军队[45efff]{2}[-]对军队[ff9494]{3}[-]造成了[ff9494]{4}伤害[-]，军队[ff9494]{5}[-]被摧毁";
                        break;
                    case 7:
                        textStr = "[45efff]{1}[-]的军队[45efff]{2}[-]对[ff9494]{3}[-]造成了[ff9494]{4}伤害[-]，[ff9494]{5}[-]被摧毁，战斗结束";
                        break;
                    case 8:
                        textStr = "[45efff]{1}[-]的军队[45efff]{2}[-]对[ff9494]{3}[-]造成了[ff9494]{4}伤害[-]，军队[ff9494]{5}[-]被摧毁，战斗结束";
                        break;
                }
            }
            else
            {
                // Opponent's turn: the colours swap, so the acting side is ff9494 and the local
                // side 45efff, while damage stays ff9494.
                switch (num)
                {
                    case 1:
                        textStr = "[ff9494]{1}[-]开始指挥战斗，每回合可指挥一个作战单位";
                        break;
                    case 2:
                        textStr = "[ff9494]{1}[-]使用了指挥官技能[ff9494]{2}[-]";
                        break;
                    case 3:
                        textStr = "[ff9494]{1}[-]对军队[ff9494]{2}[-]下达命令";
                        break;
                    case 4:
                        textStr = "[ff9494]{1}[-]对军队[ff9494]{2}[-]向前移动";
                        break;
                    case 5:
                        textStr = "[ff9494]{1}[-]的军队[ff9494]{2}[-]对军队[45efff]{3}[-]造成了[ff9494]{4}伤害[-]，回合结束";
                        break;
                    case 6:
                        textStr = "[ff9494]{1}[-]的军队[ff9494]{2}[-]对军队[45efff]{3}[-]造成了[ff9494]{4}伤害[-]，军队[45efff]{5}[-]被摧毁";
                        break;
                    case 7:
                        textStr = "[ff9494]{1}[-]的军队[ff9494]{2}[-]对[45efff]{3}[-]造成了[ff9494]{4}伤害[-]，[45efff]{5}[-]被摧毁，战斗结束";
                        break;
                    case 8:
                        textStr = "[ff9494]{1}[-]的军队[ff9494]{2}[-]对[45efff]{3}[-]造成了[ff9494]{4}伤害[-]，军队[45efff]{5}[-]被摧毁，战斗结束";
                        break;
                }
            }

            // A num outside 1 to 8 returns an empty string, so the Replace calls leave it empty
            // and the bar shows no text.
            return textStr;
        }

        private void showText(string detailStr)
        {
            // Overwrites the previous message immediately; nothing is queued.
            textLabel.text = detailStr;
        }

        public void showBgTweenPosition()
        {
            // Resetting before Play restarts the slide-in from its first frame, even if the
            // previous message's tween has not finished.
            bgSpriteTP.ResetToBeginning();
            bgSpriteTP.Play();
        }

        #endregion
    }
}
