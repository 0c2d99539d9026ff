/*
 * Lazily lists chess moves through hand-written iterators, each acting as both the sequence and
 * its cursor. KingMoveEnumerator yields the single steps from a start square and then the
 * castlings, checking square contents, attacks and the unmoved flags on a shared Board.
 * LegalMoveEnumerator walks every square, asks the board for the moves of each piece of the side
 * to move, and passes on only those that CompletelyLegal accepts. Both keep a resume point in
 * private fields between MoveNext calls, so moves come one at a time without building a list.
 * GetEnumerator returns the same object until it has yielded, and a fresh copy after that.
 */
using System;
using System.Collections.Generic;

namespace BoardData_implementation______
{
    public class KingMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>, System.IDisposable, System.Collections.IEnumerator
    {
        /// <summary>
        /// Start square and board must be set before the first MoveNext, because nothing in this
        /// class assigns them and GetEnumerator copies only these three into a new instance.
        /// </summary>
        internal sbyte startX;
        internal sbyte startY;
        internal BoardData.Board board;

        /// <summary>
        /// Last step number that produced a move, or 0 before any. MoveNext resumes at state + 1,
        /// so each of the twelve steps yields at most once.
        /// </summary>
        private int state;
        private BoardData.Move current;
        private sbyte x;
        private sbyte y;
        private bool isBlack;

        public KingMoveEnumerator() => Initialize();

        public void Initialize()
        {
        }

        public void Reset()
        {
        }

        public bool MoveNext()
        {
            // Only while state is still 0 are the start square and colour read. Later calls reuse
            // them to resume.
            if (state == 0)
            {
                y = startY;
                x = startX;
                isBlack = board.IsBlack(x, y);
            }
            // Steps 1-8 are single king steps, 9-10 black castlings, 11-12 white castlings.
            for (int step = state + 1; step <= 12; step++)
            {
                if (TryStep(step))
                {
                    // The step itself is stored, not step + 1, so the next call begins at the
                    // following step.
                    state = step;
                    return true;
                }
            }
            return false;
        }

        private bool TryStep(int step)
        {
            switch (step)
            {
                // Each bound keeps the target on the 0..7 board. For example, with x = 0 the left
                // step is skipped instead of indexing Pieces at -1.
                case 1: return TryKingStep(-1, 0, x >= 1);
                case 2: return TryKingStep(1, 0, x <= 6);
                case 3: return TryKingStep(0, -1, y >= 1);
                case 4: return TryKingStep(0, 1, y <= 6);
                case 5: return TryKingStep(1, 1, x <= 6 && y <= 6);
                case 6: return TryKingStep(1, -1, x <= 6 && y >= 1);
                case 7: return TryKingStep(-1, -1, x >= 1 && y >= 1);
                case 8: return TryKingStep(-1, 1, x >= 1 && y <= 6);
                case 9:
                    // On black's row 0, squares 1 to 3 must be empty. Squares 2 to 4, including
                    // the king's own square 4, must not be attacked, while square 1 only has to be
                    // empty.
                    if (isBlack && board.BlackKingUnmoved && board.BlackLeftRookUnmoved && board.Pieces[1, 0] == -1 && board.Pieces[2, 0] == -1 && board.Pieces[3, 0] == -1
                        && !board.UnderAttack(2, 0, true) && !board.UnderAttack(3, 0, true) && !board.UnderAttack(4, 0, true))
                    {
                        // The first argument is true only in the white cases 11 and 12, and the
                        // second only in the left-rook cases 9 and 11.
                        current = new Castling(false, true);
                        return true;
                    }
                    return false;
                case 10:
                    // The right side needs only squares 5 and 6 empty, with squares 4 to 6
                    // unattacked.
                    if (isBlack && board.BlackKingUnmoved && board.BlackRightRookUnmoved && board.Pieces[6, 0] == -1 && board.Pieces[5, 0] == -1
                        && !board.UnderAttack(6, 0, true) && !board.UnderAttack(5, 0, true) && !board.UnderAttack(4, 0, true))
                    {
                        current = new Castling(false, false);
                        return true;
                    }
                    return false;
                case 11:
                    // White mirrors the black cases on row 7 and passes false as the attack-side
                    // flag.
                    if (!isBlack && board.WhiteKingUnmoved && board.WhiteLeftRookUnmoved && board.Pieces[1, 7] == -1 && board.Pieces[2, 7] == -1 && board.Pieces[3, 7] == -1
                        && !board.UnderAttack(2, 7, false) && !board.UnderAttack(3, 7, false) && !board.UnderAttack(4, 7, false))
                    {
                        current = new Castling(true, true);
                        return true;
                    }
                    return false;
                case 12:
                    if (!isBlack && board.WhiteKingUnmoved && board.WhiteRightRookUnmoved && board.Pieces[6, 7] == -1 && board.Pieces[5, 7] == -1
                        && !board.UnderAttack(6, 7, false) && !board.UnderAttack(5, 7, false) && !board.UnderAttack(4, 7, false))
                    {
                        current = new Castling(true, false);
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        private bool TryKingStep(int dx, int dy, bool inRange)
        {
            // inRange is tested before the target is built, so an off-board square never reaches
            // Pieces. For example, x = 7 with dx = 1 returns false here instead of reading column
            // 8.
            if (!inRange)
            {
                return false;
            }
            sbyte toX = (sbyte)(x + dx);
            sbyte toY = (sbyte)(y + dy);
            // A step is rejected if the target holds a piece of the king's own side, or is
            // attacked for the king's side.
            if (board.Pieces[toX, toY] != -1 && isBlack != board.IsWhite(toX, toY) || board.UnderAttack(toX, toY, isBlack))
            {
                return false;
            }
            current = new SimpleMove(x, y, toX, toY);
            return true;
        }

        public BoardData.Move Current
        {
            get { return current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return current; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Collections.Generic.IEnumerator<BoardData.Move> GetEnumerator()
        {
            // A fresh copy starts at state 0, so a caller that enumerates again after yields gets
            // the list from step 1.
            if (state == 0)
            {
                return this;
            }
            var copy = new KingMoveEnumerator();
            copy.startX = startX;
            copy.startY = startY;
            copy.board = board;
            return copy;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Yields every move of the side given by board.white_move that CompletelyLegal accepts.
    /// Squares are scanned with x outer and y inner, so the order is (0,0), (0,1) ... (0,7), (1,0).
    /// </summary>
    public class LegalMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>, System.IDisposable, System.Collections.IEnumerator
    {
        internal BoardData.Board board;

        private int state;
        private BoardData.Move current;
        private int x;
        private int y;
        /// <summary>
        /// Cursor into the current piece's moves. It is kept across MoveNext calls so a later call
        /// continues that piece's list, and it is null when no piece is in progress.
        /// </summary>
        private System.Collections.Generic.IEnumerator<BoardData.Move> pieceMoves;

        public LegalMoveEnumerator() => Initialize();

        public void Initialize()
        {
        }

        public void Reset()
        {
        }

        public bool MoveNext()
        {
            if (state == 0)
            {
                // The scan position is reset only while nothing has been yielded. After the first
                // move, state 1 makes later calls resume where they stopped.
                x = 0;
                y = 0;
                pieceMoves = null;
            }
            while (x <= 7)
            {
                while (y <= 7)
                {
                    // The null test keeps a resumed call from fetching the same piece's moves
                    // again, which would repeat the moves already yielded.
                    if (pieceMoves == null && board.Pieces[x, y] != -1 && board.IsWhite((sbyte)x, (sbyte)y) == board.white_move)
                    {
                        pieceMoves = board.GetAllMoves((sbyte)x, (sbyte)y).GetEnumerator();
                    }
                    if (pieceMoves != null)
                    {
                        while (pieceMoves.MoveNext())
                        {
                            BoardData.Move move = pieceMoves.Current;
                            if (move.CompletelyLegal(board))
                            {
                                current = move;
                                state = 1;
                                // x, y and pieceMoves are left unchanged, so the next call
                                // continues with this piece's remaining moves.
                                return true;
                            }
                        }
                        // Clearing the cursor before y++ lets the next square start its own list.
                        pieceMoves = null;
                    }
                    y++;
                }
                y = 0;
                // Once the last column is done, x is 8, so any later call falls straight through
                // to false.
                x++;
            }
            return false;
        }

        public BoardData.Move Current
        {
            get { return current; }
        }

        object System.Collections.IEnumerator.Current
        {
            get { return current; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public System.Collections.Generic.IEnumerator<BoardData.Move> GetEnumerator()
        {
            if (state == 0)
            {
                return this;
            }
            // A copy is made only after this instance has yielded, and it carries the board alone.
            var copy = new LegalMoveEnumerator();
            copy.board = board;
            return copy;
        }

        public void Dispose()
        {
        }
    }
}
