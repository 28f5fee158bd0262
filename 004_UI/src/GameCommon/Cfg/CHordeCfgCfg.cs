/*
 * Parses one horde row from its nested protobuf message and interns every string it reads. The row
 * holds an id, a name, a background color string and a list of bar color strings. The color
 * strings are converted lazily to Unity colors.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CHordeCfgCfg:ICfgProtoBase
	{
		/// <summary>
		/// ID
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public int ID{get; }

		/// <summary>
		/// 客户端参考名称
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string LcName{get; }

		/// <summary>
		/// 背景颜色
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public string BgColor{get; }

		/// <summary>
		/// 进度条颜色
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnly]
		public IReadOnlyList<string> IconColor{get; }

        #region Init
        public CHordeCfgCfg(CodedInputStream reader)
		{
			LcName = "";

			BgColor = "";
		
			ID = 0;
			LcName = "";

			BgColor = "";
			using (ListPool<string>.Get(out List<string> _tempIconColor))
			{
				uint tag;//用来接后序遍历读取的tag信息
				while ((tag = reader.ReadTag()) != 0)//读取tag
				{

					switch (tag)//判断tag信息
					{

						case 8u://tag ： ID
							ID = reader.ReadInt32();
							break;

						case 18u://tag ： 客户端参考名称
							LcName = string.Intern(reader.ReadString());
							break;

						case 26u://tag ： 背景颜色
							BgColor = string.Intern(reader.ReadString());
							break;
						// Repeated strings are not packed: each tag 34 occurrence adds one
						// element, in stream order.
						case 34u://tag ： 进度条颜色
							string _;
							_ = string.Intern(reader.ReadString());//读取元素
							_tempIconColor.Add(_);
							break;
						default:
							reader.SkipLastField();
							break;
					}
				}
				IconColor=_tempIconColor.ToArray();
			}
		}
        #endregion

		#region HelpCode

		List<UnityEngine.Color> barColors;
		public List<UnityEngine.Color> BarColors
		{
			get
			{
				// Parsed once and cached. Strings that TryParseHtmlString rejects are dropped, so
				// with {"#FF0000", "x", "#00FF00"} the list holds two colors and its indexes no
				// longer match IconColor. The same mutable list is returned on every call, so
				// changes made by one caller are seen by all.
				if (barColors == null)
				{
					barColors = new List<UnityEngine.Color>();
				    foreach (var value0 in IconColor)
					{
						if (UnityEngine.ColorUtility.TryParseHtmlString(value0, out var ret))
						{
							barColors.Add(ret);
						}
					}
				}
				return barColors;
			}
		}
		#endregion

	}
}
