/*
 * Finds a shortest four-way path on a 21 by 21 grid whose coordinates run from -10 to 10, using
 * breadth-first search. Each round expands the current frontier into a new one, marking cells in
 * visited and recording their round in visitRound; both arrays are static, shared by every call
 * and cleared at its start. Once the end is reached, the path is rebuilt by stepping back from the
 * end through neighbours whose rounds count down. Points are grid coordinates, and arrays grow one
 * copy at a time through AppendPoint.
 */
using UnityEngine;

class FindPath  {


    static bool[,] visited = new bool[21,21];//储存已经走过的位置
    static int[,] visitRound = new int[21, 21];//储存位置是第几个走到
    //walkable 为瓦片是否是可走路线的描述 start为起点位置 end为终点位置
    public static Vector2[] startFindPth(bool[,] walkable,Vector2 start,Vector2 end)
    {
        bool found = false;
        Vector2[] path = new Vector2[0];
        Vector2[] frontier= new Vector2[0];
        Vector2[] nextFrontier = new Vector2[0];

        // Both arrays still hold the marks of the previous call, and visitRound 0 also stands for
        // every cell not reached, so both must be cleared first.
        System.Array.Clear(visited, 0, visited.Length);
        System.Array.Clear(visitRound, 0, visitRound.Length);
        // walkable is indexed the same way as these arrays, by coordinate plus 10, so it must be
        // at least 21 by 21; the casts truncate start and end to integers.
        visitRound[(int)start.x + 10 , (int)start.y + 10] = 0;
        visited[(int)start.x + 10,(int)start.y+10] = true;//起步为已经走过的位置，为并不走双向路线
       
        nextFrontier = AppendPoint(nextFrontier,new Vector2(start.x,start.y));
        // round is the breadth-first round. Each cell first reached in a round stores that round in
        // visitRound, and the start stores 0.
        int round = 1;
        bool searching = true;
        int nextI, nextJ;//向相应方向走的位置下标
        int endI = (int)end.x + 10;
        int endJ = (int)end.y + 10;
        // An empty frontier does not stop this loop; only reaching the end or the round cap ends
        // it, so an unreachable end runs all 200 rounds.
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
                    // A neighbour is taken only if it lies inside the grid, is not yet visited and
                    // is walkable; it is then stamped with the current round.
                    if (current.x >= -10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;
                        nextFrontier = AppendPoint(nextFrontier, new Vector2(nextI-10,nextJ-10));
                    }
                    // break only leaves the for loop; clearing searching is what ends the while loop.
                    if (endI == nextI && endJ == nextJ)
                    {
                        found = true;
                        searching = false;
                        break;
                    }

                    // The same steps repeat for +x, -y and +y; this order decides which of several
                    // equal-length paths is found.
                    neighbour = new Vector2(current.x + 1, current.y);
                    nextI = (int)neighbour.x + 10; nextJ = (int)neighbour.y + 10;
                    if (current.x <= 10 && nextI >= 0 && nextI <= 20 && nextJ >= 0 && nextJ <= 20 && !visited[nextI,nextJ] && walkable[nextI,nextJ])
                    {
                        visited[nextI,nextJ] = true;
                        visitRound[nextI,nextJ] = round;
                        nextFrontier = AppendPoint(nextFrontier, new Vector2(nextI-10,nextJ-10));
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

                        nextFrontier = AppendPoint(nextFrontier, new Vector2(nextI-10,nextJ-10));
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

                        nextFrontier = AppendPoint(nextFrontier, new Vector2(nextI-10,nextJ-10));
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
        // the start is found in round 1, so round = 2 and steps = 1.
        int steps = round-1;
        if (found)
        {
            // The path is built end first and grows toward the start, so it holds at most steps
            // + 1 points.
            path = AppendPoint(path, new Vector2((int)end.x  , (int)end.y ));
            int pathI = (int)end.x + 10;
            int pathJ = (int)end.y + 10;
            // Example: start (0,0) and end (2,0) on an open grid; the end is found while expanding
            // (1,0) in round 2, so steps = 2, and this loop yields [(2,0),(1,0)].
            for (int i = 0; i < steps; i++)
            {
                // At each step back, take the first neighbour (order: -x, +x, -y, +y) whose stored
                // round equals wantedRound.
                int wantedRound = steps - i;
                for (int j = 0; j < 4; j++)
                {
                    
                    int neighbourI = -1, neighbourJ = -1;

                    if (j == 0)
                    {
                        neighbourI = pathI-1;
                        neighbourJ = pathJ;
                    }else if (j == 1)
                    {
                        neighbourI = pathI + 1;
                        neighbourJ =pathJ;
                    }
                    else if (j == 2)
                    {
                        neighbourI = pathI ;
                        neighbourJ = pathJ-1;
                    }
                    else if (j == 3)
                    {
                        neighbourI = pathI;
                        neighbourJ = pathJ+1;
                    }

                    // wantedRound is never 0, and the start and every unreached cell hold 0, so
                    // the start is never added to the path.
                    if (neighbourI >= 0 && neighbourI <= 20 && neighbourJ >= 0 && neighbourJ <= 20 && visitRound[neighbourI,neighbourJ] == wantedRound)
                    {
                        path = AppendPoint(path, new Vector2(neighbourI-10,neighbourJ-10));
                        pathI = neighbourI;pathJ = neighbourJ;
                        break;
                    }

                }

            }
            
        }
        // Returns an empty array when the end was not found, otherwise points ordered from the end
        // toward the start.
        return path;
    }
    /// <summary>
    /// Returns a new array one longer, holding the old points followed by point, and leaves the
    /// input as it is; building n points this way copies about n squared over two elements.
    /// </summary>
    static Vector2[] AppendPoint(Vector2[] points, Vector2 point)
    {
        int newLength = points.Length + 1;
        Vector2[] result = new Vector2[newLength];
        if (newLength > 1)
        {
            for (int i = 0; i < newLength - 1; i++)
            {
                result[i] = points[i];
            }
        }
        result[newLength - 1] = point;
        return result;

    }

}
