/*
 * Formats an int matrix as a pipe-separated grid, one text line per row, and formats a point list
 * as comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class StringPresenter
{
    public static string GetReadableMatrix(int[,] _arr)
    {
        StringBuilder sb = new StringBuilder();

        for (int y = 0; y < _arr.GetLength(0); y++) {
            sb.Append("|");

            for (int x = 0; x < _arr.GetLength(1); x++) {
                // The value -3 prints as a space and -2 as "B", while other values print as
                // numbers. For example, the row {1, -3, -2} becomes "|1| |B|".
                int num = (int) _arr.GetValue(y, x);
                String value = num.ToString();
                if (num == -3)
                    value = " ";
                else if (num == -2)
                    value = "B";
                sb.Append(value);
                sb.Append("|");
            }

            sb.AppendLine();
        }

        return sb.ToString();
    }

    public static string GetReadablePointList(IList<Point> _points)
    {
        // Relies on each Point's ToString. An empty list gives an empty string.
        return string.Join(", ",
            _points.ToList().ConvertAll(item => item.ToString()).ToArray());
    }
}
