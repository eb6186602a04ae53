/*
 * Reports JSON input errors: internal constructors build the message from an offending parser
 * token or character code, while public ones take caller text, each optionally wrapping an inner
 * exception.
 */
using System;

namespace WelveNix
{
	public class JsonException : ApplicationException
	{
		public JsonException()
		{
		}
		
		internal JsonException(ParserToken token)
			: base(String.Format("Invalid token '{0}' in input string", token))
		{
		}
		
		internal JsonException(ParserToken token, Exception inner_exception)
			: base(String.Format("Invalid token '{0}' in input string", token), inner_exception)
		{
		}
		
		/// <summary>
		/// The code is cast to char so the message shows the character itself, e.g. 65 appears as
		/// 'A'.
		/// </summary>
		internal JsonException(int c)
			: base(String.Format("Invalid character '{0}' in input string", (char)c))
		{
		}
		
		internal JsonException(int c, Exception inner_exception)
			: base(String.Format("Invalid character '{0}' in input string", (char)c), inner_exception)
		{
		}
		
		public JsonException(string message)
			: base(message)
		{
		}
		
		public JsonException(string message, Exception inner_exception)
			: base(message, inner_exception)
		{
		}
	}
}
