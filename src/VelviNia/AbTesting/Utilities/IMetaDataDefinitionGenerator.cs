/*
 * Produces a string definition for a metadata type bounded by AbTestMetaData.
 */
using VelviNia.AbTesting.Handling;

namespace VelviNia.AbTesting.Utilities 
{
	public interface IMetaDataDefinitionGenerator {
		string GetDefinition<T>() where T : AbTestMetaData;
	}
}
