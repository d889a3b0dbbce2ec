namespace Helper
{
	public static class DivFnkt
	{
		private static readonly int[] Modulo10Carry = { 0, 9, 4, 6, 8, 2, 7, 1, 3, 5 };

		public static bool IsNumeric(string value)
		{
			double number;
			return double.TryParse(value, out number);
		}

		/// <summary>
		/// Check digit of a string of digits by the recursive modulo 10 method (Swiss payment slips).
		/// </summary>
		public static int modulo10(string digits)
		{
			int carry = 0;
			foreach (char c in digits)
			{
				carry = Modulo10Carry[(carry + (c - '0')) % 10];
			}
			return (10 - carry) % 10;
		}
	}
}
