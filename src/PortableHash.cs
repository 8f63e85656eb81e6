namespace SampleServiceNamespace
{
    /// <summary>
    /// Hash of a project name that every service call carries. Unlike string.GetHashCode it is
    /// the same in every process and on every machine (32-bit FNV-1a over the UTF-16 chars).
    /// </summary>
    public static class PortableHash
    {
        public static int GetHash(string text)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }
    }
}
