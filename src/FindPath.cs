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
        bool found = false;
        Vector2[] path = new Vector2[0];
        Vector2[] frontier= new Vector2[0];
        Vector2[] nextFrontier = new Vector2[0];

        // Both grids are static and reused, so every call starts by clearing the previous search.
        System.Array.Clear(visited, 0, visited.Length);
        System.Array.Clear(visitRound, 0, visitRound.Length);
        // Start and end must lie within -10..10 on both axes, or indexing throws
        // IndexOutOfRangeException.
        visitRound[(int)start.x + 10 , (int)start.y + 10] = 0;
        visited[(int)start.x + 10,(int)start.y+10] = true;//起步为已经走过的位置，为并不走双向路线
       
        nextFrontier = add_v2_(nextFrontier,new Vector2(start.x,start.y));
        // round is the breadth-first round. Each cell first reached in a round stores that round in
        // visitRound, and the start stores 0.
        int round = 1;
        bool searching = true;
        int nextI, nextJ;//向相应方向走的位置下标
        int endI = (int)end.x + 10;
        int endJ = (int)end.y + 10;
        while (searching)
        {
            frontier = nextFrontier;
            nextFrontier = new Vector2[0];
            for (int i = 0; i < frontier.Length; i++)
            {
                //向上下左右四个方向查找
                Vector2 current = new Vector2(frontier[i].x , frontier[i].y);
                if (current.x >= -10 && current.x <= 10 && current.y >= -10 && current.y <= 10)
                {
                    Vector2 neighbour = new Vector2(current.x - 1, current.y);
                    nextI = (int)neighbour.x + 10; nextJ = (int)neighbour.y + 10;
                    if (current.x >= -10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;
                        nextFrontier = add_v2_(nextFrontier, new Vector2(nextI-10,nextJ-10));
                    }
                    // break only leaves the for loop; clearing searching is what ends the while loop.
                    if (endI == nextI && endJ == nextJ)
                    {
                        found = true;
                        searching = false;
                        break;
                    }

                    neighbour = new Vector2(current.x + 1, current.y);
                    nextI = (int)neighbour.x + 10; nextJ = (int)neighbour.y + 10;
                    if (current.x <= 10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;
                        nextFrontier = add_v2_(nextFrontier, new Vector2(nextI-10,nextJ-10));
                    }
                    if (endI == nextI && endJ == nextJ)
                    {
                        found = true;
                        searching = false;
                        break;
                    }
                    neighbour = new Vector2(current.x, current.y - 1);
                    nextI = (int)neighbour.x + 10; nextJ = (int)neighbour.y + 10;
                    if (current.y >= -10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;

                        nextFrontier = add_v2_(nextFrontier, new Vector2(nextI-10,nextJ-10));
                    }
                    if (endI == nextI && endJ == nextJ)
                    {
                        found = true;
                        searching = false;
                        break;
                    }

                    neighbour = new Vector2(current.x, current.y + 1);
                    nextI = (int)neighbour.x + 10; nextJ = (int)neighbour.y + 10;
                    if (current.y <= 10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;

                        nextFrontier = add_v2_(nextFrontier, new Vector2(nextI-10,nextJ-10));
                    }
                    if (endI == nextI && endJ == nextJ)
                    {
                        found = true;
                        searching = false;
                        break;
                    }

                }
            }
            round++;
            // Stops after 200 rounds. If the end was not reached by then, found stays false and an
            // empty array is returned.
            if (round >= 200)
            {
                searching = false;
                break;
            }
        }
        // round was incremented once after the round that reached the end. Example: an end next to
        // the start is found in round 1, so round = 2 and multime_ = 1.
        int multime_ = round-1;
        if (found)
        {
            // The path is built end first and grows toward the start, so it holds at most multime_
            // + 1 points.
            path = add_v2_(path, new Vector2((int)end.x  , (int)end.y ));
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
                        path = add_v2_(path, new Vector2(CN5_-10,CN6_-10));
                        p_i = CN5_;p_j = CN6_;
                        break;
                    }

                }

            }
            
        }
        return path;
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
