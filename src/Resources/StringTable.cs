/*
 * Every getter returns a fixed string built by Placeholder from the getter's own number. No two
 * numbers repeat, so each getter's value differs from every other's. This lets callers use several
 * of them as separate dictionary keys; for example, GetString25, 26 and 27 make three distinct
 * entries. Each call builds a new string with equal contents, so comparisons must be by value, as
 * C# string equality and Dictionary keys already do.
 */
namespace Ace.Resources
{
    /// <summary>
    /// A placeholder: the table that hides this module's strings is not part of the module. Each
    /// getter gives a distinct placeholder made from its own number, never the hidden text.
    /// </summary>
    public static class StringTable
    {
        /// <summary>
        /// Joins the prefix with the int's decimal digits. For these positive numbers the digits
        /// are plain, with no sign or padding.
        /// </summary>
        private static string Placeholder(int number)
        {
            return "StringTable#" + number;
        }

        /// <summary>
        /// The 08 in the name is passed as the int 8, so the result is "StringTable#8", not
        /// "StringTable#08".
        /// </summary>
        public static string GetString08()
        {
            return Placeholder(8);
        }

        public static string GetString23()
        {
            return Placeholder(23);
        }

        public static string GetString24()
        {
            return Placeholder(24);
        }

        public static string GetString25()
        {
            return Placeholder(25);
        }

        public static string GetString26()
        {
            return Placeholder(26);
        }

        public static string GetString27()
        {
            return Placeholder(27);
        }

        public static string GetString28()
        {
            return Placeholder(28);
        }

        public static string GetString29()
        {
            return Placeholder(29);
        }

        public static string GetString30()
        {
            return Placeholder(30);
        }

        public static string GetString31()
        {
            return Placeholder(31);
        }

        public static string GetString32()
        {
            return Placeholder(32);
        }

        public static string GetString33()
        {
            return Placeholder(33);
        }

        public static string GetString34()
        {
            return Placeholder(34);
        }

        public static string GetString35()
        {
            return Placeholder(35);
        }

        public static string GetString36()
        {
            return Placeholder(36);
        }

        public static string GetString37()
        {
            return Placeholder(37);
        }

        public static string GetString38()
        {
            return Placeholder(38);
        }

        public static string GetString39()
        {
            return Placeholder(39);
        }

        public static string GetString40()
        {
            return Placeholder(40);
        }
    }
}
