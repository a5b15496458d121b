namespace SynetroAnalytics
{
    /// <summary>
    /// An event parameter that is always sent.
    /// </summary>
    public class RequiredParam<T>
    {
        public RequiredParam(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public static implicit operator RequiredParam<T>(T value)
        {
            return new RequiredParam<T>(value);
        }
    }
}
