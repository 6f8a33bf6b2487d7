using System.Runtime.CompilerServices;

#if STRONG_NAME
[assembly: InternalsVisibleTo("Models.Cryptography.Tests, PublicKey=002400000480000094000000060200000024000052534131000400000100010029caec21eed2fd9af1239dc22929fc32af43836dd309298cdab34de948f19cee579c6d4d600d4517d72818da980b022f016a1d4e38ea1ee93934b444925c9f927c58a7d115a7c35520ca948cce8be72f93d6579ac3d9cb35c9c66c79312d2829ae4eaac8648de81b4b8457b1403de676165fecf8b868cd2ff561e0012873f")]
#else
[assembly: InternalsVisibleTo("Models.Cryptography.Tests")]
#endif

namespace DeepL.Models.Cryptography
{
    internal class AssemblyInfo
    {
    }
}
