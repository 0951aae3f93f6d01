namespace DorreZa.Utils
{
    public static class StringExtension
    {
        /// <summary>
        /// A text worth showing: not null, not empty and not only white space.
        /// </summary>
        public static bool CheckValid(this string str)
        {
            return !string.IsNullOrEmpty(str) && str.Trim().Length > 0;
        }
    }
}
