/*
 * Draws the 4x4x4 board as a stack of four clickable 4x4 layers and turns mouse actions on a cell
 * into events that carry its Triple. The constructor builds every cell once and maps each point to
 * its Border, so the update methods only swap a cell's Child. Hovering raises OnPreviewUpdate and
 * leaving raises OnClearPreview. A click raises OnNewTurn unless the view is locked or the cell is
 * already played. At most one preview cell is shown at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using _3DTicTacToe._3D;

namespace _3DTicTacToe.UI.Components
{
    /// <summary>
    /// The board as four 4x4 layers, one for each X3; within a layer X1 runs across and X2 down.
    /// Pieces are drawn as GameView3D draws them: a square for player one, a circle for player
    /// two.
    /// </summary>
    internal partial class GameView2D : UserControl
    {
        private const double CellSize = 34;

        /// <summary>
        /// Filled only by CreateCell, one entry per point. A Triple outside the board makes the
        /// indexer in UpdateGameView or UpdatePreview throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Triple, Border> mCells = new Dictionary<Triple, Border>();
        private readonly HashSet<Triple> mPlayedCells = new HashSet<Triple>();
        private Border mPreviewCell;
        /// <summary>
        /// Set from the network thread, so SetLock only sets this field.
        /// </summary>
        private volatile bool mLocked;

        public event EventHandler<PointEventArgs> OnPreviewUpdate;
        public event EventHandler<PointEventArgs> OnNewTurn;
        public event EventHandler OnClearPreview;

        public GameView2D()
        {
            InitializeComponent();

            for (int x3 = 0; x3 < 4; x3++)
            {
                var layer = new UniformGrid { Rows = 4, Columns = 4 };
                // UniformGrid fills row by row, so with x1 innermost each row runs x1 from 0 to 3
                // and x2 picks the row. For example, (2,1,0) is the third cell of the second row
                // in the first layer.
                for (int x2 = 0; x2 < 4; x2++)
                {
                    for (int x1 = 0; x1 < 4; x1++)
                    {
                        layer.Children.Add(CreateCell(new Triple(x1, x2, x3)));
                    }
                }
                layersGrid.Children.Add(new Border
                {
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(1),
                    Margin = new Thickness(0, 0, 0, 8),
                    Child = layer
                });
            }
        }

        /// <summary>
        /// While locked a click on a cell does nothing, as it does on a cell already played.
        /// </summary>
        public void SetLock(bool locked)
        {
            mLocked = locked;
        }

        public void UpdateGameView(Triple point, Color color, bool isPlayerOne)
        {
            // Clearing first matters when the preview sits on this same cell. Otherwise a later
            // ClearPreview would null the Child and erase the placed piece.
            ClearPreview();
            mPlayedCells.Add(point);
            mCells[point].Child = CreatePiece(color, 0.8, isPlayerOne);
        }

        public void UpdatePreview(Triple point, Color color, bool isPlayerOne)
        {
            // Only one preview is kept, so the old one is emptied before the new cell gets a
            // half-opaque piece.
            ClearPreview();
            mPreviewCell = mCells[point];
            mPreviewCell.Child = CreatePiece(color, 0.5, isPlayerOne);
        }

        public void ClearPreview()
        {
            if (mPreviewCell != null)
            {
                mPreviewCell.Child = null;
                mPreviewCell = null;
            }
        }

        private Border CreateCell(Triple point)
        {
            var cell = new Border
            {
                Width = CellSize,
                Height = CellSize,
                Background = Brushes.Transparent,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(0.5)
            };
            mCells.Add(point, cell);

            cell.MouseEnter += (sender, e) => Raise(OnPreviewUpdate, point);
            cell.MouseLeave += (sender, e) =>
            {
                if (OnClearPreview != null)
                {
                    OnClearPreview(this, EventArgs.Empty);
                }
            };
            cell.MouseLeftButtonUp += (sender, e) =>
            {
                // mLocked is volatile, so a lock set on the network thread is seen by this handler
                // on the UI thread.
                if (!mLocked && !mPlayedCells.Contains(point))
                {
                    Raise(OnNewTurn, point);
                }
            };
            return cell;
        }

        private void Raise(EventHandler<PointEventArgs> handler, Triple point)
        {
            if (handler != null)
            {
                handler(this, new PointEventArgs(point));
            }
        }

        private static Shape CreatePiece(Color color, double opacity, bool isPlayerOne)
        {
            // Opacity 0.8 marks a placed piece and 0.5 a preview. The margin of 5 leaves a gap
            // inside the 34-unit cell.
            Shape piece = isPlayerOne ? (Shape) new Rectangle() : new Ellipse();
            piece.Fill = new SolidColorBrush(color) { Opacity = opacity };
            piece.Margin = new Thickness(5);
            return piece;
        }
    }
}
