/*
 * Runs a console chess game. Main sets up a 14×10 console, starts a background thread that moves a
 * cursor across the 8×8 board from held keys, and redraws the board every 20 ms. Each new Enter
 * press goes to OnEnter, which either selects a piece of the side to move or plays the selected
 * piece's legal move whose coloured tiles include the cursor square. The game ends when MateGE or
 * DrawGE reaches Main, which then prints the score and waits for Enter. The cursor and selection
 * are static fields shared by the cursor thread and the main loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace GData_implementation______
{
	[EntryMarker]
	public class GData_implementation______
	{
		public const ConsoleColor FrameColor = ConsoleColor.DarkGray;
		public const ConsoleColor WhitePieceColor = ConsoleColor.White;
		public const ConsoleColor BlackPieceColor = ConsoleColor.Black;
		public const ConsoleColor CursorColor = ConsoleColor.Cyan;
		public const ConsoleColor BackgroundColor = ConsoleColor.Gray;
		
		public static int CursorX = 0, CursorY = 0;
		/// <summary>
		/// True while a movement key was down on the previous poll, so a held key moves the cursor
		/// only once.
		/// </summary>
		public static bool last_tick_pressed = false;
		/// <summary>
		/// Callers treat bit 7 of the returned byte as "key is down".
		/// </summary>
		[DllImport("User32.dll")]
		public static extern Byte GetKeyState(Byte nVirtKey);
		
		public static ConsoleColor GetColorFromCTId(BoardData.Board b, Tuple<int, int, byte> CTId)
		{
			// null gives gray, and an Item3 outside 1–4 keeps default(ConsoleColor), which is
			// Black. For 1, the colour depends on whether the tile's square holds a piece.
			ConsoleColor result = default(ConsoleColor);
			if(CTId == null)
				result = ConsoleColor.Gray;
			else
				switch(CTId.Item3)
				{
					case 1:
						result = b.Pieces[CTId.Item1, CTId.Item2] != -1?ConsoleColor.Red:ConsoleColor.Green;
						break;
					case 2:
						result = ConsoleColor.Red;
						break;
					case 3:
						result = ConsoleColor.Magenta;
						break;
					case 4:
						result = ConsoleColor.Yellow;
						break;
				}
			return result;
		}
		
		public static System.Collections.Generic.IEnumerable<Tuple<int, int, byte>> GetColoredTiles(BoardData.Move move)
		{return move.GetAllColoredTiles();}
		
		public static void CursorControl()
		{
			// Runs forever on its own thread. Codes 37–40 are the arrow keys and 65, 87, 68 and 83
			// are A, W, D and S. While any of them is still held from the last poll, the loop only
			// waits.
			while(true)
			{
				if(last_tick_pressed)
				{
					last_tick_pressed = (GetKeyState(37) >> 7 == 1 || GetKeyState(38) >> 7 == 1 || GetKeyState(39) >> 7 == 1 || GetKeyState(40) >> 7 == 1 || GetKeyState(65) >> 7 == 1 || GetKeyState(87) >> 7 == 1 || GetKeyState(68) >> 7 == 1 || GetKeyState(83) >> 7 == 1);
					System.Threading.Thread.Sleep(1);
				}
				else
				{
					PABCSystem.PABCSystem.Log(PABCSystem_implementation______.PABCSystem_implementation______.op_Implicit(System.Tuple.Create(CursorX, CursorY)));
					if(GetKeyState(37) >> 7 == 1 || GetKeyState(65) >> 7 == 1) CursorX--;
					if(GetKeyState(38) >> 7 == 1 || GetKeyState(87) >> 7 == 1) CursorY--;
					if(GetKeyState(39) >> 7 == 1 || GetKeyState(68) >> 7 == 1) CursorX++;
					if(GetKeyState(40) >> 7 == 1 || GetKeyState(83) >> 7 == 1) CursorY++;
					// Clamping to 0..7 leaves the cursor in place when a key pushes it against an
					// edge.
					if(CursorX < 0) CursorX = 0;
					if(CursorY < 0) CursorY = 0;
					if(CursorX > 7) CursorX = 7;
					if(CursorY > 7) CursorY = 7;
					last_tick_pressed = (GetKeyState(37) >> 7 == 1 || GetKeyState(38) >> 7 == 1 || GetKeyState(39) >> 7 == 1 || GetKeyState(40) >> 7 == 1 || GetKeyState(65) >> 7 == 1 || GetKeyState(87) >> 7 == 1 || GetKeyState(68) >> 7 == 1 || GetKeyState(83) >> 7 == 1);
					System.Threading.Thread.Sleep(1);
				}
			}
		}
		
		public static void InitializeConsole()
		{
			Console.CursorVisible = false;
			Console.SetWindowSize(14, 10);
			// Setting the buffer size is not supported on Unix consoles under .NET, so the call is
			// skipped there.
			if (Environment.OSVersion.Platform != PlatformID.Unix)
				Console.SetBufferSize(14, 10);
			Console.BackgroundColor = BackgroundColor;
			Console.Clear();
			// The cursor thread never ends on its own, which is why Main leaves through
			// Environment.Exit.
			new System.Threading.Thread(CursorControl).Start();
		}
		
		/// <summary>
		/// SelectedX == -1 means nothing is selected; SelectedY matters only when SelectedX is set.
		/// </summary>
		public static int SelectedX = -1, SelectedY = -1;
		public static bool last_enter_pressed = false;
		
		/// <summary>
		/// True once for each press of Enter, the way CursorControl counts the arrows.
		/// </summary>
		public static bool EnterPressed()
		{
			var pressed = GetKeyState(13) >> 7 == 1;
			var result = pressed && !last_enter_pressed;
			last_enter_pressed = pressed;
			return result;
		}
		
		/// <summary>
		/// Plays the selected piece's legal move that marks the cursor square, or else selects the
		/// piece of the side to move under the cursor; the four promotions of a pawn wait for the
		/// Q, R, B or N key.
		/// </summary>
		public static void OnEnter(BoardData.Board b)
		{
			// Empty when nothing is selected; otherwise the selected piece's moves that pass
			// CompletelyLegal and colour the cursor square.
			var moves = SelectedX == -1 ? new List<BoardData.Move>() :
				(from m in b.GetAllMoves((sbyte)SelectedX, (sbyte)SelectedY)
				 where m.CompletelyLegal(b) && GetColoredTiles(m).Any(t => t.Item1 == CursorX && t.Item2 == CursorY)
				 select m).ToList();
			if (moves.Count > 0)
			{
				SelectedX = -1;
				// A non-promotion move is taken at once. If every match is a promotion, the loop
				// polls every 10 ms until the key named by the last character of some move's
				// ToString is down, and it does not return before then.
				var move = moves.FirstOrDefault(m => !(m is BoardData_implementation______.Promotion));
				while (move == null)
				{
					move = moves.FirstOrDefault(m => GetKeyState((byte)m.ToString().Last()) >> 7 == 1);
					PABCSystem.PABCSystem.Sleep(10);
				}
				BoardData.BoardData.Log(move);
				move.UseOn(b, true);
			}
			else if (b.Pieces[CursorX, CursorY] != -1 && b.IsWhite((sbyte)CursorX, (sbyte)CursorY) == b.white_move)
			{
				SelectedX = CursorX;
				SelectedY = CursorY;
			}
			else
				SelectedX = -1;
		}
		
		public static void Main()
		{
			PABCSystem_implementation______.PABCSystem_implementation______.__InitModule();
			PABCExtensions_implementation______.PABCExtensions_implementation______.InitializeModule();
			BoardData_implementation______.BoardData_implementation______.DeleteLogFiles();
			InitializeConsole();
			var board = BoardData.Board.GetStartBoard();
			string result;
			try
			{
				// The loop has no exit condition; it ends only when MateGE or DrawGE comes out of
				// the calls inside it.
				while (true)
				{
					GData.GData.DrawBoard(board);
					PABCSystem.PABCSystem.Sleep(20);
					if (EnterPressed())
						OnEnter(board);
				}
			}
			catch (BoardData_implementation______.MateGE e)
			{
				result = e.white_won ? "1-0" : "0-1";
			}
			catch (BoardData_implementation______.DrawGE)
			{
				result = "1/2";
			}
			catch (Exception e)
			{
				// Any other exception is written to the error log, and the process exits with code
				// 1, which also stops the cursor thread.
				new BoardData_implementation______.ErrorLogger(new object[] { e }).WriteErrorLog();
				Environment.Exit(1);
				return;
			}
			// Redraws the final position, then writes "1-0", "0-1" or "1/2" at column 11 of row 0.
			GData.GData.DrawBoard(board);
			Console.SetCursorPosition(11, 0);
			Console.BackgroundColor = BackgroundColor;
			Console.Write(result);
			// Waits for a fresh Enter press before shutting down.
			while (!EnterPressed())
				PABCSystem.PABCSystem.Sleep(20);
			PABCSystem_implementation______.PABCSystem_implementation______.FinalizeModule();
			Environment.Exit(0);
		}
	}
	
	public class EntryMarkerAttribute : System.Attribute {public EntryMarkerAttribute() {}}
	
	public class RowMarker
	{
		public int y;
	}
	public class CellLocator
	{
		public RowMarker Row;
		public int x;
		/// <summary>
		/// True when the tuple's first two items equal x and Row.y; Row must be set first.
		/// </summary>
		public bool contains_Pred(Tuple<int, int, byte> a) => (a.Item1 == x && a.Item2 == Row.y);
	}
}
