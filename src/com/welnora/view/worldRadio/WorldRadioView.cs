/*
 * Plays world broadcast messages one at a time in a bar that fades in, scrolls each message, then
 * fades out and closes. The panel fades in over 2 seconds. Each message is shown in a fresh clone
 * of the label, which waits 1 second and then slides left over 6 seconds. After each slide the
 * shown message is removed, and 3 seconds later either the next message starts or the bar fades
 * out over 2 seconds. The view exits through SceneManger once that fade-out finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.message;

namespace com.welnora.view.worldRadio
{
    public class WorldRadioView:MonoBehaviour
    {

        private UIPanel panel;
        private UISprite typeSprite;
        private UISprite logoSprite;
        private UILabel contentLabel;

        private List <MessageModule> messages;
        private MessageModule messageModule;

        private GameObject contentLabelObj;

        /// <summary>
        /// The label slides from x 800 to x 30 at y -2, in the panel's local coordinates.
        /// </summary>
        Vector3 fromVec3 = new Vector3(800, -2, 0);
        Vector3 toVec3 = new Vector3(30, -2, 0);

        void Start(){
            initData();
            initUI();
        }

        void initData(){
            panel = this.transform.Find("Panel").GetComponent<UIPanel>();
            typeSprite = panel.transform.Find("typeSprite").GetComponent<UISprite>();
            logoSprite = panel.transform.Find("logoSprite").GetComponent<UISprite>();
            contentLabel = panel.transform.Find("contentLabel").GetComponent<UILabel>();
            // The label in the scene is only a template, and each message gets its own clone.
            contentLabel.gameObject.SetActive(false);

            messages = GameData.Instance.worldRadioMessageModuleList;
        }

        void initUI(){
            // Alpha is set to zero before the panel is activated, so the panel starts hidden and
            // the fade-in starts from 0.
            panel.alpha = 0;
            panel.gameObject.SetActive(true);
            showRadioBar();
            showContentLabel();
        }

        void showRadioBar(){
            // Begin makes a 2-second tween towards 0 that starts from the current alpha, which is
            // 0. Setting to = 1 afterwards turns it into a fade-in.
            TweenAlpha tweenAlpha = TweenAlpha.Begin(panel.gameObject,2,0);
            tweenAlpha.to  = 1;
            tweenAlpha.method = UITweener.Method.Linear;
            tweenAlpha.style = UITweener.Style.Once;
            
        }

        void hideRadioBar(){
            TweenAlpha tweenAlpha = TweenAlpha.Begin(panel.gameObject,2,1);
            tweenAlpha.to  = 0;
            tweenAlpha.method = UITweener.Method.Linear;
            tweenAlpha.style = UITweener.Style.Once;
            // The view exits only when this fade-out finishes.
            EventDelegate.Add(tweenAlpha.onFinished,onRadioBarTweenAlphaFinish);
            
        }

        void onRadioBarTweenAlphaFinish(){
            Singleton<SceneManger>.Instance.exit("prefabs/worldRadio/WorldRadioViewPrefab");
        }

        void showContentLabel(){
            // With an empty list no label is made and no finish callback fires, so nothing here
            // starts the bar's fade-out.
            if(messages.Count == 0){
                return;
            }
            // The message is read but not removed here; onTweenPositonFinish removes it after its
            // slide.
            messageModule = messages[0];
            

            contentLabelObj = NGUITools.AddChild(panel.gameObject, contentLabel.gameObject);
            UILabel label = contentLabelObj.GetComponent<UILabel>();
             label.text = "[b][91EE75]" + messageModule.formName + "[-]："+ messageModule.content+"[/b]";
            contentLabelObj.transform.localPosition = fromVec3;
            contentLabelObj.SetActive(true);

            // Begin is called with fromVec3 as the target, and then to is set to toVec3. The
            // result is a 6-second linear slide after a 1-second delay.
            TweenPosition tweenPosition = TweenPosition.Begin(contentLabelObj, 6, fromVec3);
            tweenPosition.delay = 1;
            tweenPosition.to = toVec3;
            tweenPosition.method = UITweener.Method.Linear;
            tweenPosition.style = UITweener.Style.Once;
            EventDelegate.Add(tweenPosition.onFinished, onTweenPositonFinish);
        }


        void hideContentLabel(){
            // The finished label fades over 1 second while showContentLabel starts the next label
            // at once, so the two overlap.
            TweenAlpha tweenAlpha = TweenAlpha.Begin(contentLabelObj, 1, 1);
            tweenAlpha.to = 0;
            tweenAlpha.method = UITweener.Method.Linear;
            tweenAlpha.style = UITweener.Style.Once;
            showContentLabel();
        }

        void onTweenPositonFinish(){
            // Drops the message just shown, since index 0 is always the one on screen.
            messages.RemoveAt(0);
            if(messages.Count == 0){
                // Both paths wait 3 seconds: after the last message the bar fades out, and
                // otherwise this label fades and the next one starts. Invoke calls these methods
                // by name, so renaming them breaks these calls.
                this.Invoke("hideRadioBar", 3);
            }else{
                this.Invoke("hideContentLabel", 3);
            }
        }
    }
}
