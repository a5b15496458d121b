namespace VelviNia.Analytics.Interfaces
{
    public interface IEventDecorator<T> : IEventDecorator
    {
        /// <summary>
        /// Typed decorator; the non-generic base lets RegisterDecorator accept any decorator.
        /// </summary>
        void Decorate(T eventObject);
    }

    /// <summary>
    /// Any event decorator, whatever event type it decorates.
    /// </summary>
    public interface IEventDecorator
    {
    }
}
