/*
 * Carries a Lexer plus a return flag, next-state and stacked-state numbers.
 */
namespace WelveNix
{
	internal class FsmContext
	{
		public bool  Return;
		public int   NextState;
		public Lexer L;
		public int   StateStack;
	}
}
