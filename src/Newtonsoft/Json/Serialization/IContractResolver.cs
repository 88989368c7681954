using System;

namespace Newtonsoft.Json.Serialization
{
    /// <summary>
    /// Maps a .NET type to the contract that drives its serialization; called once per type being
    /// handled.
    /// </summary>
    public interface IContractResolver
    {
        /// <summary>
        /// Resolves the contract for a given type.
        /// </summary>
        /// <param name="type">The type to resolve a contract for.</param>
        /// <returns>The contract for a given type.</returns>
        JsonContract ResolveContract(Type type);
    }
}
