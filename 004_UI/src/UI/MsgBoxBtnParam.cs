/*
 * Data for message box buttons. The base holds a callback taking an object, its argument, and a
 * triggered flag that the popup resets on show and sets on click. The color and gem variants have
 * private constructors and are built by factories that wrap a parameterless Action and ignore
 * param. The Cancel and Sure factories supply fixed text strings. The purchase variant carries
 * only gift and player ids and sets no callback.
 */
using System;

namespace UI
{
    public class MsgBoxBtnParam
    {
        protected Action<object> func;

        public object param = null;
        public bool triggered = false;
        
        /// <summary>
        /// A null callback is ignored, as on a purchase param.
        /// </summary>
        public void Invoke()
        {
            func?.Invoke(param);
        }
    }

    public class MsgBoxColorBtnParam : MsgBoxBtnParam
    {
        public string str;
        public ButtonColorEnum colorEnum;
        
        private MsgBoxColorBtnParam() {}
        
        public static MsgBoxColorBtnParam Create(string str, ButtonColorEnum color, Action action)
        {
            return new()
            {
                str = str,
                colorEnum = color,
                func = _ => action?.Invoke(),
            };
        }
        
        public static MsgBoxColorBtnParam CreateBlue(string str, Action action)
        {
            return Create(str, ButtonColorEnum.Blue, action);
        }
        
        public static MsgBoxColorBtnParam CreateRed(string str, Action action)
        {
            return Create(str, ButtonColorEnum.Red, action);
        }
        
        public static MsgBoxColorBtnParam CreateGreen(string str, Action action)
        {
            return Create(str, ButtonColorEnum.Green, action);
        }
        
        public static MsgBoxColorBtnParam CreateCancel(Action action, ButtonColorEnum color = ButtonColorEnum.Red)
        {
            return Create("Text_Cancel", color, action);
        }
        
        public static MsgBoxColorBtnParam CreateSure(Action action, ButtonColorEnum color = ButtonColorEnum.Green)
        {
            return Create("Text_Brn_Confirm", color, action);
        }
    }
    
    public class MsgBoxGemBtnParam : MsgBoxBtnParam
    {
        public string str;
        public int gemNum;
        
        private MsgBoxGemBtnParam() {}
        
        public static MsgBoxGemBtnParam Create(string str, int gemNum, Action action)
        {
            return new()
            {
                str = str,
                gemNum = gemNum,
                func = _ => action?.Invoke(),
            };
        }
        
        public static MsgBoxGemBtnParam CreateSure(int gemNum, Action action)
        {
            return Create("Text_Brn_Confirm", gemNum, action);
        }
    }
    
    public class MsgBoxPurchaseBtnParam : MsgBoxBtnParam
    {
        public int giftID;
        public long beGiftPlayerID;

        public static MsgBoxPurchaseBtnParam Create(int giftID, long beGiftPlayerID)
        {
            return new()
            {
                giftID = giftID,
                beGiftPlayerID = beGiftPlayerID,
            };
        }
    }
}
