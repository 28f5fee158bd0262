// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.TranslationRequest, a text to translate.
using System.Collections.Generic;

namespace TGS
{
    public class TranslationRequest
    {
        public string sourceText;
        public List<string> destinationLanguages;
    }
}
