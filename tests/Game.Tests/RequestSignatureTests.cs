using encode;
using Xunit;

namespace Game.Tests
{
    // encodeClient: the checksum the client adds to value-bearing requests (guild gold, gems, market...).
    public class RequestSignatureTests
    {
        [Fact]
        public void CreateEncodeAddsTheKeyHashToTheValues()
        {
            // hash("ab") = 'a'*1 + 'b'*2 = 293; the permutation table is the identity, so 293 + 5 stays as it is.
            Assert.Equal(298, new CEncryption().createEncode("ab", 5));
        }
    }
}
