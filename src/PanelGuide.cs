/*
 * Highlights one NGUI button above a mask. It shows the Mask child and clones the button under
 * this panel with a pulsing scale tween. A click on the clone runs the original's UIEventListener
 * onClick, removes the clone and hides the mask.
 */
using UnityEngine;

public class PanelGuide : MonoBehaviour
{
    /// <summary>
    /// 被复制节点
    /// </summary>
    GameObject highlightGo;

    /// <summary>
    /// 复制节点
    /// </summary>
    GameObject copyObject;

    /// <summary>
    /// 遮罩
    /// </summary>
    Transform mask;

    bool isInited;


    void init()
    {
        // Requires a child named Mask that carries a UITweener; the mask starts hidden.
        mask = transform.Find("Mask");
        mask.gameObject.SetActive(false);
        isInited = true;

    }

    public void moveHighlight(UIButton highlight)
    {
        if (!isInited)
        {
            init();
        }
        showMask();

        //1.防止重复创建高亮按钮
        if (copyObject)
        {
            // Only one clone exists at a time; the previous clone is destroyed before the new copy
            // is made.
            DestroyImmediate(copyObject);
        }
        highlightGo = highlight.gameObject;
        //2.创建要高亮显示的按钮（要放到最上层（显示）所以要新创建一个）
        copyObject = Instantiate(highlight.gameObject) as GameObject;
        // The clone is placed under the original's parent with its local values copied, then moved
        // to this transform. Reparenting keeps the world pose, so the clone sits exactly over the
        // original but belongs to this panel.
        copyObject.transform.parent = highlight.transform.parent;
        copyObject.transform.localPosition = highlight.transform.localPosition;
        copyObject.transform.localRotation = highlight.transform.localRotation;
        copyObject.transform.localScale = highlight.transform.localScale;
        copyObject.transform.parent = transform;
        //3.改变高亮显示的按钮的渐变效果
        TweenScale ts = copyObject.AddComponent<TweenScale>();
        ts.from = new Vector3(1.1f, 1.1f, 1.1f);
        ts.to = Vector3.one;
        ts.style = UITweener.Style.PingPong;
        ts.duration = 0.5f;
        ts.PlayForward();
        //4.高亮对象的点击回调
        UIButton btn = copyObject.GetComponent<UIButton>();
        // Assignment replaces any handler on the clone's listener. Only the original's
        // UIEventListener onClick is forwarded, and only when it is set.
        UIEventListener.Get(btn.gameObject).onClick = delegate(GameObject go)
        {
            print("onCopyBtnClick!");
            if (UIEventListener.Get(highlightGo.gameObject).onClick != null)
            {
                UIEventListener.Get(highlightGo.gameObject).onClick(highlightGo);
            }

            if (copyObject)
            {
                DestroyImmediate(copyObject);
            }
            hideMask();

        };

    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    void showMask()
    {
        mask.gameObject.SetActive(true);
        UITweener ui = mask.GetComponent<UITweener>();
        ui.ResetToBeginning();
        ui.PlayForward();
    }

    /// <summary>
    /// 隐藏遮罩
    /// </summary>
    void hideMask()
    {
        mask.gameObject.SetActive(false);
        UITweener ui = mask.GetComponent<UITweener>();
        ui.PlayReverse();
    }
}
