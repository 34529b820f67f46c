namespace Galvolix.CommonUtilities.Extension
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Casts obj to T; throws InvalidCastException when obj is not a T. Null stays null.
        /// </summary>
        public static T AsType<T>(this object obj)
        {
            return (T)obj;
        }
    }
}
