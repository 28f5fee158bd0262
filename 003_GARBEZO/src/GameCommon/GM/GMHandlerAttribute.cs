/*
 * Attribute tagging a GM handler with a menu type, a description and a scope, which is Client
 * unless given; all three are fixed once constructed.
 */
using System;

namespace GameCommon.GM
{
    public class GMHandlerAttribute : Attribute
    {
        public GMMenuType MenuType { get; private set; }
        public GMScopeType Scope { get; private set; }
        public string Detail { get; private set; }

        public GMHandlerAttribute(GMMenuType menuType, string detail, GMScopeType scope = GMScopeType.Client)
        {
            MenuType = menuType;
            Detail = detail;
            Scope = scope;
        }
    }
}
