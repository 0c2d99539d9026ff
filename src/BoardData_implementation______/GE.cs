using System;

namespace BoardData_implementation______
{
	/// <summary>
	/// Ends the game: white_won tells which side gave mate.
	/// </summary>
	public class MateGE : Exception
	{
		public bool white_won;
		
		public MateGE(bool white_won)
		{
			this.white_won = white_won;
		}
	}
	
	/// <summary>
	/// Ends the game in a draw.
	/// </summary>
	public class DrawGE : Exception
	{
	}
	
	/// <summary>
	/// Asks for the piece a pawn on its last row becomes.
	/// </summary>
	public class MenuGE : Exception
	{
		public bool is_white;
		
		public MenuGE(bool is_white)
		{
			this.is_white = is_white;
		}
	}
	
	/// <summary>
	/// A pawn's step onto its last row; played with look_for_GE it throws its menu instead of
	/// finishing the move.
	/// </summary>
	public class PromotionSimpleMove : SimpleMove
	{
		internal MenuGE menu;
		
		public PromotionSimpleMove(sbyte fx, sbyte fy, sbyte tx, sbyte ty, MenuGE menu) : base(fx, fy, tx, ty)
		{
			this.menu = menu;
		}
		
		internal override void UseOn(BoardData.Board b, bool look_for_GE)
		{
			base.UseOn(b, false);
			if (look_for_GE)
				throw menu;
		}
	}
}
