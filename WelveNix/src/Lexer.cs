namespace WelveNix
{
	// Named by FsmContext (a copy of a JSON parser's internals); JSON parsing itself is LitJson's.
	internal class Lexer
	{
	}
}
