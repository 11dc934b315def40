/*
 * Represents one tile of a PK battle grid: loadData stores its type and an "x_y" coordinate, then
 * wires up the sprite, collider, neighbour lists and listeners. The type picks the tile's sprite.
 * Clicks on move tiles pass through turn, round and occupancy checks before being broadcast as
 * messages for other panels to handle. Neighbouring attackable and movable tiles are kept in two
 * lists that other code fills through the add methods and queries by coordinate. An auto-battle
 * change message toggles the collider so the tile can or cannot be clicked.
 */
using System.Collections.Generic;
using com.welnora.module.pk;
using UnityEngine;

namespace com.welnora.view.pk
{
    public class PKAreaItem : MonoBehaviour
    {
        public const int         AREA_ITEM_TYPE_MOVE  = 1; //可以走的区域
        public const int         AREA_ITEM_TYPE_RANGE = 2; //攻击范围区域
        public const int         AREA_ITEM_TYPE_RUN   = 3; //逃跑区域
        private      UISprite    itemSprite;
        private      BoxCollider itemBoxCollider;

        private PKAreaPanel parentPanel;
        private PKView      pkView;

        public int    areaItemType; //区域类型
        public string coordinate;   //坐标
        public List<PKAreaItem> rangeAreaItems; //改点相邻的可攻击点

        public List<PKAreaItem> moveAreaItems; // 该点相邻的可移动点
        /// <summary>
        /// Numeric key for this tile's message subscription, built from the coordinate in initData
        /// and reused in OnDestroy to remove it.
        /// </summary>
        private int             gameObjId;

        private void Start()
        {
        }

        /// <summary>
        /// Order matters: initData must run first, since initUI needs itemSprite and initEvent
        /// needs gameObjId.
        /// </summary>
        public void loadData(int type, string coordinate)
        {
            areaItemType = type;
            this.coordinate = coordinate;
            initData();
            initUI();
            initEvent();
        }

        private void initData()
        {
            var spt = coordinate.Split( '_' );
            // Joins the two coordinate parts around "99", so "12_5" gives 12995; int.Parse throws
            // if a part is not numeric.
            gameObjId = int.Parse( spt[0] + "99" + spt[1] );
            itemSprite     = transform.GetComponent<UISprite>();
            rangeAreaItems = new List<PKAreaItem>();
            moveAreaItems  = new List<PKAreaItem>();
            // Requires a PKAreaPanel above this object; its parentPKView supplies the battle state
            // that the click checks read.
            parentPanel    = gameObject.GetComponentInParent<PKAreaPanel>();
            pkView         = parentPanel.parentPKView;
            UIEventListener.Get( gameObject ).onClick = onItemClick;
            itemBoxCollider = transform.GetComponent<BoxCollider>();
        }

        private void initUI()
        {
            setState( areaItemType );
        }

        private void initEvent()
        {
            MessageManger.addMessage( "pkAutoPkChangeEvent", onAutoPkChangeEvent, null, gameObjId );
        }

        private void OnDestroy()
        {
            // Uses the same gameObjId as initEvent, so only this tile's listener is removed.
            MessageManger.remove( "pkAutoPkChangeEvent",null, gameObjId );
        }

        public void onItemClick( GameObject obj )
        {
            // Only move tiles react. The click is dropped during a commander skill, outside the
            // local player's turn, before the current move finishes, when an army or either side's
            // commander stands on this coordinate, or when the top bar's round differs from the
            // fight's current round.
            if ( pkView.isPlayingCommanderSkill ) return;
            if ( !checkIsMyRound( obj ) ) return;
            if ( areaItemType == AREA_ITEM_TYPE_MOVE )
            {
                if ( pkView.pkArmysPanel.isMoveFinish != 0 ) return;
                if ( pkView.pkArmysPanel.getPKArmyItemByCoordinate( coordinate ) != null ) return;
                if ( pkView.pkArmysPanel.getPKCommanderItem( 1, coordinate ) != null ) return;
                if ( pkView.pkArmysPanel.getPKCommanderItem( 2, coordinate ) != null ) return;
                if ( pkView.pkTopBarPanel.roundNum != GameData.Instance.fightInfoModule.currentRound ) return;
                // The attack-logo hide message is sent before the move click message.
                MessageManger.sendMessage( "pkArmyItemHideAttackLogoEvent", new object[] { this } );
                MessageManger.sendMessage( "pkAreaMoveItemClickEvent", new object[] { this } );
            }
        }

        /// <summary>
        /// Type values other than the three constants leave the sprite unchanged.
        /// </summary>
        public void setState( int type )
        {
            if ( type == AREA_ITEM_TYPE_MOVE )
                itemSprite.spriteName = "core_ui_armydi_b_blue";
            else if ( type == AREA_ITEM_TYPE_RANGE )
                itemSprite.spriteName = "core_ui_armydi_c";
            else if ( type == AREA_ITEM_TYPE_RUN )
                itemSprite.spriteName = "core_ui_armydi_b_red";
        }

        public void addRangeAreaItem( PKAreaItem areaItem )
        {
            rangeAreaItems.Add( areaItem );
        }

        /// <summary>
        /// Linear scan returning the first neighbour with a matching coordinate, or null when none
        /// matches; getMoveAreaItem does the same over moveAreaItems.
        /// </summary>
        public PKAreaItem getRangeAreaItem( string coor )
        {
            for ( int i = 0 ; i < rangeAreaItems.Count ; i++ )
            {
                PKAreaItem areaItem = rangeAreaItems[i];
                if ( areaItem.coordinate == coor )
                    return areaItem;
            }

            return null;
        }

        public void addMoveAreaItem( PKAreaItem areaItem )
        {
            moveAreaItems.Add( areaItem );
        }

        public PKAreaItem getMoveAreaItem( string coor )
        {
            for ( int i = 0 ; i < moveAreaItems.Count ; i++ )
            {
                PKAreaItem areaItem = moveAreaItems[i];
                if ( areaItem.coordinate == coor )
                    return areaItem;
            }

            return null;
        }

        private bool checkIsMyRound( GameObject obj )
        {
            // An object named "{Robot}$" bypasses the turn check; otherwise the click counts only
            // when the fight's current player name equals the local player's.
            if ( obj != null && obj.name == "{Robot}$" ) return true;
            if ( GameData.Instance.fightInfoModule.currentPlayerName !=
                 GameData.Instance.playerInfo.playerName ) return false;
            return true;
        }

        /// <summary>
        /// 自动战斗开关，关闭自动战斗时，不可点击操作
        /// </summary>
        private void onAutoPkChangeEvent( object[] datas )
        {
            FightTeamInfoModule teamInfo = null;
            // Picks teamInfo1 when its name matches the local player and falls back to teamInfo2
            // in every other case; the collider is then enabled only if that team's isPlayer flag
            // is set.
            if ( GameData.Instance.fightInfoModule.teamInfo1.name == GameData.Instance.playerInfo.playerName )
            {
                teamInfo = GameData.Instance.fightInfoModule.teamInfo1;
            }
            else
            {
                teamInfo = GameData.Instance.fightInfoModule.teamInfo2;
            }

            if ( teamInfo.isPlayer )
                updateBoxColliderState( true );
            else
                updateBoxColliderState( false );
        }

        private void updateBoxColliderState( bool isCollider )
        {
            if ( isCollider )
                itemBoxCollider.enabled = true;
            else
                itemBoxCollider.enabled = false;
        }
    }
}
