/*
 * Empty base class that every AB test metadata type T must derive from.
 */
namespace VelviNia.AbTesting.Handling
{
    public class AbTestMetaData
    {
        public AbTestMetaData()
        {
        }
    }
}
