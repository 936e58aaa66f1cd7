using System;

namespace Common
{
    public static class Extensions
    {
        /// <summary>
        /// True only for true; false and null give false.
        /// </summary>
        public static bool IsTrue(this bool? value)
        {
            return value == true;
        }

        /// <summary>
        /// The time to the second, for example "2013-03-05 00:02:07".
        /// </summary>
        public static string SecString(this DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
