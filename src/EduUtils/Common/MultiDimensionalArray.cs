using System;

namespace EduUtils.Common
{
    /// <summary>A row of a grid, serializable where a T[][] is not.</summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get => elements[index];
            set => elements[index] = value;
        }
    }
}
