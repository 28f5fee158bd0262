/*
 * Extension methods that register tab callbacks on a TabGroupController and down its childCtrl
 * chain. The params overloads hand the callback at position i to the controller i levels deep.
 * They skip null entries and stop when either the callbacks or the chain run out. The
 * single-callback overloads register on the top controller only and ignore a null controller or a
 * null callback.
 */
namespace UI
{
    public static class TabControllerHelper
    {
        /// <summary>
        /// func1 goes on main and func2 only on its direct child; a missing child skips func2, and
        /// a null main does nothing.
        /// </summary>
        public static void AddRefreshBarEvent<T1, T2>(
            this TabGroupController   main, 
            System.Action<int, T1> func1,
            System.Action<int, T2> func2)
            where T1 : UIWidget, new()
            where T2 : UIWidget, new()
        {
            if (main == null) return;
            main.AddRefreshBarEvent(func1);
            if (main.childCtrl != null)
            {
                main.childCtrl.AddRefreshBarEvent(func2);
            }
        }

        public static void AddAnyButtonClickEvent(this TabGroupController main, System.Action<int> action)
        {
            if (main == null || action == null)
                return;
            main.AddAnyButtonClickEvent(action);
        }

        /// <summary>
        /// A call with one delegate binds to the single-delegate overload, because C# prefers a
        /// normal-form match to a params expansion; this one runs for two or more delegates or an
        /// explicit array.
        /// </summary>
        public static void AddAnyButtonClickEvent(this TabGroupController main, params System.Action<int>[] actions)
        {
            AddAnyButtonClickEventImpl(main, actions);
        }

        static void AddAnyButtonClickEventImpl(TabGroupController tabGroupController,
            System.Collections.Generic.IReadOnlyList<System.Action<int>> actions)
        {
            if (actions == null || actions.Count <= 0)
                return;
            var tabGroup = tabGroupController;
            // Example: actions {a, null, c} on main, child and grandchild register a on main,
            // nothing on the child and c on the grandchild.
            for (var i = 0; tabGroup != null && i < actions.Count; i++, tabGroup = tabGroup.childCtrl)
            {
                var action = actions[i];
                if (action == null) continue;
                tabGroup.AddAnyButtonClickEvent(action);
            }
        }

        public static void AddAnyButtonCheckEvent(this TabGroupController main, ButtonStyle style, System.Func<System.Collections.Generic.List<int>, bool, bool> func)
        {
            if (main == null || func == null)
                return;
            main.AddStyleEvent(style, func);
        }
        public static void AddAnyButtonCheckEvent(this TabGroupController main, ButtonStyle style, params System.Func<System.Collections.Generic.List<int>, bool, bool>[] funcs)
        {
            AddAnyButtonCheckEventImpl(main, style, funcs);
        }

        static void AddAnyButtonCheckEventImpl(TabGroupController tabGroupController, ButtonStyle style, System.Collections.Generic.IReadOnlyList<System.Func<System.Collections.Generic.List<int>, bool, bool>> funcs)
        {
            if (funcs == null || funcs.Count <= 0)
                return;
            var tabGroup = tabGroupController;
            // Same walk as the click version; each check is added with AddStyleEvent's path form,
            // appended after that level's existing checks.
            for (var i = 0; tabGroup != null && i < funcs.Count; i++, tabGroup = tabGroup.childCtrl)
            {
                var func = funcs[i];
                if (func == null) continue;
                tabGroup.AddStyleEvent(style, func);
            }
        }
    }
}
