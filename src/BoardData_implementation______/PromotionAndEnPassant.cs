/*
 * Defines two move types that change a Board's Pieces grid in place and describe themselves for
 * display. Promotion writes a new piece code onto one square, and EnPassant moves a pawn
 * diagonally and clears the square of the pawn it captures. UseOn always calls StartMove before
 * editing the grid, and calls FinishMove after editing only when look_for_GE is true. ToString
 * fills a fixed text template one character at a time through StringDefaultPropertySet.
 * GetAllColoredTiles returns (x, y, code) triples that the board drawing uses to tint squares.
 */
using System;
using System.Collections.Generic;

using BoardData;
using GData;

namespace BoardData_implementation______
{
    /// <summary>
    /// This move only overwrites the code at (x, y) with piece and moves nothing, so it acts on
    /// whatever stands there.
    /// </summary>
    public class Promotion : BoardData.Move
    {
        /// <summary>
        /// x is the column, printed as 'A' + x. y is the row, printed as '8' - y, so y = 0 is rank
        /// 8.
        /// </summary>
        internal sbyte x, y;
        internal sbyte piece;
        public Promotion(sbyte fx, sbyte fy, sbyte fig)
        { x = fx; y = fy; piece = fig; }
        protected internal Promotion() { }
        internal override void UseOn(BoardData.Board b, bool look_for_GE)
        {
            b.StartMove();
            b.Pieces[x, y] = piece;
            // StartMove runs on every call, but FinishMove runs only when look_for_GE is true.
            if (look_for_GE) b.FinishMove();
        }
        public override string ToString()
        {
            string str = "";
            str = "  = ";
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 0, (char)('A' + x));
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 1, (char)('8' - y));
            // The piece kind is the code % 6, so a white and a black piece of the same kind print
            // the same letter. Example: x = 4, y = 0, piece = 7 gives 7 % 6 = 1 (WQueen), so the
            // string is "E8=Q". Kinds with no case here leave a space at index 3.
            switch (piece % 6)
            {
                case BoardData.BoardData.WRook:
                    PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 3, 'R');
                    break;
                case BoardData.BoardData.WKnight:
                    PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 3, 'N');
                    break;
                case BoardData.BoardData.WBishop:
                    PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 3, 'B');
                    break;
                case BoardData.BoardData.WQueen:
                    PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 3, 'Q');
                    break;
            }
            return str;
        }
        public override IEnumerable<Tuple<int, int, byte>> GetAllColoredTiles()
        {
            Tuple<int, int, byte>[] ts = null;
            int pos = (ts == null) ? 0 : ts.Length;
            int res = (pos + 1);
            // ts starts as null, so pos is 0 and the resize creates a one-element array holding
            // the promotion square.
            Array.Resize(ref ts, res);
            ts[0] = Tuple.Create<int, int, byte>(x, y, 4);
            return PABCSystem.PABCSystem.Arr(ts);
        }
        public override void Save(System.IO.BinaryWriter bw)
        {
            throw new Exception();
        }
    }
    /// <summary>
    /// The captured pawn does not stand on the destination square. It stands beside the origin, in
    /// the destination's column and the origin's row.
    /// </summary>
    public class EnPassant : BoardData.Move
    {
        internal sbyte fromX, fromY, toX, toY;
        public EnPassant(sbyte fx, sbyte fy, sbyte tx, sbyte ty)
        { fromX = fx; fromY = fy; toX = tx; toY = ty; }
        protected internal EnPassant() { }
        internal override void UseOn(BoardData.Board b, bool look_for_GE)
        {
            b.StartMove();
            // The piece is copied to the destination before the origin is cleared; reversing these
            // steps would copy Empty (-1) instead of the pawn.
            b.Pieces[toX, toY] = b.Pieces[fromX, fromY];
            b.Pieces[fromX, fromY] = -1;
            // This clears the captured pawn at (toX, fromY). Example: a move from (4, 3) to (3, 2)
            // removes the piece at (3, 3).
            b.Pieces[toX, fromY] = -1;
            if (look_for_GE) b.FinishMove();
        }
        public override string ToString()
        {
            string str = "";
            str = "  -   e.p.";
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 0, (char)('A' + fromX));
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 1, (char)('8' - fromY));
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 3, (char)('A' + toX));
            // Example: fromX = 4, fromY = 3, toX = 3, toY = 2 fills the template to give "E5-D6
            // e.p.".
            PABCSystem.PABCSystem.StringDefaultPropertySet(ref str, 4, (char)('8' - toY));
            return str;
        }
        public override IEnumerable<Tuple<int, int, byte>> GetAllColoredTiles()
        {
            Tuple<int, int, byte>[] ts = null;
            int pos = (ts == null) ? 0 : ts.Length;
            int res = (pos + 2);
            Array.Resize(ref ts, res);
            ts[0] = Tuple.Create<int, int, byte>(toX, toY, 1);
            // The first tile is the destination square and the second is the captured pawn's
            // square, each with its own code for the colouring.
            ts[1] = Tuple.Create<int, int, byte>(toX, fromY, 2);
            return PABCSystem.PABCSystem.Arr(ts);
        }
        public override void Save(System.IO.BinaryWriter bw)
        {
            throw new Exception();
        }
    }
}
