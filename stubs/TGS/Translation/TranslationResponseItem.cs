// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.TranslationResponseItem, one language of a translation.
namespace TGS
{
    public class TranslationResponseItem
    {
        public bool suceeded;
        public string sourceLanguage;
        public string soureceText;
        public string destinationLanguage;
        public string destinationText;
    }
}
