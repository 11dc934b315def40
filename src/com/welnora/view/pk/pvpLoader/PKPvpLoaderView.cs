/*
 * Shows a timed loading bar before the PK view, with a step that follows gameState.isPKBegin.
 * Start registers for fight_init_notify_response, sends pkEnterEvent and ticks the bar every 0.01
 * s. The PK view opens once the bar is full and the flag is set, or when the response arrives with
 * a full bar; in both cases this loader prefab is closed.
 */
using UnityEngine;

namespace com.welnora.view.pk.pvpLoader
{
    public class PKPvpLoaderView : MonoBehaviour
    {
        UIPanel panel;

        UISprite progressBarSprite;

        UISprite foregroundSprite;

        UILabel valueLabel;

        /// <summary>
        /// Step per tick, chosen again on every tick in showProgressBar.
        /// </summary>
        private float perAmount;

        private void Start()
        {
            this.initEvent();

            this.initData();

            this.initUI();
        }

        private void initData()
        {
            this.panel = this.transform.Find("Panel").GetComponent<UIPanel>();

            this.progressBarSprite = this.panel.transform.Find("progressBarSprite").GetComponent<UISprite>();

            this.foregroundSprite = this.progressBarSprite.transform.Find("foregroundSprite").GetComponent<UISprite>();

            this.valueLabel = this.progressBarSprite.transform.Find("valueLabel").GetComponent<UILabel>();

        }

        private void initUI()
        {
            this.InvokeRepeating("showProgressBar", 0, 0.01f);

            MessageManger.sendMessage("pkEnterEvent");

        }

        private void initEvent()
        {

            MessageManger.addMessage("fight_init_notify_response", onFightInitNotifyResponse, this.gameObject);
        }

        private void OnDestroy()
        {
            MessageManger.remove("fight_init_notify_response", this.gameObject);
        }

        private void showProgressBar()
        {
            if (IsInvoking() && foregroundSprite.fillAmount >= 1)
            {
                CancelInvoke();

                this.loadComplete();
            }

            // The step is re-read each tick, so the bar speeds up as soon as the flag turns true:
            // 0.01 fills an empty bar in 100 ticks, and 0.002 needs 500.
            if (GameData.Instance.gameState.isPKBegin == true)
            {
                perAmount = 0.01f;
            }
            else
            {
                perAmount = 0.002f;
            }

            float value = foregroundSprite.fillAmount + this.perAmount;

            foregroundSprite.fillAmount = value > 1 ? 1 : value;

            // Reads back the clamped fill, so the label never goes above 100.
            valueLabel.text = "准备进入战斗 " + Mathf.Floor(foregroundSprite.fillAmount * 100);

        }

        private void loadComplete()
        {
            if (GameData.Instance.gameState.isPKBegin == true)
            {
                this.showPK();
            }

        }

        private void showPK()
        {
            Singleton<SceneManger>.Instance.enter("prefabs/pk/PKViewPrefab", GameLayer.POPLAYER.GetHashCode());

            Singleton<SceneManger>.Instance.exit("prefabs/pk/pvpLoader/PKPvpLoaderPrefab");
        }

        /// <summary>
        /// Only acts on a full bar. A response that arrives earlier is ignored, and loadComplete
        /// then opens the PK view only if isPKBegin is set by that time.
        /// </summary>
        private void onFightInitNotifyResponse(object[] datas)
        {
            if (this.foregroundSprite.fillAmount == 1)
            {
                this.showPK();
            }
        }

    }
}
