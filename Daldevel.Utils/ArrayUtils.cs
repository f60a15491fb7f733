using System;

namespace Daldevel.Utils
{
    public static class ArrayUtils
    {
        public static bool IsNullOrEmpty(Array array)
        {
            return array == null || array.Length == 0;
        }

        public static void ForEach<T>(this T[] array, Action<T> action)
        {
            Array.ForEach(array, action);
        }
    }
}
