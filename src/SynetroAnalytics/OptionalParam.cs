namespace SynetroAnalytics
{
    /// <summary>
    /// An event parameter that is left out while unset or null.
    /// </summary>
    public class OptionalParam<T>
    {
        public OptionalParam(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public static implicit operator OptionalParam<T>(T value)
        {
            return new OptionalParam<T>(value);
        }
    }
}
