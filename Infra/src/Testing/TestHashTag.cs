using Infra.DatabaseObjects;

namespace Infra.Testing
{
    /// <summary>
    /// A hashtag that tests can be tagged and searched with.
    /// </summary>
    public class TestHashTag : TestHashTagBase
    {
    }
}
