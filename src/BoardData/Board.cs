/*
 * Holds a chess position as an 8×8 array of piece codes, plus castling, en passant and
 * side-to-move flags, and answers two kinds of question about it. The UnderAttack family scans
 * outward from a square for each piece kind of one colour. The GetAllMovesFor family yields
 * candidate moves for one piece. GetAllMoves() keeps only the candidates whose CompletelyLegal
 * check passes on this board. FinishMove is called after a move has been applied: it flips the
 * side to move and ends the game by throwing MateGE or DrawGE when that side has no legal move.
 */
using System.Collections.Generic;
using System.Linq;
using PABCSystem;
using BoardData_implementation______;

namespace BoardData
{
	public class Board
	{
		/// <summary>
		/// Castling-right flags, all true after ResetFlags. SimpleMove clears a king's flag when
		/// that king moves, and a rook's flag when a rook leaves that corner; Castling clears only
		/// the king's flag.
		/// </summary>
		internal bool WhiteKingUnmoved;
		internal bool WhiteLeftRookUnmoved;
		internal bool WhiteRightRookUnmoved;
		internal bool BlackKingUnmoved;
		internal bool BlackLeftRookUnmoved;
		internal bool BlackRightRookUnmoved;
		/// <summary>
		/// Column of a pawn that advanced two rows on the move just made, or null. StartMove clears
		/// it before every move, so it lasts for one reply only.
		/// </summary>
		internal sbyte? EnPassantFile;
		/// <summary>
		/// True while White is to move; FinishMove flips it after each applied move.
		/// </summary>
		internal bool white_move;
		/// <summary>
		/// Indexed [x, y], with x the column and y the row; y = 7 is White's back row and White
		/// pawns move toward y = 0. -1 marks an empty square, 0 to 5 are White pieces and 6 to 11
		/// Black ones, and code % 6 gives the kind: 0 king, 1 queen, 2 bishop, 3 knight, 4 rook, 5
		/// pawn.
		/// </summary>
		internal sbyte[,] Pieces;
		
		/// <summary>
		/// Restores the start-of-game state: every castling right set, no en passant column, and
		/// White to move. Pieces is left untouched.
		/// </summary>
		public void ResetFlags()
		{
			WhiteKingUnmoved = WhiteLeftRookUnmoved = WhiteRightRookUnmoved = BlackKingUnmoved = BlackLeftRookUnmoved = BlackRightRookUnmoved = true;
			EnPassantFile = null;
			white_move = true;
		}
		
		internal Board()
		{
			ResetFlags();
			// Every entry starts at 0; GetStartBoard overwrites the array with the opening layout.
			Pieces = new sbyte[8, 8];
		}
		
		internal static Board GetStartBoard()
		{
			var b = new Board();
			
			// Each inner row is one column x, listed from y = 0 to 7: Black back piece, Black
			// pawn, four empty squares, White pawn, White back piece. Column 3 holds the queens (7
			// and 1) and column 4 the kings (6 and 0).
			b.Pieces = new sbyte[8, 8]
			{
				{ 10, 11, -1, -1, -1, -1, 5, 4 },
				{ 9, 11, -1, -1, -1, -1, 5, 3 },
				{ 8, 11, -1, -1, -1, -1, 5, 2 },
				{ 7, 11, -1, -1, -1, -1, 5, 1 },
				{ 6, 11, -1, -1, -1, -1, 5, 0 },
				{ 8, 11, -1, -1, -1, -1, 5, 2 },
				{ 9, 11, -1, -1, -1, -1, 5, 3 },
				{ 10, 11, -1, -1, -1, -1, 5, 4 }
			};
			
			return b;
		}
		
		internal void StartMove()
		{
			// Cleared first so that only a double step made by this move can set a new value.
			EnPassantFile = null;
		}
		
		/// <summary>
		/// Called after a move has changed Pieces. Finding one legal move is enough, so the lazy
		/// GetAllMoves() sequence is stepped only once.
		/// </summary>
		internal void FinishMove()
		{
			white_move = !white_move;
			
			if (GetAllMoves().GetEnumerator().MoveNext())
				return;
			
			// With no legal move, an attacked king means MateGE, which receives the colour that
			// just moved; otherwise DrawGE. Both outcomes leave through exceptions, so callers of
			// UseOn with look_for_GE set must be ready to catch them.
			if (white_move ? WKingUnderAttack() : BKingUnderAttack())
				throw new MateGE(!white_move);
			else
				throw new DrawGE();
		}
		
		/// <summary>
		/// Finds the first square holding code 0 and asks whether Black attacks it; if no such
		/// square exists it returns false. BKingUnderAttack mirrors this for code 6 and White
		/// attackers.
		/// </summary>
		internal bool WKingUnderAttack()
		{
			for (int x = 0; x <= 7; ++x)
				for (int y = 0; y <= 7; ++y)
					if (Pieces[x, y] == 0)
						return UnderAttack((sbyte)x, (sbyte)y, false);
			
			return false;
		}
		
		internal bool BKingUnderAttack()
		{
			for (int x = 0; x <= 7; ++x)
				for (int y = 0; y <= 7; ++y)
					if (Pieces[x, y] == 6)
						return UnderAttack((sbyte)x, (sbyte)y, true);
			
			return false;
		}
		
		/// <summary>
		/// Builds a fresh Board and copies each flag one at a time, with the array taken from
		/// PABCSystem.Copy. Any new field must be added here as well, or copies will lose it.
		/// </summary>
		internal Board Copy()
		{
			var b = new Board();
			
			b.Pieces = (sbyte[,])PABCSystem.PABCSystem.Copy(Pieces);
			
			b.BlackKingUnmoved = BlackKingUnmoved;
			b.BlackLeftRookUnmoved = BlackLeftRookUnmoved;
			b.BlackRightRookUnmoved = BlackRightRookUnmoved;
			b.WhiteKingUnmoved = WhiteKingUnmoved;
			b.WhiteLeftRookUnmoved = WhiteLeftRookUnmoved;
			b.WhiteRightRookUnmoved = WhiteRightRookUnmoved;
			b.EnPassantFile = this.EnPassantFile;
			b.white_move = white_move;
			
			return b;
		}
		
		/// <summary>
		/// Colour is the integer quotient by 6. An empty square gives -1 / 6 == 0, so IsWhite
		/// reports true for it; callers test for -1 or for a piece kind before relying on colour.
		/// </summary>
		internal bool IsWhite(sbyte x, sbyte y) => Pieces[x, y] / 6 == 0;
		internal bool IsBlack(sbyte x, sbyte y) => Pieces[x, y] / 6 == 1;
		
		/// <summary>
		/// A White pawn attacks diagonally toward smaller y, so a White attacker of (x, y) sits on
		/// row y + 1 and a Black one on row y - 1. The early return keeps ty inside 0..7: with y =
		/// 7 and White attackers there is no row 8 to check.
		/// </summary>
		internal bool UnderAttackByPawn(sbyte x, sbyte y, bool by_white)
		{
			if (by_white ? y == 7 : y == 0)
				return false;
			
			var ty = by_white ? y + 1 : y - 1;
			
			return
				x > 0 && Pieces[x - 1, ty] % 6 == 5 && by_white == IsWhite((sbyte)(x - 1), (sbyte)ty) ||
				x < 7 && Pieces[x + 1, ty] % 6 == 5 && by_white == IsWhite((sbyte)(x + 1), (sbyte)ty);
		}
		
		/// <summary>
		/// Walks each of the four straight lines outward from (x, y). The kind and colour test runs
		/// before the blocking test, so the first occupied square counts when it is a rook of the
		/// wanted colour, and it ends the line either way. An empty square gives -1 % 6 == -1,
		/// which never matches a kind.
		/// </summary>
		internal bool UnderAttackByRook(sbyte x, sbyte y, bool by_white)
		{
			for (int tx = x - 1; tx >= 0; --tx)
			{
				if (Pieces[tx, y] % 6 == 4 && IsWhite((sbyte)tx, y) == by_white)
					return true;
				if (Pieces[tx, y] != -1)
					break;
			}
			for (int tx = x + 1; tx <= 7; ++tx)
			{
				if (Pieces[tx, y] % 6 == 4 && IsWhite((sbyte)tx, y) == by_white)
					return true;
				if (Pieces[tx, y] != -1)
					break;
			}
			for (int ty = y - 1; ty >= 0; --ty)
			{
				if (Pieces[x, ty] % 6 == 4 && IsWhite(x, (sbyte)ty) == by_white)
					return true;
				if (Pieces[x, ty] != -1)
					break;
			}
			for (int ty = y + 1; ty <= 7; ++ty)
			{
				if (Pieces[x, ty] % 6 == 4 && IsWhite(x, (sbyte)ty) == by_white)
					return true;
				if (Pieces[x, ty] != -1)
					break;
			}
			
			return false;
		}
		
		/// <summary>
		/// Tests all eight L-shaped offsets. Each guard keeps the target on the board; for example,
		/// +1 column and +2 rows needs x &lt;= 6 and y &lt;= 5.
		/// </summary>
		internal bool UnderAttackByKnight(sbyte x, sbyte y, bool by_white) =>
			
			x <= 6 && y <= 5 && Pieces[x + 1, y + 2] % 6 == 3 && by_white == IsWhite((sbyte)(x + 1), (sbyte)(y + 2))
			||
			x <= 6 && y >= 2 && Pieces[x + 1, y - 2] % 6 == 3 && by_white == IsWhite((sbyte)(x + 1), (sbyte)(y - 2))
			||
			x >= 1 && y >= 2 && Pieces[x - 1, y - 2] % 6 == 3 && by_white == IsWhite((sbyte)(x - 1), (sbyte)(y - 2))
			||
			x >= 1 && y <= 5 && Pieces[x - 1, y + 2] % 6 == 3 && by_white == IsWhite((sbyte)(x - 1), (sbyte)(y + 2))
			||
			x <= 5 && y <= 6 && Pieces[x + 2, y + 1] % 6 == 3 && by_white == IsWhite((sbyte)(x + 2), (sbyte)(y + 1))
			||
			x <= 5 && y >= 1 && Pieces[x + 2, y - 1] % 6 == 3 && by_white == IsWhite((sbyte)(x + 2), (sbyte)(y - 1))
			||
			x >= 2 && y >= 1 && Pieces[x - 2, y - 1] % 6 == 3 && by_white == IsWhite((sbyte)(x - 2), (sbyte)(y - 1))
			||
			x >= 2 && y <= 6 && Pieces[x - 2, y + 1] % 6 == 3 && by_white == IsWhite((sbyte)(x - 2), (sbyte)(y + 1))
		;
		
		/// <summary>
		/// Same scan as the rook's, along the four diagonals. tx and ty are sbyte copies that are
		/// stepped before use, and the bounds test comes before the array read, so each walk stops
		/// at the edge.
		/// </summary>
		internal bool UnderAttackByBishop(sbyte x, sbyte y, bool by_white)
		{
			var tx = x;
			var ty = y;
			
			while (true)
			{
				++tx; ++ty;
				
				if (tx > 7 || ty > 7)
					break;
				
				if (Pieces[tx, ty] % 6 == 2 && by_white == IsWhite(tx, ty))
					return true;
				if (Pieces[tx, ty] != -1)
					break;
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				++tx; --ty;
				
				if (tx > 7 || ty < 0)
					break;
				
				if (Pieces[tx, ty] % 6 == 2 && by_white == IsWhite(tx, ty))
					return true;
				if (Pieces[tx, ty] != -1)
					break;
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				--tx; --ty;
				
				if (tx < 0 || ty < 0)
					break;
				
				if (Pieces[tx, ty] % 6 == 2 && by_white == IsWhite(tx, ty))
					return true;
				if (Pieces[tx, ty] != -1)
					break;
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				--tx; ++ty;
				
				if (tx < 0 || ty > 7)
					break;
				
				if (Pieces[tx, ty] % 6 == 2 && by_white == IsWhite(tx, ty))
					return true;
				if (Pieces[tx, ty] != -1)
					break;
			}
			
			return false;
		}
		
		/// <summary>
		/// Combines the rook's four straight scans with the bishop's four diagonal scans, matching
		/// code 1 instead.
		/// </summary>
		internal bool UnderAttackByQueen(sbyte x, sbyte y, bool by_white)
		{
			for (int tx = x - 1; tx >= 0; --tx)
			{
				if (Pieces[tx, y] % 6 == 1 && IsWhite((sbyte)tx, y) == by_white)
					return true;
				if (Pieces[tx, y] != -1)
					break;
			}
			for (int tx = x + 1; tx <= 7; ++tx)
			{
				if (Pieces[tx, y] % 6 == 1 && IsWhite((sbyte)tx, y) == by_white)
					return true;
				if (Pieces[tx, y] != -1)
					break;
			}
			for (int ty = y - 1; ty >= 0; --ty)
			{
				if (Pieces[x, ty] % 6 == 1 && IsWhite(x, (sbyte)ty) == by_white)
					return true;
				if (Pieces[x, ty] != -1)
					break;
			}
			for (int ty = y + 1; ty <= 7; ++ty)
			{
				if (Pieces[x, ty] % 6 == 1 && IsWhite(x, (sbyte)ty) == by_white)
					return true;
				if (Pieces[x, ty] != -1)
					break;
			}
			
			var tx2 = x;
			var ty2 = y;
			
			while (true)
			{
				++tx2; ++ty2;
				
				if (tx2 > 7 || ty2 > 7)
					break;
				
				if (Pieces[tx2, ty2] % 6 == 1 && by_white == IsWhite(tx2, ty2))
					return true;
				if (Pieces[tx2, ty2] != -1)
					break;
			}
			
			tx2 = x; ty2 = y;
			
			while (true)
			{
				++tx2; --ty2;
				
				if (tx2 > 7 || ty2 < 0)
					break;
				
				if (Pieces[tx2, ty2] % 6 == 1 && by_white == IsWhite(tx2, ty2))
					return true;
				if (Pieces[tx2, ty2] != -1)
					break;
			}
			
			tx2 = x; ty2 = y;
			
			while (true)
			{
				--tx2; --ty2;
				
				if (tx2 < 0 || ty2 < 0)
					break;
				
				if (Pieces[tx2, ty2] % 6 == 1 && by_white == IsWhite(tx2, ty2))
					return true;
				if (Pieces[tx2, ty2] != -1)
					break;
			}
			
			tx2 = x; ty2 = y;
			
			while (true)
			{
				--tx2; ++ty2;
				
				if (tx2 < 0 || ty2 > 7)
					break;
				
				if (Pieces[tx2, ty2] % 6 == 1 && by_white == IsWhite(tx2, ty2))
					return true;
				if (Pieces[tx2, ty2] != -1)
					break;
			}
			
			return false;
		}
		
		/// <summary>
		/// Checks the eight neighbouring squares; each guard skips offsets that would leave the
		/// board.
		/// </summary>
		internal bool UnderAttackByKing(sbyte x, sbyte y, bool by_white) =>
			
			x >= 1 && Pieces[x - 1, y + 0] % 6 == 0 && by_white == IsWhite((sbyte)(x - 1), (sbyte)(y + 0))
			||
			x <= 6 && Pieces[x + 1, y + 0] % 6 == 0 && by_white == IsWhite((sbyte)(x + 1), (sbyte)(y + 0))
			||
			y >= 1 && Pieces[x + 0, y - 1] % 6 == 0 && by_white == IsWhite((sbyte)(x + 0), (sbyte)(y - 1))
			||
			y <= 6 && Pieces[x + 0, y + 1] % 6 == 0 && by_white == IsWhite((sbyte)(x + 0), (sbyte)(y + 1))
			||
			x <= 6 && y <= 6 && Pieces[x + 1, y + 1] % 6 == 0 && by_white == IsWhite((sbyte)(x + 1), (sbyte)(y + 1))
			||
			x <= 6 && y >= 1 && Pieces[x + 1, y - 1] % 6 == 0 && by_white == IsWhite((sbyte)(x + 1), (sbyte)(y - 1))
			||
			x >= 1 && y >= 1 && Pieces[x - 1, y - 1] % 6 == 0 && by_white == IsWhite((sbyte)(x - 1), (sbyte)(y - 1))
			||
			x >= 1 && y <= 6 && Pieces[x - 1, y + 1] % 6 == 0 && by_white == IsWhite((sbyte)(x - 1), (sbyte)(y + 1))
		;
			
		/// <summary>
		/// True when any piece kind of the given colour reaches (x, y); the || chain stops at the
		/// first hit.
		/// </summary>
		internal bool UnderAttack(sbyte x, sbyte y, bool by_white) =>
			
			UnderAttackByPawn(x, y, by_white)
			||
			UnderAttackByRook(x, y, by_white)
			||
			UnderAttackByKnight(x, y, by_white)
			||
			UnderAttackByBishop(x, y, by_white)
			||
			UnderAttackByQueen(x, y, by_white)
			||
			UnderAttackByKing(x, y, by_white)
		;
		
		/// <summary>
		/// Yields forward pushes and diagonal captures for the pawn on (x, y), without testing
		/// whether its own king is left attacked.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForPawn(sbyte x, sbyte y)
		{
			var is_white = IsWhite(x, y);
			
			int step = is_white ? -1 : 1;
			var ty = (sbyte)(y + step);
			// Reaching row 0 for White, or row 7 for Black, turns every move of this pawn, push or
			// capture, into a PromotionSimpleMove carrying a MenuGE for its colour.
			var promotion = is_white ? ty == 0 : ty == 7;
			
			if (Pieces[x, ty] == -1)
			{
				if (promotion)
					yield return new PromotionSimpleMove(x, y, x, ty, new MenuGE(is_white));
				else
					yield return new SimpleMove(x, y, x, ty);
				
				// The double step is nested under the single-step test, so it needs both squares
				// ahead empty. It is offered only from the starting row: a White pawn at y = 6 may
				// go to y = 4.
				if ((is_white ? y == 6 : y == 1) && Pieces[x, y + step * 2] == -1)
					yield return new SimpleMove(x, y, x, (sbyte)(y + step * 2));
			}
			
			// A capture needs an occupied diagonal square of the other colour. The occupied test
			// must come first, because IsWhite treats an empty square as White.
			if (x > 0 && Pieces[x - 1, ty] != -1 && IsWhite((sbyte)(x - 1), ty) != is_white)
			{
				if (promotion)
					yield return new PromotionSimpleMove(x, y, (sbyte)(x - 1), ty, new MenuGE(is_white));
				else
					yield return new SimpleMove(x, y, (sbyte)(x - 1), ty);
			}
			
			if (x < 7 && Pieces[x + 1, ty] != -1 && IsWhite((sbyte)(x + 1), ty) != is_white)
			{
				if (promotion)
					yield return new PromotionSimpleMove(x, y, (sbyte)(x + 1), ty, new MenuGE(is_white));
				else
					yield return new SimpleMove(x, y, (sbyte)(x + 1), ty);
			}
		}
		
		/// <summary>
		/// Yields every empty square along the four lines up to the first occupied one, which is
		/// included only when it holds an enemy piece. These are candidates only; GetAllMoves()
		/// filters them through CompletelyLegal.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForRook(sbyte x, sbyte y)
		{
			var is_white = IsWhite(x, y);
			
			for (int tx = x - 1; tx >= 0; --tx)
			{
				if (Pieces[tx, y] == -1)
					yield return new SimpleMove(x, y, (sbyte)tx, y);
				else
				{
					if (IsWhite((sbyte)tx, y) != is_white)
						yield return new SimpleMove(x, y, (sbyte)tx, y);
					break;
				}
			}
			for (int tx = x + 1; tx <= 7; ++tx)
			{
				if (Pieces[tx, y] == -1)
					yield return new SimpleMove(x, y, (sbyte)tx, y);
				else
				{
					if (IsWhite((sbyte)tx, y) != is_white)
						yield return new SimpleMove(x, y, (sbyte)tx, y);
					break;
				}
			}
			for (int ty = y - 1; ty >= 0; --ty)
			{
				if (Pieces[x, ty] == -1)
					yield return new SimpleMove(x, y, x, (sbyte)ty);
				else
				{
					if (IsWhite(x, (sbyte)ty) != is_white)
						yield return new SimpleMove(x, y, x, (sbyte)ty);
					break;
				}
			}
			for (int ty = y + 1; ty <= 7; ++ty)
			{
				if (Pieces[x, ty] == -1)
					yield return new SimpleMove(x, y, x, (sbyte)ty);
				else
				{
					if (IsWhite(x, (sbyte)ty) != is_white)
						yield return new SimpleMove(x, y, x, (sbyte)ty);
					break;
				}
			}
		}
		
		/// <summary>
		/// Offers each of the eight jumps that stays on the board and lands on an empty square or
		/// an enemy piece.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForKnight(sbyte x, sbyte y)
		{
			var is_white = IsWhite(x, y);
			
			if (x <= 6 && y <= 5 && (Pieces[x + 1, y + 2] == -1 || IsWhite((sbyte)(x + 1), (sbyte)(y + 2)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y + 2));
			
			if (x <= 6 && y >= 2 && (Pieces[x + 1, y - 2] == -1 || IsWhite((sbyte)(x + 1), (sbyte)(y - 2)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y - 2));
			
			if (x >= 1 && y >= 2 && (Pieces[x - 1, y - 2] == -1 || IsWhite((sbyte)(x - 1), (sbyte)(y - 2)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y - 2));
			
			if (x >= 1 && y <= 5 && (Pieces[x - 1, y + 2] == -1 || IsWhite((sbyte)(x - 1), (sbyte)(y + 2)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y + 2));
			
			if (x <= 5 && y <= 6 && (Pieces[x + 2, y + 1] == -1 || IsWhite((sbyte)(x + 2), (sbyte)(y + 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 2), (sbyte)(y + 1));
			
			if (x <= 5 && y >= 1 && (Pieces[x + 2, y - 1] == -1 || IsWhite((sbyte)(x + 2), (sbyte)(y - 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 2), (sbyte)(y - 1));
			
			if (x >= 2 && y >= 1 && (Pieces[x - 2, y - 1] == -1 || IsWhite((sbyte)(x - 2), (sbyte)(y - 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 2), (sbyte)(y - 1));
			
			if (x >= 2 && y <= 6 && (Pieces[x - 2, y + 1] == -1 || IsWhite((sbyte)(x - 2), (sbyte)(y + 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 2), (sbyte)(y + 1));
		}
		
		/// <summary>
		/// Diagonal counterpart of GetAllMovesForRook, stepping sbyte copies of x and y.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForBishop(sbyte x, sbyte y)
		{
			var is_white = IsWhite(x, y);
			
			var tx = x;
			var ty = y;
			
			while (true)
			{
				++tx; ++ty;
				
				if (tx > 7 || ty > 7)
					break;
				
				if (Pieces[tx, ty] == -1)
					yield return new SimpleMove(x, y, tx, ty);
				else
				{
					if (IsWhite(tx, ty) != is_white)
						yield return new SimpleMove(x, y, tx, ty);
					break;
				}
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				++tx; --ty;
				
				if (tx > 7 || ty < 0)
					break;
				
				if (Pieces[tx, ty] == -1)
					yield return new SimpleMove(x, y, tx, ty);
				else
				{
					if (IsWhite(tx, ty) != is_white)
						yield return new SimpleMove(x, y, tx, ty);
					break;
				}
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				--tx; --ty;
				
				if (tx < 0 || ty < 0)
					break;
				
				if (Pieces[tx, ty] == -1)
					yield return new SimpleMove(x, y, tx, ty);
				else
				{
					if (IsWhite(tx, ty) != is_white)
						yield return new SimpleMove(x, y, tx, ty);
					break;
				}
			}
			
			tx = x; ty = y;
			
			while (true)
			{
				--tx; ++ty;
				
				if (tx < 0 || ty > 7)
					break;
				
				if (Pieces[tx, ty] == -1)
					yield return new SimpleMove(x, y, tx, ty);
				else
				{
					if (IsWhite(tx, ty) != is_white)
						yield return new SimpleMove(x, y, tx, ty);
					break;
				}
			}
		}
		
		/// <summary>
		/// Concat is lazy, so the bishop lines are generated only after the rook lines are used up.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForQueen(sbyte x, sbyte y) =>
			GetAllMovesForRook(x, y).Concat(GetAllMovesForBishop(x, y))
		;
		
		/// <summary>
		/// One-step moves to the eight neighbours when they are free or hold an enemy piece;
		/// attacked targets are not filtered here.
		/// </summary>
		internal IEnumerable<Move> GetAllMovesForKing(sbyte x, sbyte y)
		{
			var is_white = IsWhite(x, y);
			
			if (x >= 1 && (Pieces[x - 1, y + 0] == -1 || IsWhite((sbyte)(x - 1), (sbyte)(y + 0)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y + 0));

			if (x <= 6 && (Pieces[x + 1, y + 0] == -1 || IsWhite((sbyte)(x + 1), (sbyte)(y + 0)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y + 0));

			if (y >= 1 && (Pieces[x + 0, y - 1] == -1 || IsWhite((sbyte)(x + 0), (sbyte)(y - 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 0), (sbyte)(y - 1));

			if (y <= 6 && (Pieces[x + 0, y + 1] == -1 || IsWhite((sbyte)(x + 0), (sbyte)(y + 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 0), (sbyte)(y + 1));
			
			if (x <= 6 && y <= 6 && (Pieces[x + 1, y + 1] == -1 || IsWhite((sbyte)(x + 1), (sbyte)(y + 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y + 1));

			if (x <= 6 && y >= 1 && (Pieces[x + 1, y - 1] == -1 || IsWhite((sbyte)(x + 1), (sbyte)(y - 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y - 1));

			if (x >= 1 && y >= 1 && (Pieces[x - 1, y - 1] == -1 || IsWhite((sbyte)(x - 1), (sbyte)(y - 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y - 1));

			if (x >= 1 && y <= 6 && (Pieces[x - 1, y + 1] == -1 || IsWhite((sbyte)(x - 1), (sbyte)(y + 1)) != is_white))
				yield return new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y + 1));
		}
		
		/// <summary>
		/// Picks a generator from the piece kind. Kings and pawns go through KingMoveEnumerator and
		/// PawnMoveEnumerator, which are given this board. An empty square has remainder -1 and
		/// falls through to the empty array.
		/// </summary>
		internal IEnumerable<Move> GetAllMoves(sbyte x, sbyte y)
		{
			switch (Pieces[x, y] % 6)
			{
				case 0:
					return new KingMoveEnumerator { startX = x, startY = y, board = this };
				case 1:
					return GetAllMovesForQueen(x, y);
				case 2:
					return GetAllMovesForBishop(x, y);
				case 3:
					return GetAllMovesForKnight(x, y);
				case 4:
					return GetAllMovesForRook(x, y);
				case 5:
					return new PawnMoveEnumerator { startX = x, startY = y, board = this };
			}
			
			return new Move[0];
		}
		
		/// <summary>
		/// Scans row by row from y = 0, looking only at squares holding pieces of the side to move,
		/// and yields the moves that pass CompletelyLegal on this board. The sequence is lazy, so a
		/// caller that stops early, as FinishMove does, skips the remaining checks.
		/// </summary>
		internal IEnumerable<Move> GetAllMoves()
		{
			for (sbyte y = 0; y <= 7; ++y)
				for (sbyte x = 0; x <= 7; ++x)
					if (Pieces[x, y] != -1 && (white_move == IsWhite(x, y)))
						foreach (var m in GetAllMoves(x, y))
							if (m.CompletelyLegal(this))
								yield return m;
		}
	}
}
