namespace WelveNix
{
	public static class MathUtil
	{
		static System.Random random = new System.Random();
		
		// min and max both included
		public static int GenerateRandomNumberWithRange(int min, int max)
		{
			return random.Next(min, max + 1);
		}
	}
}
