using System;

namespace VelviNia.AbTesting.Handling
{
    /// <summary>
    /// Contains relevant data, for each AbTest.
    /// Intended to be used for conversion experiments.
    /// </summary>
    public interface IAbTestDefinition
    {
        /// <summary>
        /// The type of the A/B test which the IAbTestListener handles
        /// </summary>
        /// <returns>The type id.</returns>
        string GetTypeId();

        /// <summary>
        /// Used for version handling
        /// </summary>
        /// <returns>The version.</returns>
        int GetVersion();
        /// <summary>
        /// Returns the display name of the AbTest.
        /// </summary>
        /// <returns>The display name.</returns>
        string GetDisplayName();
        /// <summary>
        /// Gets the type of the meta data.
        /// </summary>
        /// <returns>The meta data type.</returns>
        Type GetMetaDataType();

        /// <summary>
        /// Gets the conversion description.
        /// </summary>
        /// <returns>The conversion description.</returns>
        string GetConversionDescription();
    }
}
