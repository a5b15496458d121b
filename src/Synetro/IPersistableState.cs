using UnityEngine;

namespace Synetro
{
    /// <summary>
    /// T is the concrete state type, so merges receive typed newest and last states.
    /// </summary>
    public interface IPersistableState<T> : IPersistableState
    {
        /// <summary>
        /// Set the new fields.
        /// 
        /// The last state is needed, due to, 
        /// for most of the apps we need to do: 
        /// if( newest.field == null )
        /// newest.field = last.field;
        /// 
        /// Some times, we need the last state in order to merge 2
        /// mutable fields properly.
        /// </summary>
        void MergeFromOther(T newest, T last);
    }

    /// <summary>
    /// Marks a state kept in the persisted user settings.
    /// </summary>
    public interface IPersistableState
    {
    }
}
