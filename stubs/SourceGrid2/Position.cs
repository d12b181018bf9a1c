// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// cell positions, the event arguments the grid hands to cells and behaviours, and cell borders.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells;

namespace SourceGrid2
{
    /// <summary>A cell's row and column in the grid; Empty (-1, -1) is no cell.</summary>
    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }
        public bool IsEmpty => Row < 0 || Column < 0;

        public bool Equals(Position other) => Row == other.Row && Column == other.Column;
        public override bool Equals(object obj) => obj is Position p && Equals(p);
        public override int GetHashCode() => Row * 397 ^ Column;
        public override string ToString() => Row + ";" + Column;
        public static bool operator ==(Position a, Position b) => a.Equals(b);
        public static bool operator !=(Position a, Position b) => !a.Equals(b);
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position, ICellVirtual cell, GridVirtual grid)
        {
            Position = position;
            Cell = cell;
            Grid = grid;
        }

        public Position Position { get; }
        public ICellVirtual Cell { get; }
        public GridVirtual Grid { get; }
    }

    /// <summary>Mouse arguments that also name the control the mouse is over (the grid).</summary>
    public class GridMouseEventArgs : MouseEventArgs
    {
        public GridMouseEventArgs(Control control, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Control = control;
        }

        public Control Control { get; }
    }

    public class PositionMouseEventArgs : PositionEventArgs
    {
        public PositionMouseEventArgs(Position position, ICellVirtual cell, GridVirtual grid, GridMouseEventArgs mouse)
            : base(position, cell, grid)
        {
            MouseEventArgs = mouse;
        }

        public GridMouseEventArgs MouseEventArgs { get; }
    }

    public class EditExceptionEventArgs : EventArgs
    {
        public EditExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public delegate void EditExceptionEventHandler(object sender, EditExceptionEventArgs e);

    /// <summary>One side of a cell border: a colour and a width in pixels (0 draws nothing).</summary>
    public struct Border
    {
        public static readonly Border None = new Border(Color.Empty, 0);

        public Border(Color color, int width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }
        public int Width { get; set; }
    }

    /// <summary>The four sides of a cell border.</summary>
    public struct RectangleBorder
    {
        /// <summary>The top and bottom sides take the horizontal border, the left and right ones the vertical.</summary>
        public RectangleBorder(Border horizontal, Border vertical)
        {
            Top = horizontal;
            Bottom = horizontal;
            Left = vertical;
            Right = vertical;
        }

        public Border Left { get; set; }
        public Border Top { get; set; }
        public Border Right { get; set; }
        public Border Bottom { get; set; }

        /// <summary>The rectangle inside the border lines.</summary>
        public Rectangle RemoveBorderFromRectangle(Rectangle r)
        {
            return new Rectangle(r.X + Left.Width, r.Y + Top.Width,
                Math.Max(0, r.Width - Left.Width - Right.Width), Math.Max(0, r.Height - Top.Width - Bottom.Width));
        }
    }

    public enum DrawCellStatus
    {
        Normal,
        Selected,
        Focus,
    }

    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(int column)
        {
            Column = column;
        }

        public int Column { get; }
    }
}
