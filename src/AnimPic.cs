using UnityEngine;
using System.Collections;

/// <summary>
/// Plays an X by Y sprite sheet by moving the material's texture offset one cell at a time, left to
/// right, then top row to bottom row.
/// </summary>
public class AnimPic : MonoBehaviour
{
    private float deltaX;		//1-X轴平均分块的单个面积
    private float deltaY;		//1-Y轴平均分块的单个面积
    private int count;
    private int countMax;
    public int X = 1;			//X轴平均分块数
    public int Y = 1;			//Y轴平均分块数
    public float IntervalTime = 0.033f;		//换图间隔时间
    public float DelayTime;		//延迟时间
    public bool isLoop;		//是否循环

    void Start()
    {
        if (IntervalTime < 0)
        {
            IntervalTime = 0.0f;
        }
        if(DelayTime < 0)
        {
            DelayTime = 0.0f;
        }
        //先隐藏
        renderer.enabled = false;

        // Each cell is 1/X wide and 1/Y high in UV space. For example, X = 4 and Y = 2 give a
        // scale of (0.25, 0.5) and countMax = 8.
        deltaX = 1.0f/X;
        deltaY = 1.0f/Y;
        countMax = X*Y;
        //设置成平均X*Y块的大小
        renderer.material.SetTextureScale("_MainTex",new Vector2(deltaX,deltaY));
        //设置轴为左上角 
        renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 1 - deltaY));
        
        StartCoroutine(PicturePlay());
    }

    IEnumerator PicturePlay()
    {
        //延迟
        yield return new WaitForSeconds(DelayTime);
        //显示图片
        renderer.enabled = true;
        
        while (true)
        {
            // When count reaches countMax, a non-looping sheet hides and the coroutine ends. A
            // looping one restarts from cell 0.
            if (count >= countMax)
            {
                if (!isLoop)
                {
                    renderer.enabled = false;
                    break;
                }
                count = 0;
            }
            // Converts the frame count to a row and column. For example, count = 5 with X = 4
            // gives oy = 1 and ox = 1.
            int oy = count/X;			//轴向下偏移
            int ox = count - oy *X;		//轴向右偏移			
			//使用纹理的偏移为换图效果
            Vector2 tex = renderer.material.mainTextureOffset;
            tex.x = ox*deltaX;
            // UV origin is bottom-left, so a row counted from the top starts at 1 - (oy + 1) *
            // deltaY. With Y = 2, oy = 1 gives 0.
            tex.y = 1 - oy * deltaY - deltaY;		//注意：1-oy*deltaY-deltaY 达到向上偏移的效果
            renderer.material.SetTextureOffset("_MainTex", tex);
            count++;			//换图计数器

            yield return new WaitForSeconds(IntervalTime);
        }
    }
}
