namespace Quaranor.Core
{
    /// <summary>
    /// Combines hashes in order: Hasher.Start.Add(a).Add(b) gives an int. Null-safe, and as
    /// stable as <see cref="Objects.GetHashCode(object[])"/>.
    /// </summary>
    public readonly struct Hasher
    {
        private readonly int _hash;

        private Hasher(int hash)
        {
            _hash = hash;
        }

        public static Hasher Start => new Hasher(17);

        public Hasher Add<T>(T value) => new Hasher(unchecked(_hash * 31 + Objects.HashOf(value)));

        public static implicit operator int(Hasher hasher) => hasher._hash;
    }
}
