/*
 * Base for an AB test definition. A subclass supplies the version, display name and conversion
 * description, and T names its metadata type. The type id, which is matched against a test's
 * DefinitionHash, is the lowercase hex SHA-256 of version, display name and the generated
 * definition of T, concatenated. The id is built on first request and cached for the life of the
 * instance.
 */
namespace VelviNia.AbTesting.Handling
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using VelviNia.AbTesting.Utilities;

    public abstract class AbTestDefinition<T> : IAbTestDefinition
        where T : AbTestMetaData
    {
        private readonly IMetaDataDefinitionGenerator definitionGenerator;

        /// <summary>
        /// Cached type id; null until GetTypeId is first called.
        /// </summary>
        private string typeId;

        public abstract string GetConversionDescription();


        public abstract int GetVersion();


        public abstract string GetDisplayName();

        protected AbTestDefinition(IMetaDataDefinitionGenerator definitionGenerator)
        {
            this.definitionGenerator = definitionGenerator;
        }

        public Type GetMetaDataType()
        {
            return typeof(T);
        }

        public string GetTypeId()
        {
            return BuildTypeId();
        }

        private string BuildTypeId()
        {
            // Once built, the cached id is returned as is, so later changes in what GetVersion,
            // GetDisplayName or the generator return no longer alter it.
            if (!string.IsNullOrEmpty(typeId))
            {
                return typeId;
            }

            var sb = new StringBuilder();
            // The parts are joined with no separator: version 3 and name "Shop" give "3Shop"
            // followed by the generated definition text.
            sb.Append(GetVersion());
            sb.Append(GetDisplayName());
            sb.Append(definitionGenerator.GetDefinition<T>());

            var source = sb.ToString();
            typeId = GetSha256Hash(source);
            return typeId;
        }



        private static string GetSha256Hash(string input)

        {

            byte[] hashBytes;
            using (SHA256 sha256 = SHA256.Create())
            {
                hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
            }
            // A SHA-256 digest is 32 bytes, and "x2" writes each byte as two lowercase hex digits,
            // so the id is always 64 characters.
            var sb = new StringBuilder(hashBytes.Length * 2);

            foreach (byte b in hashBytes)
            {
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
