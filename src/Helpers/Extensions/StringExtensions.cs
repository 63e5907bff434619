namespace TelleBex.Helpers.Extensions
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Null or empty input gives an empty string. Only the first character changes, using the
        /// current culture's upper-casing.
        /// </summary>
        public static string MakeFirstLetterUppercase(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }


            var ch = s.ToCharArray();
            ch[0] = char.ToUpper(ch[0]);

            return new string(ch);
        }

        /// <summary>
        /// Empty entries are kept: "a,,b" on "," gives ["a","","b"].
        /// SplitStringAndRemoveEmptyElements drops them.
        /// </summary>
        public static string[] Split(this string s, string split) => 
            s.Split(new[] { split }, System.StringSplitOptions.None); // Splits without removing the extra string chars

        /// <summary>
        /// string.Format with this string as the format.
        /// </summary>
        public static string Format(this string s, params object[] args) => string.Format(s, args);
    }
}
