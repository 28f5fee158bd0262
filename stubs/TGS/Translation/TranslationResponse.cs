// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.TranslationResponse, how the translation service answers.
using System.Collections.Generic;

namespace TGS
{
    public delegate void TranslationResponse(bool requested, List<TranslationResponseItem> responseList);
}
