/*
 * Lazy move generators for the pawn, rook, knight and bishop, where each object is both the
 * sequence and its own enumerator. The creator sets startX, startY and board. The first MoveNext
 * copies the start square and reads the piece's colour, and each call after that yields one
 * candidate move, with state recording where to resume. Pieces holds -1 for an empty square, and a
 * square can be captured when its colour differs from the mover's. Moves are checked only against
 * board edges, occupancy and colour.
 */
using System.Collections.Generic;

namespace BoardData_implementation______
{
	public partial class PawnMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	/// <summary>
	/// Start square, set by the creator before the first MoveNext; x and y are copies of it taken
	/// on that call.
	/// </summary>
	internal sbyte startX, startY;
	internal BoardData.Board board;
	/// <summary>
	/// 0 before the first MoveNext. 1–3 and 5–7 are inside a promotion run, 4 and 8 end that run, 9
	/// is the single step, 10 the double step, 11 and 12 the captures, and 13 en passant.
	/// </summary>
	internal int state;
	internal BoardData.Move current;
	internal sbyte y, x;
	internal bool isBlack;
	internal int nextY;
	
	public void Initialize()
	{}
	
	public PawnMoveEnumerator()
	{
		Initialize();
	}
	
	/// <summary>
	/// Does nothing, so a used enumerator cannot be restarted in place; GetEnumerator hands out a
	/// fresh copy instead once state is not 0.
	/// </summary>
	public void Reset()
	{}
	
	/// <summary>
	/// Lazy pawn move list; state records the last step that produced a move, so each call resumes
	/// after it.
	/// </summary>
	public bool MoveNext()
	{
		// The switch finishes the two promotion runs started at state 0, one Promotion per call,
		// and ends the sequence at 4 or 8.
		switch(state)
		{
			case 1:
				current = new Promotion(x, 7, 9);
				state = 2;
				return true;
			case 2:
				current = new Promotion(x, 7, 8);
				state = 3;
				return true;
			case 3:
				current = new Promotion(x, 7, 7);
				state = 4;
				return true;
			case 5:
				current = new Promotion(x, 0, 3);
				state = 6;
				return true;
			case 6:
				current = new Promotion(x, 0, 2);
				state = 7;
				return true;
			case 7:
				current = new Promotion(x, 0, 1);
				state = 8;
				return true;
			case 4:
			case 8:
				return false;
		}
		if(state == 0)
		{
			y = startY;
			x = startX;
			isBlack = board.IsBlack(x, y);
			// A black pawn on row 7 or a white pawn on row 0 yields only its four promotions.
			// Example: a black pawn on row 7 gives third arguments 10, 9, 8 and 7 over four calls,
			// then false.
			if(isBlack && y == 7)
			{
				current = new Promotion(x, 7, 10);
				state = 1;
				return true;
			}
			if(!isBlack && y == 0)
			{
				current = new Promotion(x, 0, 4);
				state = 5;
				return true;
			}
			// White moves toward row 0 and black toward row 7; nextY is the row one step ahead, and
			// later steps reuse it for captures.
			nextY = !isBlack ? y - 1 : y + 1;
			// If the square ahead is occupied, state stays 0 and control falls through to the
			// capture checks, which all accept state 0.
			if(board.Pieces[x, nextY] == -1)
			{
				current = new SimpleMove(x, y, x, (sbyte)nextY);
				state = 9;
				return true;
			}
		}
		// A double step is tried only after the single step succeeded (state 9), so a blocked pawn
		// never jumps.
		if(state == 9 && (!isBlack ? y == 6 : y == 1) && board.Pieces[x, !isBlack ? y - 2 : y + 2] == -1)
		{
			// Example: a white pawn on row 6 first yields the step to row 5 (state 9), then on the
			// next call the step to row 4 if that square is empty.
			current = new SimpleMove(x, y, x, (sbyte)(!isBlack ? y - 2 : y + 2));
			state = 10;
			return true;
		}
		// A diagonal capture needs an opponent piece on the neighbouring file; x >= 1 and x <= 6
		// keep the index on the board.
		if(state <= 10 && x >= 1 && board.Pieces[x - 1, nextY] != -1 && isBlack != board.IsBlack((sbyte)(x - 1), (sbyte)nextY))
		{
			current = new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)nextY);
			state = 11;
			return true;
		}
		// state <= 11 lets this run right after a left capture, or in the same call when the left
		// check failed. Example: a white pawn at (4,4) with black pieces on (3,3) and (5,3) yields
		// the left capture and then, on the next call, the right one.
		if(state <= 11 && x <= 6 && board.Pieces[x + 1, nextY] != -1 && isBlack != board.IsBlack((sbyte)(x + 1), (sbyte)nextY))
		{
			current = new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)nextY);
			state = 12;
			return true;
		}
		// The pawn must stand on row 3 (white) or 4 (black), and the recorded file must be next to
		// x; the move targets (EnPassantFile, nextY).
		if(state <= 12 && (!isBlack ? y == 3 : y == 4) && board.EnPassantFile.HasValue && PABCSystem.PABCSystem.Abs(board.EnPassantFile.Value - x) == 1)
		{
			current = new EnPassant(x, y, board.EnPassantFile.Value, (sbyte)nextY);
			state = 13;
			return true;
		}
		// With the board unchanged, further calls also end here and return false.
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return current; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		// While unstarted, the object is its own enumerator. Otherwise the new instance copies
		// only the start square and board, so its state is 0 and it replays the whole list.
		if(state == 0)
			return this;
		var clone = new PawnMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return current; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		// Same rule as the non-generic GetEnumerator.
		if(state == 0)
			return this;
		var clone = new PawnMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class RookMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte startX, startY;
	internal BoardData.Board board;
	internal int state;
	internal BoardData.Move current;
	internal sbyte y, x;
	/// <summary>
	/// A target holds an opponent when its IsBlack equals this flag.
	/// </summary>
	internal bool isWhite;
	/// <summary>
	/// Position on each ray. Each Blocked flag is set when that ray's last examined square held a
	/// piece, which makes the next call skip the rest of the ray.
	/// </summary>
	internal int leftX;
	internal bool leftBlocked;
	internal int rightX;
	internal bool rightBlocked;
	internal int upY;
	internal bool upBlocked;
	internal int downY;
	internal bool downBlocked;
	
	public void Initialize()
	{}
	
	public RookMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Walks four rays in order: left, right, up (toward row 0) and down. state is the ray that
	/// produced the last move, and a flag records whether that ray hit a piece.
	/// </summary>
	public bool MoveNext()
	{
		bool check;
		// State 0 starts the left ray one file left of the rook, state 1 continues it unless the
		// last square was occupied, and any later state skips it.
		if(state == 0)
		{
			y = startY;
			x = startX;
			isWhite = board.IsWhite(x, y);
			leftX = x - 1;
			check = true;
		}
		else if(state == 1)
		{
			check = !leftBlocked;
			if(check)
				leftX--;
		}
		else
			check = false;
		if(check && leftX >= 0)
		{
			leftBlocked = board.Pieces[leftX, y] != -1;
			// A friendly piece ends the ray without a move, and control goes on to the next ray
			// within the same call.
			if(!leftBlocked || isWhite == board.IsBlack((sbyte)leftX, y))
			{
				current = new SimpleMove(x, y, (sbyte)leftX, y);
				state = 1;
				return true;
			}
		}
		// state <= 1 means the left ray is finished or gave nothing. Example: a rook at file 3 on
		// an empty row yields files 2, 1 and 0; the next call moves leftX to -1, fails leftX >= 0
		// and starts the right ray at file 4.
		if(state <= 1)
		{
			rightX = x + 1;
			check = true;
		}
		else if(state == 2)
		{
			check = !rightBlocked;
			if(check)
				rightX++;
		}
		else
			check = false;
		if(check && rightX <= 7)
		{
			rightBlocked = board.Pieces[rightX, y] != -1;
			if(!rightBlocked || isWhite == board.IsBlack((sbyte)rightX, y))
			{
				current = new SimpleMove(x, y, (sbyte)rightX, y);
				state = 2;
				return true;
			}
		}
		// Same pattern for the upward ray, which starts one row above (y - 1).
		if(state <= 2)
		{
			upY = y - 1;
			check = true;
		}
		else if(state == 3)
		{
			check = !upBlocked;
			if(check)
				upY--;
		}
		else
			check = false;
		if(check && upY >= 0)
		{
			upBlocked = board.Pieces[x, upY] != -1;
			if(!upBlocked || isWhite == board.IsBlack(x, (sbyte)upY))
			{
				current = new SimpleMove(x, y, x, (sbyte)upY);
				state = 3;
				return true;
			}
		}
		// Here state can only be 3 or 4, so the final else continues the last ray.
		if(state <= 3)
		{
			downY = y + 1;
			check = true;
		}
		else
		{
			check = !downBlocked;
			if(check)
				downY++;
		}
		if(check && downY <= 7)
		{
			downBlocked = board.Pieces[x, downY] != -1;
			if(!downBlocked || isWhite == board.IsBlack(x, (sbyte)downY))
			{
				current = new SimpleMove(x, y, x, (sbyte)downY);
				state = 4;
				return true;
			}
		}
		// All four rays are exhausted.
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return current; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new RookMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return current; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new RookMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class KnightMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte startX, startY;
	internal BoardData.Board board;
	internal int state;
	internal BoardData.Move current;
	internal sbyte y, x;
	/// <summary>
	/// A target holds an opponent when its IsBlack equals this flag.
	/// </summary>
	internal bool isWhite;
	
	public void Initialize()
	{}
	
	public KnightMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Tries eight knight jumps in a fixed order; state is the last jump made, and each range check
	/// keeps the two offsets on the board, for example y &lt;= 5 allows y + 2.
	/// </summary>
	public bool MoveNext()
	{
		if(state == 0)
		{
			y = startY;
			x = startX;
			isWhite = board.IsWhite(x, y);
			if(x <= 6 && y <= 5 && (board.Pieces[x + 1, y + 2] == -1 || isWhite == board.IsBlack((sbyte)(x + 1), (sbyte)(y + 2))))
			{
				current = new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y + 2));
				state = 1;
				return true;
			}
		}
		// Each jump tests state <= k. This lets a call resume just after jump k, and within one
		// call it skips jumps that leave the board or land on a friendly piece.
		if(state <= 1 && x <= 6 && y >= 2 && (board.Pieces[x + 1, y - 2] == -1 || isWhite == board.IsBlack((sbyte)(x + 1), (sbyte)(y - 2))))
		{
			current = new SimpleMove(x, y, (sbyte)(x + 1), (sbyte)(y - 2));
			state = 2;
			return true;
		}
		if(state <= 2 && x >= 1 && y >= 2 && (board.Pieces[x - 1, y - 2] == -1 || isWhite == board.IsBlack((sbyte)(x - 1), (sbyte)(y - 2))))
		{
			current = new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y - 2));
			state = 3;
			return true;
		}
		if(state <= 3 && x >= 1 && y <= 5 && (board.Pieces[x - 1, y + 2] == -1 || isWhite == board.IsBlack((sbyte)(x - 1), (sbyte)(y + 2))))
		{
			current = new SimpleMove(x, y, (sbyte)(x - 1), (sbyte)(y + 2));
			state = 4;
			return true;
		}
		// The last four jumps go two files and one row: x <= 5 allows x + 2, and y <= 6 allows y +
		// 1.
		if(state <= 4 && x <= 5 && y <= 6 && (board.Pieces[x + 2, y + 1] == -1 || isWhite == board.IsBlack((sbyte)(x + 2), (sbyte)(y + 1))))
		{
			current = new SimpleMove(x, y, (sbyte)(x + 2), (sbyte)(y + 1));
			state = 5;
			return true;
		}
		if(state <= 5 && x <= 5 && y >= 1 && (board.Pieces[x + 2, y - 1] == -1 || isWhite == board.IsBlack((sbyte)(x + 2), (sbyte)(y - 1))))
		{
			current = new SimpleMove(x, y, (sbyte)(x + 2), (sbyte)(y - 1));
			state = 6;
			return true;
		}
		if(state <= 6 && x >= 2 && y >= 1 && (board.Pieces[x - 2, y - 1] == -1 || isWhite == board.IsBlack((sbyte)(x - 2), (sbyte)(y - 1))))
		{
			current = new SimpleMove(x, y, (sbyte)(x - 2), (sbyte)(y - 1));
			state = 7;
			return true;
		}
		if(state <= 7 && x >= 2 && y <= 6 && (board.Pieces[x - 2, y + 1] == -1 || isWhite == board.IsBlack((sbyte)(x - 2), (sbyte)(y + 1))))
		{
			current = new SimpleMove(x, y, (sbyte)(x - 2), (sbyte)(y + 1));
			state = 8;
			return true;
		}
		// Reached after jump 8, or when no remaining jump fits.
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return current; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new KnightMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return current; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new KnightMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class BishopMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte startX, startY;
	internal BoardData.Board board;
	internal int state;
	internal BoardData.Move current;
	internal sbyte y, x;
	internal bool isWhite;
	/// <summary>
	/// Square reached on the current diagonal. All four diagonals share it, and it is reset to the
	/// origin whenever a diagonal starts.
	/// </summary>
	internal sbyte tx, ty;
	/// <summary>
	/// Set when that diagonal's last examined square held a piece, so the next call moves on to the
	/// following diagonal.
	/// </summary>
	internal bool downRightBlocked, upRightBlocked, upLeftBlocked, downLeftBlocked;
	
	public void Initialize()
	{}
	
	public BishopMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Four diagonals, each starting from the origin square; state records the diagonal that produced
	/// the last move, and a flag stops the walk after a capture.
	/// </summary>
	public bool MoveNext()
	{
		bool check;
		if(state == 0)
		{
			y = startY;
			x = startX;
			isWhite = board.IsWhite(x, y);
			tx = x;
			ty = y;
			check = true;
		}
		else
			check = state == 1 && !downRightBlocked;
		if(check)
		{
			tx++;
			ty++;
			// tx and ty move before this bound check, so a step off the board yields nothing and
			// control goes on to the next diagonal.
			if(tx <= 7 && ty <= 7)
			{
				downRightBlocked = board.Pieces[tx, ty] != -1;
				if(!downRightBlocked || isWhite == board.IsBlack(tx, ty))
				{
					current = new SimpleMove(x, y, tx, ty);
					state = 1;
					return true;
				}
			}
		}
		// The up-right diagonal raises x and lowers y. Example: a bishop at (2,5) on an empty
		// board yields (3,6) and (4,7), then (3,4), (4,3), (5,2), (6,1) and (7,0).
		if(state <= 1)
		{
			tx = x;
			ty = y;
			check = true;
		}
		else
			check = state == 2 && !upRightBlocked;
		if(check)
		{
			tx++;
			ty--;
			if(tx <= 7 && ty >= 0)
			{
				upRightBlocked = board.Pieces[tx, ty] != -1;
				if(!upRightBlocked || isWhite == board.IsBlack(tx, ty))
				{
					current = new SimpleMove(x, y, tx, ty);
					state = 2;
					return true;
				}
			}
		}
		if(state <= 2)
		{
			tx = x;
			ty = y;
			check = true;
		}
		else
			check = state == 3 && !upLeftBlocked;
		if(check)
		{
			tx--;
			ty--;
			if(tx >= 0 && ty >= 0)
			{
				upLeftBlocked = board.Pieces[tx, ty] != -1;
				if(!upLeftBlocked || isWhite == board.IsBlack(tx, ty))
				{
					current = new SimpleMove(x, y, tx, ty);
					state = 3;
					return true;
				}
			}
		}
		if(state <= 3)
		{
			tx = x;
			ty = y;
			check = true;
		}
		else
			check = !downLeftBlocked;
		if(check)
		{
			tx--;
			ty++;
			if(tx >= 0 && ty <= 7)
			{
				downLeftBlocked = board.Pieces[tx, ty] != -1;
				if(!downLeftBlocked || isWhite == board.IsBlack(tx, ty))
				{
					current = new SimpleMove(x, y, tx, ty);
					state = 4;
					return true;
				}
			}
		}
		// All four diagonals are exhausted.
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return current; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new BishopMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return current; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(state == 0)
			return this;
		var clone = new BishopMoveEnumerator();
		clone.startX = startX;
		clone.startY = startY;
		clone.board = board;
		return clone;
	}
	
	public void Dispose()
	{}
	}
}
