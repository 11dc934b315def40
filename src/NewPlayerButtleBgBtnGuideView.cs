/*
 * Overlay whose background button sends guideNewPlayerButtleBgButtonClick on click, except while
 * GameData.Instance.isGuideAnimPlaying is true; the guideShowOrHideKe4Zhi4_Picture message toggles
 * ke4Zhi4Sprite. initial must be called first to find the children and register both.
 */
using UnityEngine;

public class NewPlayerButtleBgBtnGuideView : BaseMonoBehaviour
{
    private Transform panel;

    private Transform bgButton;

    private Transform ke4Zhi4Sprite;

    public void initial()
    {
        panel = gameObject.transform.Find("Panel");
        bgButton = panel.transform.FindChild("bgBtn");
        ke4Zhi4Sprite = panel.Find("ke4Zhi4Sprite");
        ke4Zhi4Sprite.gameObject.SetActive(false);
        UIEventListener.Get(bgButton.gameObject).onClick = onButtonClick;
        initEvent();
    }

    void initEvent()
    {
        addMessage("guideShowOrHideKe4Zhi4_Picture", showOrHideKe4Zhi4Picture, gameObject, 100000);
    }

    void showOrHideKe4Zhi4Picture(object[] senders)
    {
        // senders[0] must be a bool. NewPlayerButtleGuide sends true when step 20006 shows and
        // false when it closes.
        bool isShow = (bool)senders[0];
        ke4Zhi4Sprite.gameObject.SetActive(isShow);
    }

    void onButtonClick(GameObject go)
    {
        if (!GameData.Instance.isGuideAnimPlaying)
        {
            MessageManger.sendMessage("guideNewPlayerButtleBgButtonClick");
        }
    }





}
