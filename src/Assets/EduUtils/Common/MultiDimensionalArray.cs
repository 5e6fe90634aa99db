using System;

namespace EduUtils.Common
{
    /// <summary>
    /// One serializable row of a two-dimensional array.
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] items;

        public MultiDimensionalArray(int size)
        {
            items = new T[size];
        }

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }
    }
}
