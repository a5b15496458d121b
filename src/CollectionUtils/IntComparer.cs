namespace CollectionUtils
{
    using System.Collections.Generic;

    /// <summary>
    /// Int comparer for a dictionary with int as keys.
    /// </summary>
    public class IntComparer : IEqualityComparer<int>
    {
        #region Methods

        /// <summary>
        /// Instance of this class.
        /// </summary>
        public static readonly IntComparer Instance = new IntComparer();

        /// <summary>
        /// Private, so the shared Instance is the only one. It holds no state and can serve any
        /// number of dictionaries. Each key is its own hash, so distinct keys never share a hash
        /// code.
        /// </summary>
        private IntComparer() { }

        /// <summary>
        /// Determine whether two objects are equal.
        /// </summary>
        /// <param name="x">First object to compare.</param>
        /// <param name="y">Second object to compare.</param>
        /// <returns>If the two objects are equal.</returns>
        public bool Equals(int x, int y)
        { return x == y; }

        /// <summary>
        /// Get the hash code of an object.
        /// </summary>
        /// <param name="obj">Object to get a hash code of.</param>
        /// <returns>A hash code of the object.</returns>
        public int GetHashCode(int obj)
        { return obj; }

        #endregion
    }
}
