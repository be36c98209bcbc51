/*
 * Holds a name and a hash value, and gives each instance a new random Guid as its Id.
 */
namespace Infra.DatabaseObjects
{
    public class HashStruct
    {
        public System.Guid Id { get; set; }

        public string Name { get; set; }

        public string Hash { get; set; }

        public HashStruct()
        {
            Id = System.Guid.NewGuid();
        }
    }
}
