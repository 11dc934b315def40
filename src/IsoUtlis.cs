/*
 * Converts between isometric tile coordinates and screen positions for 50 by 25 pixel diamond
 * tiles. LogicToStage projects a tile to a point; StageToLogic reverses it by finding the screen
 * cell and then testing which corner triangle holds the point. Float and vector overloads round to
 * integers first. Results are written into one static Vector2 and returned by value.
 */
using UnityEngine;
using System;
public class IsoUtlis
{
	public static int TileHeigth= 25;
	public static int TileWidth= 50;
	static Vector2 pos = new Vector2();

	//转格子坐标到屏幕坐标
	public static Vector2 LogicToStage (int sx, int sy)
	{
        // Example: tile (2,1) gives x = 3 * 50 / 2 = 75 and y = 1 * 25 / 2 = 12, since the
        // division is on integers.
        pos.x = (sx  + sy) * TileWidth / 2;
		pos.y = (sx  -sy )*TileHeigth/2;
	  return pos;
	}
    //转格子坐标到屏幕坐标
    public static Vector2 LogicToStage(Vector2 tp)
    {
        // Convert.ToInt32 rounds halves to the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        int _sx = Convert.ToInt32(tp.x);
        int _sy = Convert.ToInt32(tp.y);
        pos.x = (_sx + _sy) * TileWidth / 2;
        pos.y = (_sx - _sy) * TileHeigth / 2;
        return pos;
    }

    //转格子坐标到屏幕坐标
    public static Vector2 LogicToStage(float sx, float sy)
    {
        int _sx = Convert.ToInt32(sx);
        int _sy = Convert.ToInt32(sy);
        return LogicToStage(_sx, _sy);
    }

    //获取屏幕坐标(tp)点击时所指向的格子坐标
    public static Vector2 StageToLogic(Vector2 tp)
    {
        int _sx = Convert.ToInt32(tp.x);
        int _sy = Convert.ToInt32(tp.y);
        return StageToLogic(_sx, _sy);
    }

    //获取屏幕坐标(sx,sy)点击时所指向的格子坐标
    public static Vector2 StageToLogic(float sx, float sy)
    {
        int _sx = Convert.ToInt32(sx);
        int _sy = Convert.ToInt32(sy);
        return StageToLogic(_sx, _sy);
    }

    //获取屏幕坐标(sx,sy)点击时所指向的格子坐标
    public static Vector2 StageToLogic(int sx,int sy)
    {
        int[] tile = new int[2];

        // Integer division truncates toward zero; the corrections below turn it into a floor, so
        // sx = -10 gives -1 rather than 0.
        int passNum_x = sx / TileWidth;  //跳过了几个单元格
        int passNum_y = sy / TileHeigth;  //跳过了几个单元格
        if (sx % TileWidth < 0)
        {
            passNum_x--;
        }
        if (sy % TileHeigth < 0)
        {
            passNum_y--;
        }
        tile[0] = (passNum_x + passNum_y) ;
        tile[1] = (passNum_x - passNum_y) ;

        // The offset is the point's place inside its cell, kept in 0 to 49 and 0 to 24; sx = -10
        // gives 40.
        int offsetX = sx % TileWidth;
        if (offsetX < 0)
        {
            offsetX += TileWidth;
        }
        int offsetY = sy % TileHeigth;
        if (offsetY < 0)
        {
            offsetY += TileHeigth;
        }
        // Example: offset (5,3) gives u = 0.25 and v = 0.2 for the top-left triangle, so it lies
        // inside and tile[0] drops by one.
        if (IsoUtlis.isInsideTriangle(offsetX, offsetY, new int[] {0,TileWidth/2,0},new int[]{0,0,TileHeigth/2 }))//左上三角形
        {
            tile[0]--;
        }
        else if (IsoUtlis.isInsideTriangle(offsetX, offsetY, new int[] { TileWidth/2, TileWidth, TileWidth }, new int[] { 0, 0, TileHeigth/2 }))//右上三角形
        {
            tile[1]--;
        }
        else if (IsoUtlis.isInsideTriangle(offsetX, offsetY, new int[] {TileWidth, TileWidth, TileWidth/2 }, new int[] {TileHeigth/2, TileHeigth, TileHeigth }))//右下三角形
        {
            tile[0]++;
        }
        else if (IsoUtlis.isInsideTriangle(offsetX, offsetY, new int[] { 0,TileWidth / 2,0 }, new int[] { TileHeigth / 2, TileHeigth , TileHeigth }))//左下三角形
        {
            tile[1]++;
        }
        pos.x = tile[0];
        pos.y = tile[1];
        return pos;

    }

    //判定点(cx,cy)是否在三角形中（三个点分别为(x0,y0),(x1,y1),(x2,y2)）
    public static bool isInsideTriangle(int cx, int cy, int[] x, int[] y)
    {
        float v0x = cx - x[0];
        float v0y = cy - y[0];
        float v1x = x[1] - x[0];
        float v1y = y[1] - y[0];
        float v2x = x[2] - x[0];
        float v2y = y[2] - y[0];
        //v0,v1,v2的点乘
        float dot00 = v2x * v2x + v2y * v2y;
        float dot01 = v2x * v1x + v2y * v1y;
        float dot02 = v2x * v0x + v2y * v0y;
        float dot11 = v1x * v1x + v1y * v1y;
        float dot12 = v1x * v0x + v1y * v0y;
        float inverDeno = 1 / (dot00 * dot11 - dot01 * dot01);

     

        //计算重心比例,如果比例大于0则在三角形内
        float u = (dot11 * dot02 - dot01 * dot12) * inverDeno;
        float v = (dot00 * dot12 - dot01 * dot02) * inverDeno;
        // Strict comparisons put points on any edge or corner outside the triangle, so such
        // offsets leave the tile unchanged.
        return u>0 && v>0 && u + v < 1;
    }
}
