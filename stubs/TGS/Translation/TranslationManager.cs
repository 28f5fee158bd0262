// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.TranslationManager. There is no translation service
// here: every request is answered as not requested.
using Cysharp.Threading.Tasks;

namespace TGS
{
    public class TranslationManager
    {
        public static TranslationManager Instance { get; } = new TranslationManager();

        public void Request(TranslationRequest request, TranslationResponse response)
        {
            AnswerAsync(response).Forget();
        }

        static async UniTaskVoid AnswerAsync(TranslationResponse response)
        {
            await UniTask.Yield();
            response?.Invoke(false, null);
        }
    }
}
