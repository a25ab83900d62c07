/*
 * Finds the four-way connected region of cells that hold the same value as the start cell, using a
 * depth-first flood fill on an explicit stack. It returns the region's points in visit order. The
 * board is indexed [y, x] and is changed in place.
 */
using System.Collections.Generic;

public static class Algorithms
{
    public static IList<Point> FindPointsOfTypeNearPoint(int _x,
                                                         int _y,
                                                         int[,] _board)
    {
        Stack<Point> stack = new Stack<Point>();
        List<Point> result = new List<Point>();
        Point point = new Point(_x, _y);
        int rows = _board.GetLength(0);
        int cols = _board.GetLength(1);
        int type = (int)_board.GetValue(point.y, point.x);

        stack.Push(point);
        
        while (stack.Count > 0)
        {
            Point p = stack.Pop();

            if ((int)_board.GetValue(p.y, p.x) == type)
            {
                // Overwriting the cell with 9 changes the caller's board. Neighbours are pushed
                // without checking their value and are filtered when popped.
                _board.SetValue(9, p.y, p.x);
                result.Add(p);

                if (p.x > 0)
                    stack.Push(new Point(p.x - 1, p.y));

                if (p.x < cols - 1)
                    stack.Push(new Point(p.x + 1, p.y));

                if (p.y > 0)
                    stack.Push(new Point(p.x, p.y - 1));

                if (p.y < rows - 1)
                    stack.Push(new Point(p.x, p.y + 1));
            }
        }

        return result;
    }
}
