namespace WelveNix
{
	// Named by JsonException (a copy of a JSON parser's internals); JSON parsing itself is LitJson's.
	internal enum ParserToken
	{
	}
}
