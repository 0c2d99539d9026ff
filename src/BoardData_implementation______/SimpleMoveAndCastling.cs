/*
 * Two move kinds that change a Board in place. UseOn first calls StartMove, then updates the
 * castling and en passant flags and writes the new piece positions. When look_for_GE is true it
 * then calls FinishMove, which may end the game by throwing. ToString gives the move's text, and
 * GetAllColoredTiles gives the squares to highlight as (column, row, tag) triples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PABCSystem;
using BoardData;

namespace BoardData_implementation______
{
	public class SimpleMove : BoardData.Move
	{
		internal sbyte fromX;
		internal sbyte fromY;
		internal sbyte toX;
		internal sbyte toY;
		
		public void Initialize()
		{
		}
		
		public SimpleMove(sbyte fx, sbyte fy, sbyte tx, sbyte ty)
		{
			Initialize();
			fromX = fx;
			fromY = fy;
			toX = tx;
			toY = ty;
		}
		
		protected internal SimpleMove()
		{
			Initialize();
		}
		
		/// <summary>
		/// Flags are updated from the piece on the source square before it moves. A king code
		/// clears its side's king flag, a rook leaving its own corner clears that corner's flag,
		/// and a pawn's two-row advance from its start row records its column.
		/// </summary>
		internal override void UseOn(Board b, bool look_for_GE)
		{
			b.StartMove();
			
			var figure = b.Pieces[fromX, fromY];
			
			if (figure == 0)
				b.WhiteKingUnmoved = false;
			else if (figure == 6)
				b.BlackKingUnmoved = false;
			
			else if (figure == 4 && fromY == 7)
			{
				if (fromX == 0)
					b.WhiteLeftRookUnmoved = false;
				else if (fromX == 7)
					b.WhiteRightRookUnmoved = false;
			}
			
			else if (figure == 10 && fromY == 0)
			{
				if (fromX == 0)
					b.BlackLeftRookUnmoved = false;
				else if (fromX == 7)
					b.BlackRightRookUnmoved = false;
			}
			
			// Анпассан
			else if (figure % 6 == 5)
			{
				if (figure / 6 == 0)	// Белые
				{
					if (fromY == 6 && toY == 4)
						b.EnPassantFile = fromX;
				}
				else					// Чёрные
				{
					if (fromY == 1 && toY == 3)
						b.EnPassantFile = fromX;
				}
			}
			
			// Writing the target first and then emptying the source makes a capture simply
			// overwrite the enemy piece.
			b.Pieces[toX, toY] = b.Pieces[fromX, fromY];
			b.Pieces[fromX, fromY] = -1;
			
			if (look_for_GE)
				b.FinishMove();
		}
		
		public override string ToString()
		{
			var Result = new char[] { ' ', ' ', '-', ' ', ' ' };
			
			// The column becomes a letter counted from 'A' and the row counts down from '8', so
			// fromX 4, fromY 6 to toX 4, toY 4 gives "E2-E4".
			Result[0] = (char)('A' + fromX);
			Result[1] = (char)('8' - fromY);
			Result[3] = (char)('A' + toX);
			Result[4] = (char)('8' - toY);
			
			return new string(Result);
		}
		
		public override IEnumerable<Tuple<int, int, byte>> GetAllColoredTiles()
		{
			// Only the destination square is marked, with tag 1.
			return new []{System.Tuple.Create<int, int, byte>(toX, toY, 1)};
		}
		
		public override void Save(BinaryWriter bw)
		{
			throw new Exception();
		}
	}
	
	public class Castling : BoardData.Move
	{
		internal bool white;
		internal bool left;
		
		internal static Tuple<int, int, byte>[] WhiteLeftTemplate;
		internal Tuple<int, int, byte>[] WhiteLeftColoredTiles;
		internal static Tuple<int, int, byte>[] WhiteRightTemplate;
		internal Tuple<int, int, byte>[] WhiteRightColoredTiles;
		internal static Tuple<int, int, byte>[] BlackLeftTemplate;
		internal Tuple<int, int, byte>[] BlackLeftColoredTiles;
		internal static Tuple<int, int, byte>[] BlackRightTemplate;
		internal Tuple<int, int, byte>[] BlackRightColoredTiles;
		
		/// <summary>
		/// The static templates are rebuilt on each construction, and each instance keeps its own
		/// arrays made from them by PABCSystem.Arr. Tag 1 marks the king's destination and tag 3
		/// the rook's start and end squares.
		/// </summary>
		public void InitializeTiles()
		{
			WhiteLeftTemplate = new[] { Tuple.Create<int, int, byte>(2, 7, 1), Tuple.Create<int, int, byte>(0, 7, 3), Tuple.Create<int, int, byte>(3, 7, 3) };
			WhiteLeftColoredTiles = PABCSystem.PABCSystem.Arr<Tuple<int, int, byte>>(WhiteLeftTemplate);
			WhiteRightTemplate = new[] { Tuple.Create<int, int, byte>(6, 7, 1), Tuple.Create<int, int, byte>(7, 7, 3), Tuple.Create<int, int, byte>(5, 7, 3) };
			WhiteRightColoredTiles = PABCSystem.PABCSystem.Arr<Tuple<int, int, byte>>(WhiteRightTemplate);
			BlackLeftTemplate = new[] { Tuple.Create<int, int, byte>(2, 0, 1), Tuple.Create<int, int, byte>(0, 0, 3), Tuple.Create<int, int, byte>(3, 0, 3) };
			BlackLeftColoredTiles = PABCSystem.PABCSystem.Arr<Tuple<int, int, byte>>(BlackLeftTemplate);
			BlackRightTemplate = new[] { Tuple.Create<int, int, byte>(6, 0, 1), Tuple.Create<int, int, byte>(7, 0, 3), Tuple.Create<int, int, byte>(5, 0, 3) };
			BlackRightColoredTiles = PABCSystem.PABCSystem.Arr<Tuple<int, int, byte>>(BlackRightTemplate);
		}
		
		public Castling(bool white, bool left)
		{
			InitializeTiles();
			this.white = white;
			this.left = left;
		}
		
		protected internal Castling()
		{
			InitializeTiles();
		}
		
		/// <summary>
		/// Writes fixed codes instead of moving what is on the board. Left puts the king on column
		/// 2 and the rook on column 3 and empties column 0; right uses columns 6, 5 and 7. Column
		/// 4, the king's start, is then emptied on that colour's row, row 7 for White. Only the
		/// king's unmoved flag is cleared.
		/// </summary>
		internal override void UseOn(Board b, bool look_for_GE)
		{
			b.StartMove();
			
			sbyte king, rook, target;
			
			if (left)
			{
				king = 2;
				rook = 3;
				target = 0;
			}
			else
			{
				king = 6;
				rook = 5;
				target = 7;
			}
			
			sbyte y;
			
			if (white)
			{
				y = 7;
				b.WhiteKingUnmoved = false;
				b.Pieces[king, y] = 0;
				b.Pieces[rook, y] = 4;
			}
			else
			{
				y = 0;
				b.BlackKingUnmoved = false;
				b.Pieces[king, y] = 6;
				b.Pieces[rook, y] = 10;
			}
			
			b.Pieces[target, y] = -1;
			b.Pieces[4, y] = -1;
			
			if (look_for_GE)
				b.FinishMove();
		}
		
		public override string ToString()
		{
			// The right side gives "0-0" and the left side "0-0-0".
			var Result = !left ? "0-0" : "0-0-0";
			
			return Result;
		}
		
		public override IEnumerable<Tuple<int, int, byte>> GetAllColoredTiles()
		{
			return
				white
				?
					left ? WhiteLeftColoredTiles : WhiteRightColoredTiles
				:
					left ? BlackLeftColoredTiles : BlackRightColoredTiles
			;
		}
		
		public override void Save(BinaryWriter bw)
		{
			throw new Exception();
		}
	}
}
