using Developer;
using Foundation;
using Framework;
using Framework.FPS;
using Framework.Google;
using Framework.Sound;
using Framework.StringTranslate;
using Framework.Text;
using Framework.Timer;
using GameCommon;
using MongoDB.Bson;
using TGS.Chat;
using TMPro;
using UI.CityCommon;
using UI.Mail;
using UI.Union;
using UIExpression;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.DataModel;
using Utils;
using Utils.CustomComponent;
using Utils.ExtendedButton;
using Utils.FunctionHelper;
using Utils.MapWord;
using Utils.Translator;
using Render.Scene;

namespace UI{
    /// <summary>
    /// Tells a message row apart from a time separator row.
    /// </summary>
    public enum ChatShowDataType
    {
	    Message,
        Time,
    }
}
