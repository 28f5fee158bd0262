/*
 * Marks a chat row as Message, which is 0 and the default, or as Time, which is 1.
 */
using Framework;
using GameCommon;
using MongoDB.Bson;
using TGS.Chat;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using Utils;
using Render.Scene;

namespace UI{
    public enum ChatShowDataType
    {
	    Message,
        Time,
    }
}
