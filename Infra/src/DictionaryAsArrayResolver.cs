using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace Infra
{
    /// <summary>
    /// Writes and reads dictionaries as arrays of key/value pairs, so keys of any type survive
    /// JSON.
    /// </summary>
    public class DictionaryAsArrayResolver : DefaultContractResolver
    {
        protected override JsonContract CreateContract(Type objectType)
        {
            if (objectType.GetInterfaces().Concat(new[] { objectType })
                          .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
                return base.CreateArrayContract(objectType);
            return base.CreateContract(objectType);
        }
    }
}
