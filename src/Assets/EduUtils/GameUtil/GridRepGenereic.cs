/*
 * Lets code address the children of a GameObject as a grid. GridPoint is a row and column compared
 * by value. GridRepGenereic slices its direct children, in sibling order, into rows of cols cells,
 * each holding that child's TCell component. The rows are built on first use and kept, so children
 * added, removed or reordered later are not seen, and cols must be set before that first use.
 * Lookups outside the grid give null instead of throwing, and the neighbour helpers depend on
 * that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A cell's place in a grid: row 0 is the top.
    /// </summary>
    [Serializable]
    public class GridPoint
    {
        public int row;
        public int col;

        public GridPoint(int row, int col)
        {
            this.row = row;
            this.col = col;
        }

        public static bool operator ==(GridPoint a, GridPoint b)
        {
            // Two nulls are equal, a null on the left alone is unequal, and a non-null left defers
            // to Equals, which is false for null.
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(GridPoint a, GridPoint b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is GridPoint p && p.row == row && p.col == col;
        }

        public override int GetHashCode()
        {
            // Equal points give equal hashes, so GridPoints can serve as dictionary keys.
            return row * 1000 + col;
        }

        public override string ToString()
        {
            return "(" + row + "," + col + ")";
        }
    }

    /// <summary>
    /// A grid whose cells are its direct children, taken cols to a row, top row first.
    /// </summary>
    public class GridRepGenereic<TCell, TArray> : MonoBehaviour, IEnumerable where TCell : Component where TArray : MultiDimensionalArray<TCell>
    {
        public int cols;
        private List<TArray> rows;

        private List<TArray> Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new List<TArray>();
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        // With cols 3 and 7 children, children 0 to 2 fill row 0, children 3 to 5
                        // fill row 1, and child 6 starts row 2, whose last two cells stay null.
                        if (i % cols == 0)
                            rows.Add((TArray)Activator.CreateInstance(typeof(TArray), cols));
                        rows[i / cols][i % cols] = transform.GetChild(i).GetComponent<TCell>();
                    }
                }
                return rows;
            }
        }

        public TArray this[int row] { get { return Rows[row]; } }

        public TCell getChild(GridPoint p)
        {
            // Bounds come from the rows built and from cols, so a point in the empty tail of a
            // short last row passes the check and still returns null.
            if (p.row < 0 || p.row >= Rows.Count || p.col < 0 || p.col >= cols)
                return null;
            return Rows[p.row][p.col];
        }

        public TCell getAbove(GridPoint p)
        {
            return getChild(new GridPoint(p.row - 1, p.col));
        }

        public TCell getBelow(GridPoint p)
        {
            return getChild(new GridPoint(p.row + 1, p.col));
        }

        public TCell getToLeft(GridPoint p)
        {
            return getChild(new GridPoint(p.row, p.col - 1));
        }

        public TCell getToRight(GridPoint p)
        {
            return getChild(new GridPoint(p.row, p.col + 1));
        }

        public bool hasBelow(GridPoint p)
        {
            // This is false both below the bottom row and where the cell below has no TCell.
            return getBelow(p) != null;
        }

        public GridPoint[] getNeighbors(GridPoint p, bool withDiagonals)
        {
            List<GridPoint> found = new List<GridPoint>();
            for (int r = p.row - 1; r <= p.row + 1; r++)
            {
                for (int c = p.col - 1; c <= p.col + 1; c++)
                {
                    GridPoint n = new GridPoint(r, c);
                    // A cell is diagonal when both its row and column differ. Without diagonals at
                    // most four neighbours come back, and with them at most eight.
                    bool diagonal = r != p.row && c != p.col;
                    // n != p uses value equality, so the centre cell itself is left out.
                    if (n != p && (withDiagonals || !diagonal) && getChild(n) != null)
                        found.Add(n);
                }
            }
            return found.ToArray();
        }

        public GridPoint getPositionOfDirectChild(TCell cell)
        {
            int index = cell.transform.GetSiblingIndex();
            // The cell must be a direct child: sibling index 7 with cols 3 gives (2,1).
            return new GridPoint(index / cols, index % cols);
        }

        public IEnumerator GetEnumerator()
        {
            // Cells are yielded row by row, cols per row, including the null cells of a short last
            // row.
            foreach (TArray row in Rows)
                for (int c = 0; c < cols; c++)
                    yield return row[c];
        }
    }
}
