/*
 * Builds and searches the catalogue of GM commands shown by the debug UI. GMData gets command
 * descriptions and scopes from the GMDebug instance returned by its delegate. It parses each one
 * into a GMMethodData with GMParamData parameters and files it into a GMGroupData bucket keyed by
 * group title. Locally configured lines and a text file fetched over HTTP are parsed into the same
 * buckets. GMMethodDataComparer orders each scanned group so Sort can number its subgroups, and
 * GMTools turns search text into the regex Search uses. Groups that come from the server file can
 * then be sent command by command through InvokeGroupMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using GameCommon.GM;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine.Networking;

namespace GMDebug
{
    //GM命令组
    public class GMGroupData
    {
        private string mGroupTitle;
        public string GroupTitle
        {
            get => mGroupTitle;
            set
            {
                // Setting a non-empty title also rebuilds the group's one-key entry. That entry's
                // Title setter splits on an underscore, so "A_B" gives it groupTitle A and
                // groupSubtitle B. An empty or null title leaves any earlier one-key entry in
                // place.
                mGroupTitle = value;
                if (!string.IsNullOrEmpty(mGroupTitle))
                    //服务器批量数据添加整组一键指令
                    mOneKeyMethod = new GMMethodData { Title = mGroupTitle, methodName = mGroupTitle, methodDesc = "一键执行所有", isPlayerGM = false };
            }
        }

        /// <summary>
        /// Commands stay in insertion order until Sort reorders them. Search clears and refills
        /// this list on its own result group.
        /// </summary>
        public List<GMMethodData> mMethodDatas = new List<GMMethodData>();

        //整组的一键指令
        public GMMethodData mOneKeyMethod;

        //是否为服务器批量数据一键执行
        public bool mOneKey { get; set; }

        /// <summary>
        /// 按子组类型排序
        /// </summary>
        public void Sort()
        {
            // Orders by group title, then subtitle, then description or name, so equal subtitles
            // form runs; index then counts those runs from 0. Example: sorted subtitles null,
            // null, "x", "y" get indexes 0, 0, 1, 2. ResetData calls this only for groups built by
            // the scan, before custom and server lines are added.
            mMethodDatas.Sort(GMMethodDataComparer.Default);
            string curTitle = mMethodDatas[0].groupSubtitle;;
            int index = 0;
            foreach (var methodData in mMethodDatas)
            {
                if (curTitle == methodData.groupSubtitle)
                {
                    methodData.index = index;
                }
                else
                {
                    index++;
                    curTitle = methodData.groupSubtitle;
                    methodData.index = index;
                }
            }
        }

        /// <summary>
        /// Appends without a duplicate check, so a command added twice is listed twice.
        /// </summary>
        public void Add(GMMethodData methodData)
        {
            mMethodDatas.Add(methodData);
        }

        //服务器批量GM数据需要画一键执行按钮，自定义输入框不画，搜索的结果不画
        public bool NeedDrawMethod { get; set; } = true;
    }

    //GM命令
    public class GMMethodData
    {
        /// <summary>
        /// Column delimiter of the export row. AppendStringBuilder strips it from the description
        /// and group title so they stay in one column, but not from methodName or parameter names.
        /// </summary>
        private const string EXPORT_SEPARATOR = ",";

        //一级页签名
        public string groupTitle;

        //二级页签名，为空则不按页签画
        public string groupSubtitle;

        //GM命令
        public string methodName;

        //GM描述
        public string methodDesc;

        //输入参数
        public List<GMParamData> methodParams = new List<GMParamData>();

        //是否是玩家命名
        public bool isPlayerGM = true;

        //一级组页签显示顺序
        public int index;

        //GM作用域,玩家还是服务器
        public GMScopeType scope;

        //设置组页签名+组页签显示顺序
        public string Title
        {
            // Write-only: the parsed result is read back through groupTitle and groupSubtitle.
            set
            {
                SetGroupName(value);
            }
        }

        //添加到导出表格的出借，用作批度生成GM导出表
        public void AppendStringBuilder(StringBuilder stringbuilder, int paramCount, int repeatCount)
        {
            // Writes one comma-separated row: scope label, display text, command name, then
            // paramCount slots of three columns each (name, the fixed type label, name again).
            // Slots past the command's own parameters become three empty columns, so rows for
            // commands with different parameter counts line up. Example: paramCount 2, one
            // parameter id, player command Add/add gives 玩家,Add,add,id,文本,id,,,
            stringbuilder.Append(isPlayerGM ? "玩家" : "服务器");
            stringbuilder.Append(EXPORT_SEPARATOR);
            // A row exported more than once gets the group title as prefix and the count as
            // suffix, e.g. group Item, description Add, repeatCount 3 gives ItemAdd(3).
            if (repeatCount > 1)
            {
                stringbuilder.Append(groupTitle.Replace(EXPORT_SEPARATOR, ""));
                stringbuilder.Append(methodDesc.Replace(EXPORT_SEPARATOR, ""));
                stringbuilder.Append($"({repeatCount})");
            }
            else
            {
                stringbuilder.Append(methodDesc.Replace(EXPORT_SEPARATOR, ""));
            }
            stringbuilder.Append(EXPORT_SEPARATOR);
            stringbuilder.Append(methodName);
            for (int i = 0; i < paramCount; i++)
            {
                if (i < methodParams.Count)
                {
                    var nParamData = methodParams[i];
                    stringbuilder.Append(EXPORT_SEPARATOR);
                    stringbuilder.Append(nParamData.paramName);
                    stringbuilder.Append(EXPORT_SEPARATOR);
                    stringbuilder.Append("文本");
                    stringbuilder.Append(EXPORT_SEPARATOR);
                    stringbuilder.Append(nParamData.paramName);
                }
                else
                {
                    stringbuilder.Append(EXPORT_SEPARATOR);
                    stringbuilder.Append(EXPORT_SEPARATOR);
                    stringbuilder.Append(EXPORT_SEPARATOR);
                }
            }
        }

        /// <summary>
        /// 设置组页签名+组页签显示顺序
        /// </summary>
        /// <param name="name"></param>
        private void SetGroupName(string name)
        {
            // Only a name with exactly one underscore is split. "A_B_C" gives three parts and
            // falls through, so groupTitle becomes the whole name and groupSubtitle keeps whatever
            // it held before.
            if (name.Contains("_"))
            {
                var strs = name.Split('_', StringSplitOptions.None);
                if (strs.Length == 2)
                {
                    groupTitle = strs[0];
                    groupSubtitle = strs[1];
                    return;
                }
            }
            groupTitle = name;
        }
    }

    //GM参数
    public class GMParamData
    {
        //参数名，为空则是通用参数格式名，如传道具参数时，下一个要么是背包类型，要么就直接是道具ID
        public string paramName;
        //参数描述，为空则为没有
        public string paramDesc;
        //参数值
        private string mParamValue;
        //默认值
        public string mDefaultParamValue;

        //参数类型描述
        private string mParamTypeStr;
        //参数类型
        private Type mParamType;

        //是否能输入
        public virtual bool CanInput => true;

        //是否要绘制输入控件
        public virtual bool IsDrawInput => string.IsNullOrEmpty(mParamValue);

        //参数值
        [JetBrains.Annotations.CanBeNull]
        public virtual string ParamValue
        {
            get => mParamValue;
            set
            {
                // A null assignment is ignored and the previous value stays. Otherwise every
                // "Null" or "null" is removed, so "null" becomes an empty string (IsDrawInput then
                // turns true) and "nullable" becomes "able".
                if (value != null)
                {
                    mParamValue = value.Replace("Null", "").Replace("null", "");
                }
            }
        }

        //参数类型描述
        public string ParamTypeStr
        {
            get => mParamTypeStr;
            set
            {
                mParamTypeStr = value;
                // Maps CLR type names from the command descriptions to types. Any other name, null
                // included, falls back to string, and InputNeedSpace later picks out exactly those
                // cases.
                switch (value)
                {
                    case "Int32":
                        mParamType = typeof(int);
                        break;
                    case "Int64":
                        mParamType = typeof(long);
                        break;
                    case "String":
                        mParamType = typeof(string);
                        break;
                    case "Boolean":
                        mParamType = typeof(bool);
                        break;
                    case "Single":
                        mParamType = typeof(float);
                        break;
                    default:
                        mParamType = typeof(string);
                        break;
                }
            }
        }

        //参数类型
        public Type ParamType => mParamType;

        //是否是需要注意的string类型
        public bool InputNeedSpace => mParamType == typeof(string) && mParamTypeStr != "String";
    }

    /// <summary>
    /// 给GM方法排序
    /// </summary>
    public class GMMethodDataComparer : IComparer<GMMethodData>
    {
        /// <summary>
        /// Stateless shared instance used by GMGroupData.Sort.
        /// </summary>
        public static readonly GMMethodDataComparer Default = new GMMethodDataComparer();

        public int Compare(GMMethodData x, GMMethodData y)
        {
            // A null on either side counts as equal instead of being ordered.
            if (x == null || y == null)
            {
                return 0;
            }

            //不同大组直接返回
            if (x.groupTitle != y.groupTitle)
            {
                return string.Compare(x.groupTitle, y.groupTitle, StringComparison.Ordinal);
            }

            //小组比较
            if (x.groupSubtitle != y.groupSubtitle)
            {
                return string.Compare(x.groupSubtitle, y.groupSubtitle, StringComparison.Ordinal);
            }

            //文本指令优先，其次是代码指令
            if (!string.IsNullOrEmpty(x.methodDesc) && !string.IsNullOrEmpty(y.methodDesc))
            {
                // Descriptions are compared only when both are non-empty. If either is empty, the
                // order falls through to methodName, so a described and an undescribed command are
                // ordered by name alone.
                return string.Compare(x.methodDesc, y.methodDesc, StringComparison.Ordinal);

            }

            //最后按照名字排序
            return string.Compare(x.methodName, y.methodName, StringComparison.Ordinal);
        }
    }

    public class GMTools
    {
        private const string FUZZY_MATCH_SYMBOL = ".*";      //模糊匹配

        //获取正则表达式
        public static string GetPattern(string str, bool isPerfectMatch = false)
        {
            // Builds a regex that starts with .*. Fuzzy mode puts .* after every character, so the
            // characters only need to appear in order: "ab" gives ".*a.*b.*", which matches
            // "xaYb". With isPerfectMatch the text is appended once, "ab" giving ".*ab", which
            // needs the characters to be adjacent. The builder comes from StringBuilderCache and
            // is scoped to the using block.
            using (GARBEZO.StringBuilderCache.Acquire(out var value))
            {
                //给首个字符添加前置匹配
                value.Append(FUZZY_MATCH_SYMBOL);
                if (isPerfectMatch)
                {
                    value.Append(str);
                }
                else
                {
                    foreach (var ch in str)
                    {
                        value.Append(ch);
                        value.Append(FUZZY_MATCH_SYMBOL);
                    }
                }

                return value.ToString();
            }
        }

        //使用正则表达式匹配
        public static bool IsMatch(string str, string pattern)
        {
            //模糊匹配.*都为空时,视为false
            if (string.IsNullOrEmpty(pattern) || string.IsNullOrEmpty(str))
            {
                return false;
            }

            // Regex.IsMatch is unanchored, so with the leading .* a hit anywhere in the text
            // counts.
            return Regex.IsMatch(str, pattern);
        }
    }

    public class GMData
    {
        /// <summary>
        /// Number of server command entries at the last scan; CheckServerGm compares it with the
        /// live count to decide whether a rescan is due.
        /// </summary>
        private int mServerGMCount = 0; //服务器GM个数
        /// <summary>
        /// Command key to description text, parsed by AddGroupByNote.
        /// </summary>
        private IReadOnlyDictionary<string, string> gmMethodStr;  //GM字符串

        /// <summary>
        /// Group title to group, filled by the scan, the custom config and the server text, all
        /// through AddGroupName.
        /// </summary>
        public Dictionary<string, GMGroupData> gmMethodGroup;     //GM命令分组存储,通过[xxx]分类

        //设置搜索范围
        public readonly Dictionary<string, bool> ShowGroup = new Dictionary<string, bool>();

        /// <summary>
        /// Snapshot of the gmMethodGroup keys, rebuilt after each batch of additions.
        /// </summary>
        public List<string> gmMethodGroupKeys;   //GM命令分组列表

        /// <summary>
        /// Raised after the downloaded server lines are merged, which happens after ResetData has
        /// already returned.
        /// </summary>
        public Action onRefresh;

        private System.Func<GMDebug> mGmGetFunc;
        /// <summary>
        /// Single reusable result group: Search clears and refills it, so a caller holding it sees
        /// its contents change.
        /// </summary>
        private GMGroupData mLastSearchGroupData = new GMGroupData
        {
            GroupTitle = "<color=#ffff00>搜索内容</color>" //搜索结果搜索页签
        };
        private string mLastSearchStr = "";      //记录上一次的搜索内容，用于结果复用
        /// <summary>
        /// Together with mLastSearchStr this is the cache key for Search. Because the start value
        /// is an empty string and false, a first empty search returns the cached empty group with
        /// change false.
        /// </summary>
        private bool isAll;

        /// <summary>
        /// Stores the delegate and builds the data at once.
        /// </summary>
        public GMData(Func<GMDebug> getFunc)
        {
            mGmGetFunc = getFunc;
            ResetData();
        }

        //重置数据
        public void ResetData()
        {
            // Skips the rebuild when the recorded server command count equals the live one. With
            // no GMDebug available, CheckServerGm returns false and the scan gives an empty
            // dictionary. The order matters: the scan replaces gmMethodGroup, scanned groups are
            // sorted, custom lines are added unsorted, and the download merges server lines later
            // when it finishes.
            if (CheckServerGm())
            {
                return;
            }

            ScanGMMethod();
            gmMethodGroupKeys = new List<string>(gmMethodGroup.Keys);

            //按照类型对子指令排序
            foreach (var groupData in gmMethodGroup)
            {
                groupData.Value.Sort();
            }
            AddCustomData();
            DownloadTextFile();
            gmMethodGroupKeys = new List<string>(gmMethodGroup.Keys);
        }

        //筛选历史记录
        public void CheckHistory(List<string> history)
        {
            // Nothing is filtered if either argument is null.
            if (history == null || gmMethodGroup == null)
            {
                return;
            }

            // Set of every known command name across all groups, held in the pooled dictionary for
            // the duration of the block.
            using (DictionaryPool<string, bool>.Get(out var strs))
            {
                foreach (var groupData in gmMethodGroup)
                {
                    foreach (var methodData in groupData.Value.mMethodDatas)
                    {
                        strs[methodData.methodName] = true;
                    }
                }
                
                // Walks backwards so RemoveAt does not shift entries that are still to be visited.
                // An entry stays only if its first space-separated token is a known command name;
                // empty or null entries are kept. Example: "additem 1001 5" stays only if additem
                // is a known methodName.
                for (int i = history.Count - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(history[i]))
                    {
                        var firstStr = history[i].Split(' ')[0];
                        if (!strs.ContainsKey(firstStr))
                        {
                            history.RemoveAt(i);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 检查服务器指令是否有变更
        /// </summary>
        /// <returns>是否允许刷新页面</returns>
        public bool CheckServerGm()
        {
            // True means the recorded count still equals the live count, which ResetData treats as
            // nothing to rebuild. Only the count is compared.
            var gm = mGmGetFunc?.Invoke();
            if (gm == null)
            {
                return false;
            }
            
            return mServerGMCount == gm.CmdParamInfos.Count;
        }

        //扫描GM命令
        private void ScanGMMethod()
        {
            // With no GMDebug the catalogue becomes empty and mServerGMCount keeps its old value.
            var gm = mGmGetFunc?.Invoke();
            if (gm == null)
            {
                gmMethodGroup = new Dictionary<string, GMGroupData>();
                return;
            }
            // Keeps the live dictionary reference and its count for later CheckServerGm
            // comparisons.
            gmMethodStr = gm.CmdParamInfos;
            mServerGMCount = gm.CmdParamInfos.Count;
            AddGroupByNote(gm.GMScopes);
        }

        //添加自定义数据
        private void AddCustomData()
        {
            // These lines are added after the scanned groups were sorted, so their entries keep
            // config order.
            foreach (var customStr in UI.GM.UIGMCustomeConfig.config)
            {
                AddGroupByStr(customStr);
            }
        }
        
        //使用文本添加GM数据
        private void AddGroupByStr(string str)
        {
            // Expects exactly three or four space-separated tokens: title, command name,
            // description and an optional comma list of values; any other count drops the line.
            // Example: "Item_Give additem Give 1001,5" gives group Item, subtitle Give, with two
            // preset values. A description containing a space changes the token count.
            var strs = str.Split(' ');
            if (strs.Length != 3 && strs.Length != 4)
            {
                return;
            }

            var strList = new List<GMParamData>();
            if (strs.Length == 4)
            {
                // Values go into ParamValue, not mDefaultParamValue, so a non-empty value turns
                // off the input control through IsDrawInput.
                foreach (var parama in strs[3].Split(','))
                {
                    strList.Add(new GMParamData
                    {
                        ParamValue = parama,
                    });
                }
            }

            AddGroupName(new GMMethodData
            {
                Title = strs[0],
                methodName = strs[1],
                methodDesc = strs[2],
                methodParams = strList,
            });
        }
        
        //添加服务器的自定义数据
        private void AddServerCustomData(string serverStr)
        {
            //文本命令拆分
            serverStr = serverStr.Replace("\r\n", "\n");
            // CRLF is normalised first so each line splits cleanly on newline; a blank line gives
            // one token and AddGroupByServerStr skips it.
            var strs = serverStr.Split('\n');
            var addGroups = new Dictionary<string, bool>();
            
            foreach (var str in strs)
            {
                AddGroupByServerStr(str, out var groupKey);
                if (!string.IsNullOrEmpty(groupKey))
                {
                    addGroups[groupKey] = true;
                }
            }

            // Every group this text touched is flagged for one-key execution and stops drawing its
            // methods. That includes a group that already existed from the scan or custom config
            // under the same title.
            foreach (var groupKey in addGroups.Keys)
            {
                var groupData = gmMethodGroup[groupKey];
                groupData.mOneKey = true;
                groupData.NeedDrawMethod = false;
            }
            // Keys are rebuilt here because these groups arrive after ResetData's own rebuild;
            // onRefresh lets the UI redraw.
            gmMethodGroupKeys = new List<string>(gmMethodGroup.Keys);
            onRefresh?.Invoke();
        }

        //从文本添加服务器指令
        private void AddGroupByServerStr(string str, out string groupKey)
        {
            // Tabs count as separators. A line needs two or three tokens: title, command name and
            // an optional comma list of values; the description is left empty. groupKey stays
            // empty for a rejected line, and the caller skips it.
            str = str.Replace("\t", " ");
            var strs = str.Split(' ');
            groupKey = "";
            if (strs.Length != 2 && strs.Length != 3)
            {
                return;
            }

            var strList = new List<GMParamData>();
            if (strs.Length == 3)
            {
                var parames = strs[2].Split(',');
                strList.AddRange(parames.Select(p => new GMParamData
                {
                    ParamValue = p,
                }));
            }

            var serverMethodData = new GMMethodData
            {
                Title = strs[0],
                methodName = strs[1],
                methodDesc = "",
                methodParams = strList,
            };
            // Read after the Title setter has split the title, so groupKey is the same part
            // AddGroupName uses as the dictionary key.
            groupKey = serverMethodData.groupTitle;
            AddGroupName(serverMethodData);
        }
        
        //根据注释添加Group
        private void AddGroupByNote(IReadOnlyDictionary<string, GMScopeType> gmScopes)
        {
            // Recreates the whole dictionary, dropping earlier custom and server entries. Each
            // value holds the description and the parameters separated by '|', and the first [..]
            // in the description gives the title. Example: "[Item_Give]Give item|0 Int32 itemId
            // 1001" gives groupTitle Item, subtitle Give, description "Give item" and one Int32
            // parameter itemId with default 1001.
            gmMethodGroup = new Dictionary<string, GMGroupData>();
            string pattern = @"\[(.*?)\]";
            foreach (var methodStr in gmMethodStr)
            {
                // The command name is the key with every "gm" substring removed, not just a
                // prefix.
                GMMethodData methodData = new GMMethodData();

                //获取GM命令
                methodData.methodName = methodStr.Key.Replace("gm", "");

                //获取作用域
                if (gmScopes.TryGetValue(methodStr.Key, out var scope))
                {
                    methodData.scope = scope;
                }

                //按服务器(GMScopeType.Lobby策划表GM服务器类型)的GM需要单独标出来
                if (scope == GMScopeType.Lobby)
                {
                    // scope is the out variable of TryGetValue, so a key with no scope entry is
                    // tested here with the enum's default value.
                    methodData.isPlayerGM = false;
                }

                //分割为GM描述+参数
                string[] methodDesc = methodStr.Value.Split('|');

                //GM描述处理
                string mainMethodStr = methodDesc[0];
                // Only the first bracketed match is used, but Replace removes every copy of that
                // text from the description.
                var matches = Regex.Matches(mainMethodStr, pattern);
                if (matches.Count > 0)
                {
                    string match = matches[0].Value;
                    //[##]是类型标题,添加匹配
                    methodData.Title = match.Replace("[", "").Replace("]", "");
                    //获取描述
                    methodData.methodDesc = mainMethodStr.Replace(match, "");
                }
                else
                {
                    //没有标题就归为其他
                    methodData.Title = "其他";
                    // Without brackets the command goes to the fixed 其他 group, with the full text
                    // as its description.
                    methodData.methodDesc = mainMethodStr;
                }
                
                //解析参数
                int paramCount = methodDesc.Length - 1;
                for (int i = 0; i < paramCount; i++)
                {
                    // Each parameter segment is split on spaces and needs at least three tokens.
                    // Token 0 is ignored, token 1 is the type name, token 2 the parameter name,
                    // and token 3 an optional default.
                    var text = methodDesc[i + 1];
                    GMParamData paramData = new GMParamData();
                    var params1 = text.Split(' ');
                    paramData.ParamTypeStr = params1[1];
                    paramData.paramName = params1[2];
                    if (params1.Length >= 4)
                    {
                        paramData.mDefaultParamValue = params1[3];
                    }
                    methodData.methodParams.Add(paramData);
                }
                AddGroupName(methodData);
            }
        }

        //添加组名
        private void AddGroupName(GMMethodData methodData)
        {
            // Groups are keyed by groupTitle alone, so commands from the scan, the config and the
            // server text that share a title share one group. The first command with a title
            // creates it.
            if (!gmMethodGroup.TryGetValue(methodData.groupTitle, out var mMethodData))
            {
                mMethodData = new GMGroupData { GroupTitle = methodData.groupTitle };
                gmMethodGroup.Add(methodData.groupTitle, mMethodData);
            }

            mMethodData.Add(methodData);
        }

        /// <summary>
        /// 搜索GM文本,只会改变searchShowGroup的值
        /// </summary>
        public GMGroupData Search(string searchStr, out bool change, bool all = false)
        {
            // Returns the cached result group without searching again when both the text and the
            // all flag match the last call; change reports whether the list was rebuilt. An empty
            // search still clears the list and returns it empty.
            change = false;
            if (mLastSearchStr == searchStr && isAll == all)
            {
                //搜索内容未变让就直接返回
                return mLastSearchGroupData;
            }

            change = true;
            mLastSearchGroupData.mMethodDatas.Clear();
            mLastSearchStr = searchStr;
            isAll = all;
            if (string.IsNullOrEmpty(searchStr))
            {
                return mLastSearchGroupData;
            }

            //获取模糊匹配的search
            var searchPattern = GMTools.GetPattern(searchStr, all);

            foreach (var group in gmMethodGroup)
            {
                foreach (var methodData in group.Value.mMethodDatas)
                {
                    // A command is added at most once. The parameter loop runs only when none of
                    // the four command fields match, and it stops at the first matching parameter.
                    // Null or empty fields never match.
                    if (GMTools.IsMatch(methodData.groupTitle, searchPattern) ||
                        GMTools.IsMatch(methodData.groupSubtitle, searchPattern) ||
                        GMTools.IsMatch(methodData.methodName, searchPattern) ||
                        GMTools.IsMatch(methodData.methodDesc, searchPattern))
                    {
                        mLastSearchGroupData.mMethodDatas.Add(methodData);
                    }
                    else
                    {
                        foreach (var gmParamData in methodData.methodParams)
                        {
                            if (GMTools.IsMatch(gmParamData.paramName, searchPattern) ||
                                GMTools.IsMatch(gmParamData.paramDesc, searchPattern))
                            {
                                mLastSearchGroupData.mMethodDatas.Add(methodData);
                                break;
                            }
                        }
                    }
                }
            }
            return mLastSearchGroupData;
        }
        //GM下载URl
        private void DownloadTextFile()
        {
            // The GM_SERVER_URL setting, where given, names the GM server (the stand-in server's).
            string url = UnityEngine.PlayerPrefs.GetString("GM_SERVER_URL", "http://203.0.113.10:9090") + "/gm/GMCommandSet.txt";
            // Fire-and-forget: ResetData goes on without waiting, and AddServerCustomData merges
            // the result later.
            DownloadTextFileAsync(url).Forget();
        }

        //下载GM指令
        private async UniTaskVoid DownloadTextFileAsync(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                D.I?.Error("url is null");
                return;
            }

            // Errors are logged instead of thrown, since nothing awaits this task.
            try
            {
                using UnityWebRequest webRequest = UnityWebRequest.Get(url);
                await webRequest.SendWebRequest();

                // Only a successful request merges text. Other results and exceptions are logged
                // through D.I, and the ?. calls skip logging when D.I is null.
                if (webRequest.result == UnityWebRequest.Result.Success)
                {
                    string textFromServer = webRequest.downloadHandler.text;
                    AddServerCustomData(textFromServer);
                   D.I?.Info("Text from server: " + textFromServer);
                }
                else
                {
                    D.I?.Error("Error while fetching text from server: " + webRequest.error);
                }
            }
            catch (Exception e)
            {
                D.I?.Error("DownloadTextFileAsync error: " + e);
            }
        }
        //发送Gm信息
        public async UniTaskVoid InvokeGroupMethod(string groupName)
        {
            // Sends each command of the named group in list order as "name value1 value2", joining
            // the ParamValue entries with spaces; a null value adds nothing after its space. The
            // 200 ms delay spaces out the sends. An unknown group name sends nothing.
            var gmDebug = mGmGetFunc?.Invoke();
            if (gmDebug == null)
            {
                return;
            }
            if (gmMethodGroup.TryGetValue(groupName, out var group))
            {
                foreach (var methodData in group.mMethodDatas)
                {
                    var paramCount = methodData.methodParams.Count;
                    var method = methodData.methodName;
                    for (int i = 0; i < paramCount; i++)
                    {
                        method += " " + methodData.methodParams[i].ParamValue;
                    }
                    gmDebug.DispatchGM(method, false);
                    await UniTask.Delay(200);
                }
            }
        }
    }
}
