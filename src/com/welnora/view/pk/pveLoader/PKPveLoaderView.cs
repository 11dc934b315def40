/*
 * Shows a timed loading bar before the PK view. Start registers for fight_init_notify_response,
 * sends pkEnterEvent and then ticks the bar every 0.01 s by 0.003. The PK view opens when the bar
 * is full and gameState.isPKBegin is set, or when the response arrives while the bar is already
 * full; in both cases the loader prefab is closed.
 */
using UnityEngine;

namespace com.welnora.view.pk.pveLoader
{
    public class PKPveLoaderView : MonoBehaviour
    {
        UIPanel panel;

        UISprite progressBarSprite;

        UISprite foregroundSprite;

        UILabel valueLabel;

        private float perAmount = 0.003f;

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
            this.InvokeRepeating("showProgressBar",  0, 0.01f);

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

        /// <summary>
        /// From empty, 334 ticks clamp the bar to 1, and the next tick sees the full bar, stops the
        /// repeating call and runs loadComplete. The label shows the floored percentage.
        /// </summary>
        private void showProgressBar()
        {
			if (IsInvoking () && foregroundSprite.fillAmount >= 1) 
			{
				CancelInvoke ();

				this.loadComplete ();
			}

			float value = foregroundSprite.fillAmount + this.perAmount;

			value = value > 1 ? 1 : value;

			foregroundSprite.fillAmount = value;

			valueLabel.text = "准备进入战斗 " + Mathf.Floor(value * 100);

        }

        /// <summary>
        /// If isPKBegin is still false, nothing happens here and the bar stays full until the
        /// response handler opens the PK view.
        /// </summary>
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

            Singleton<SceneManger>.Instance.exit("prefabs/pk/pveLoader/PKPveLoaderPrefab");
		}

        private void onFightInitNotifyResponse(object[] datas)
        {
			if (this.foregroundSprite.fillAmount == 1) 
			{
				this.showPK ();
			}
        }

    }
}
