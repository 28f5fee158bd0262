// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.IAuthCallBack, what the game hands SDKAuth's sign-in.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TGS
{
    public interface IAuthCallBack
    {
        /// <summary>The id of the character to sign in with, of those of the account; empty for none.</summary>
        Task<string> FilterCharacter(List<CharacterStruct> characters);
        void OnSuccess(string data);
        void OnCancel();
        void OnFail(SDKAuth.AuthV3CallbackCode code, string message);
    }
}
