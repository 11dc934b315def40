using UnityEngine;

class FindPath  {


    /// <summary>
    /// A 21x21 grid covering coordinates -10..10 on both axes, where index = coordinate + 10. The
    /// state is static and shared, so calls must not run at the same time.
    /// </summary>
    static bool[,] visited = new bool[21,21];//储存已经走过的位置
    static int[,] visitRound = new int[21, 21];//储存位置是第几个走到
    //walkable 为瓦片是否是可走路线的描述 start为起点位置 end为终点位置
    public static Vector2[] startFindPth(bool[,] walkable,Vector2 start,Vector2 end)
    {
        bool f_ = false;
        Vector2[] end_pths = new Vector2[0];
        Vector2[] wk_st_yg= new Vector2[0];
        Vector2[] wt_g_yg = new Vector2[0];

        // Both grids are static and reused, so every call starts by clearing the previous search.
        System.Array.Clear(visited, 0, visited.Length);
        System.Array.Clear(visitRound, 0, visitRound.Length);
        // Start and end must lie within -10..10 on both axes, or indexing throws
        // IndexOutOfRangeException.
        visitRound[(int)start.x + 10 , (int)start.y + 10] = 0;
        visited[(int)start.x + 10,(int)start.y+10] = true;//起步为已经走过的位置，为并不走双向路线
       
        wt_g_yg = add_v2_(wt_g_yg,new Vector2(start.x,start.y));
        // c_ is the breadth-first round. Each cell first reached in round c_ stores c_ in
        // visitRound, and the start stores 0.
        int c_ = 1;
        bool min_b_ = true;
        int str_i, str_j;//向相应方向走的位置下标
        int endI = (int)end.x + 10;
        int endJ = (int)end.y + 10;
        while (min_b_)
        {
            wk_st_yg = wt_g_yg;
            wt_g_yg = new Vector2[0];
            for (int i = 0; i < wk_st_yg.Length; i++)
            {
                //向上下左右四个方向查找
                Vector2 wt_v2_ = new Vector2(wk_st_yg[i].x , wk_st_yg[i].y);
                if (wt_v2_.x >= -10 && wt_v2_.x <= 10 && wt_v2_.y >= -10 && wt_v2_.y <= 10)
                {
                    Vector2 tv2 = new Vector2(wt_v2_.x - 1, wt_v2_.y);
                    str_i = (int)tv2.x + 10; str_j = (int)tv2.y + 10;
                    if (wt_v2_.x >= -10 && str_i >= 0 && str_i <= 20 && str_j >= 0 && str_j <= 20 && !visited[str_i,str_j] && walkable[str_i,str_j])
                    {
                        visited[str_i,str_j] = true;
                        visitRound[str_i,str_j] = c_;
                        wt_g_yg = add_v2_(wt_g_yg, new Vector2(str_i-10,str_j-10));
                    }
                    // break only leaves the for loop; clearing min_b_ is what ends the while loop.
                    if (endI == str_i && endJ == str_j)
                    {
                        f_ = true;
                        min_b_ = false;
                        break;
                    }

                    tv2 = new Vector2(wt_v2_.x + 1, wt_v2_.y);
                    str_i = (int)tv2.x + 10; str_j = (int)tv2.y + 10;
                    if (wt_v2_.x <= 10 && str_i >= 0 && str_i <= 20 && str_j >= 0 && str_j <= 20 && !visited[str_i,str_j] && walkable[str_i,str_j])
                    {
                        visited[str_i,str_j] = true;
                        visitRound[str_i,str_j] = c_;
                        wt_g_yg = add_v2_(wt_g_yg, new Vector2(str_i-10,str_j-10));
                    }
                    if (endI == str_i && endJ == str_j)
                    {
                        f_ = true;
                        min_b_ = false;
                        break;
                    }
                    tv2 = new Vector2(wt_v2_.x, wt_v2_.y - 1);
                    str_i = (int)tv2.x + 10; str_j = (int)tv2.y + 10;
                    if (wt_v2_.y >= -10 && str_i >= 0 && str_i <= 20 && str_j >= 0 && str_j <= 20 && !visited[str_i,str_j] && walkable[str_i,str_j])
                    {
                        visited[str_i,str_j] = true;
                        visitRound[str_i,str_j] = c_;

                        wt_g_yg = add_v2_(wt_g_yg, new Vector2(str_i-10,str_j-10));
                    }
                    if (endI == str_i && endJ == str_j)
                    {
                        f_ = true;
                        min_b_ = false;
                        break;
                    }

                    tv2 = new Vector2(wt_v2_.x, wt_v2_.y + 1);
                    str_i = (int)tv2.x + 10; str_j = (int)tv2.y + 10;
                    if (wt_v2_.y <= 10 && str_i >= 0 && str_i <= 20 && str_j >= 0 && str_j <= 20 && !visited[str_i,str_j] && walkable[str_i,str_j])
                    {
                        visited[str_i,str_j] = true;
                        visitRound[str_i,str_j] = c_;

                        wt_g_yg = add_v2_(wt_g_yg, new Vector2(str_i-10,str_j-10));
                    }
                    if (endI == str_i && endJ == str_j)
                    {
                        f_ = true;
                        min_b_ = false;
                        break;
                    }

                }
            }
            c_++;
            // Stops after 200 rounds. If the end was not reached by then, f_ stays false and an
            // empty array is returned.
            if (c_ >= 200)
            {
                min_b_ = false;
                break;
            }
        }
        // c_ was incremented once after the round that reached the end. Example: an end next to
        // the start is found in round 1, so c_ = 2 and multime_ = 1.
        int multime_ = c_-1;
        if (f_)
        {
            // The path is built end first and grows toward the start, so it holds at most multime_
            // + 1 points.
            end_pths = add_v2_(end_pths, new Vector2((int)end.x  , (int)end.y ));
            int p_i = (int)end.x + 10;
            int p_j = (int)end.y + 10;
            for (int i = 0; i < multime_; i++)
            {
                // At each step back, take the first neighbour (order: -x, +x, -y, +y) whose stored
                // round equals wt_i_yg.
                int wt_i_yg = multime_ - i;
                for (int j = 0; j < 4; j++)
                {
                    
                    int CN5_ = -1, CN6_ = -1;

                    if (j == 0)
                    {
                        CN5_ = p_i-1;
                        CN6_ = p_j;
                    }else if (j == 1)
                    {
                        CN5_ = p_i + 1;
                        CN6_ =p_j;
                    }
                    else if (j == 2)
                    {
                        CN5_ = p_i ;
                        CN6_ = p_j-1;
                    }
                    else if (j == 3)
                    {
                        CN5_ = p_i;
                        CN6_ = p_j+1;
                    }

                    if (CN5_ >= 0 && CN5_ <= 20 && CN6_ >= 0 && CN6_ <= 20 && visitRound[CN5_,CN6_] == wt_i_yg)
                    {
                        end_pths = add_v2_(end_pths, new Vector2(CN5_-10,CN6_-10));
                        p_i = CN5_;p_j = CN6_;
                        break;
                    }

                }

            }
            
        }
        return end_pths;
    }
    /// <summary>
    /// Returns a new array one element longer and leaves the input unchanged. Building n points
    /// this way copies about n²/2 elements.
    /// </summary>
    static Vector2[] add_v2_(Vector2[] add_v2_s, Vector2 add_v2_)
    {
        int ccint = add_v2_s.Length + 1;
        Vector2[] wk_dt_ = new Vector2[ccint];
        if (ccint > 1)
        {
            for (int i = 0; i < ccint - 1; i++)
            {
                wk_dt_[i] = add_v2_s[i];
            }
        }
        wk_dt_[ccint - 1] = add_v2_;
        return wk_dt_;

    }

}
