/*
 * Exercises the board's move generation and play with xunit facts that build positions directly in
 * Board.Pieces, indexed [file, row], where file 0 is A and row 0 is rank 8, so E2 is [4,6]. The
 * helpers clear a start board, list one square's moves as text, and play a move chosen by its text
 * with game-end checks on, so mate, draw and promotion menus surface as exceptions. Test
 * parallelization is switched off for the whole assembly.
 */
using System.Linq;
using BoardData;
using BoardData_implementation______;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chess.Tests
{
	public class BoardTests
	{
		/// <summary>
		/// Only Pieces is wiped, to -1 for empty. Every other field keeps the value GetStartBoard
		/// gave it, so the unmoved-king flags still hold unless a test clears them.
		/// </summary>
		internal static Board EmptyBoard(bool white_move = true)
		{
			var b = Board.GetStartBoard();
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
					b.Pieces[x, y] = -1;
			b.white_move = white_move;
			return b;
		}
		
		internal static string[] Moves(Board b, int x, int y) =>
			b.GetAllMoves((sbyte)x, (sbyte)y).Select(m => m.ToString()).ToArray();
		
		internal static void Play(Board b, string move)
		{
			// First throws when no move in the side's full list has that text. Passing true lets
			// UseOn raise game-ending exceptions such as MateGE.
			b.GetAllMoves().First(m => m.ToString() == move).UseOn(b, true);
		}
		
		[Fact]
		public void StartPositionAndFirstMove()
		{
			var b = Board.GetStartBoard();
			// 20 comes from 16 pawn moves (one or two steps for each of the 8 pawns) plus 2 for
			// each of the 2 knights.
			Assert.Equal(20, b.GetAllMoves().Count());
			Play(b, "E2-E4");
			Assert.Equal(5, b.Pieces[4, 4]);
			Assert.Equal(-1, b.Pieces[4, 6]);
			Assert.False(b.white_move);
			// The double step records its file, E = 4, as the en passant file.
			Assert.Equal((sbyte)4, b.EnPassantFile);
		}
		
		[Fact]
		public void PinnedPieceMayNotLeaveTheLine()
		{
			var b = EmptyBoard();
			b.Pieces[4, 7] = BoardData.BoardData.WKing;
			b.Pieces[4, 6] = BoardData.BoardData.WBishop;
			b.Pieces[4, 0] = BoardData.BoardData.BRook;
			b.Pieces[0, 0] = BoardData.BoardData.BKing;
			Assert.NotEmpty(b.GetAllMoves(4, 6));
			// Rook E8 pins bishop E2 to king E1. The per-square list still holds the bishop's
			// moves, but each fails CompletelyLegal, and the full list leaves them out.
			Assert.All(b.GetAllMoves(4, 6), m => Assert.False(m.CompletelyLegal(b)));
			Assert.DoesNotContain(b.GetAllMoves(), m => m.ToString().StartsWith("E2"));
			Assert.Contains(b.GetAllMoves(), m => m.ToString() == "E1-D1");
		}
		
		[Fact]
		public void CastlingOfferedOnlyOverFreeUnattackedSquares()
		{
			var b = EmptyBoard();
			b.Pieces[4, 7] = BoardData.BoardData.WKing;
			b.Pieces[0, 7] = BoardData.BoardData.WRook;
			b.Pieces[7, 7] = BoardData.BoardData.WRook;
			b.Pieces[4, 0] = BoardData.BoardData.BKing;
			Assert.Contains("0-0", Moves(b, 4, 7));
			Assert.Contains("0-0-0", Moves(b, 4, 7));
			
			// A rook on F8 attacks F1, which the king crosses for 0-0. The queenside path stays
			// untouched.
			b.Pieces[5, 0] = BoardData.BoardData.BRook;
			Assert.DoesNotContain("0-0", Moves(b, 4, 7));
			Assert.Contains("0-0-0", Moves(b, 4, 7));
			
			// A knight on B1 blocks the queenside path, even though the king never crosses B1.
			b.Pieces[1, 7] = BoardData.BoardData.WKnight;
			Assert.DoesNotContain("0-0-0", Moves(b, 4, 7));
			
			b.Pieces[5, 0] = b.Pieces[1, 7] = -1;
			// Once the king is marked as moved, neither castling is offered, even over a clear,
			// unattacked path.
			b.WhiteKingUnmoved = false;
			Assert.DoesNotContain(Moves(b, 4, 7), m => m.StartsWith("0"));
		}
		
		[Fact]
		public void CastlingMovesKingAndRook()
		{
			var b = EmptyBoard();
			b.Pieces[4, 7] = BoardData.BoardData.WKing;
			b.Pieces[7, 7] = BoardData.BoardData.WRook;
			b.Pieces[4, 0] = BoardData.BoardData.BKing;
			Play(b, "0-0");
			Assert.Equal(BoardData.BoardData.WKing, b.Pieces[6, 7]);
			Assert.Equal(BoardData.BoardData.WRook, b.Pieces[5, 7]);
			Assert.Equal(-1, b.Pieces[4, 7]);
			Assert.Equal(-1, b.Pieces[7, 7]);
			Assert.False(b.WhiteKingUnmoved);
			Assert.False(b.white_move);
		}
		
		[Fact]
		public void EnPassantOnlyRightAfterTheDoubleStep()
		{
			var b = EmptyBoard(false);
			b.Pieces[4, 7] = BoardData.BoardData.WKing;
			b.Pieces[4, 0] = BoardData.BoardData.BKing;
			b.Pieces[4, 3] = BoardData.BoardData.WPawn;
			b.Pieces[3, 1] = BoardData.BoardData.BPawn;
			Play(b, "D7-D5");
			Assert.Contains("E5-D6 e.p.", Moves(b, 4, 3));
			
			// Checking on a copy, after one move by each side, shows that the capture lapses,
			// while b keeps the fresh double step.
			var later = b.Copy();
			Play(later, "E1-D1");
			Play(later, "E8-D8");
			Assert.DoesNotContain(Moves(later, 4, 3), m => m.EndsWith("e.p."));
			
			// The capturing pawn lands on D6, and the passed pawn on D5 is removed.
			Play(b, "E5-D6 e.p.");
			Assert.Equal(BoardData.BoardData.WPawn, b.Pieces[3, 2]);
			Assert.Equal(-1, b.Pieces[3, 3]);
			Assert.Equal(-1, b.Pieces[4, 3]);
		}
		
		[Fact]
		public void PawnOnLastRowOffersFourPromotions()
		{
			var b = EmptyBoard();
			b.Pieces[4, 7] = BoardData.BoardData.WKing;
			b.Pieces[7, 3] = BoardData.BoardData.BKing;
			b.Pieces[0, 0] = BoardData.BoardData.WPawn;
			// A pawn already standing on row 0 yields only Promotion moves, one per piece. Sorting
			// the texts makes the check independent of generation order.
			var moves = b.GetAllMoves(0, 0).ToList();
			Assert.All(moves, m => Assert.IsType<Promotion>(m));
			Assert.Equal(new[] { "A8=B", "A8=N", "A8=Q", "A8=R" }, moves.Select(m => m.ToString()).OrderBy(s => s));
			Play(b, "A8=Q");
			Assert.Equal(BoardData.BoardData.WQueen, b.Pieces[0, 0]);
			Assert.False(b.white_move);
		}
		
		[Fact]
		public void WhiteKingStepsAndCaptures()
		{
			var b = EmptyBoard();
			b.Pieces[4, 4] = BoardData.BoardData.WKing;
			b.Pieces[3, 3] = BoardData.BoardData.BKnight;
			b.Pieces[5, 4] = BoardData.BoardData.WPawn;
			b.Pieces[7, 0] = BoardData.BoardData.BKing;
			var moves = Moves(b, 4, 4);
			Assert.Contains("E4-D5", moves);
			Assert.Contains("E4-D4", moves);
			// F4 holds a white pawn, so it is neither a step nor a capture.
			Assert.DoesNotContain("E4-F4", moves);
			Play(b, "E4-D5");
			Assert.Equal(BoardData.BoardData.WKing, b.Pieces[3, 3]);
		}
		
		[Fact]
		public void MateAndStalemateEndTheGame()
		{
			var b = Board.GetStartBoard();
			Play(b, "F2-F3");
			Play(b, "E7-E5");
			Play(b, "G2-G4");
			// In fool's mate, black's queen move raises MateGE with white_won false.
			Assert.False(Assert.Throws<MateGE>(() => Play(b, "D8-H4")).white_won);
			
			var s = EmptyBoard();
			s.Pieces[0, 0] = BoardData.BoardData.BKing;
			s.Pieces[1, 2] = BoardData.BoardData.WKing;
			s.Pieces[2, 3] = BoardData.BoardData.WQueen;
			s.BlackKingUnmoved = false;
			// Queen C5-C7 leaves black king A8 with no legal move and not in check, which raises
			// DrawGE.
			Assert.Throws<DrawGE>(() => Play(s, "C5-C7"));
		}
	}
}
