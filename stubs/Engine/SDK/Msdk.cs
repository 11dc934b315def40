// Stand-in for the Tencent MSDK result types (namespace Msdk) that the YYB adapter parses from
// the SDK's JSON notifications, and the int codes that it compares with their fields. The code
// values are this stand-in's own; only their use as distinct ints matters to the adapter.
using System.Collections.Generic;
using System.Text;

namespace Msdk
{
	public static class ePlatform
	{
		public const int WX = 1;
		public const int QQ = 2;
	}

	public static class eFlag
	{
		public const int Succ = 0;
		public const int NeedLogin = 3001;
	}

	public static class Coder
	{
		public const int eCode_QQ_AccessToken = 1;
		public const int eCode_QQ_PayToken = 2;
		public const int eCode_WX_AccessToken = 3;
		public const int eCode_WX_RefreshToken = 5;
		public const int eCode_QQ_UserCancel = 1001;
		public const int eCode_QQ_NotInstall = 1002;
		public const int eCode_WX_UserCancel = 1003;
		public const int eCode_WX_NotInstall = 1004;
	}

	/// <summary>What every result keeps: its flag, description and platform, and the JSON it came from.</summary>
	public abstract class MsdkRet
	{
		public int flag;
		public string desc;
		public int platform;
		internal string json;

		internal bool Fill(string text)
		{
			Dictionary<string, object> o = SdkJson.Decode(text) as Dictionary<string, object>;
			if (o == null) return false;
			json = text;
			flag = SdkJson.Int(o, "flag");
			desc = SdkJson.Text(o, "desc");
			platform = SdkJson.Int(o, "platform");
			Read(o);
			return true;
		}

		internal virtual void Read(Dictionary<string, object> o)
		{
		}

		public override string ToString()
		{
			return GetType().Name + json;
		}
	}

	public sealed class TokenRet
	{
		public int type;
		public string value;

		public override string ToString()
		{
			return "{type=" + type + ", value=" + value + "}";
		}
	}

	public sealed class LoginRet : MsdkRet
	{
		public string open_id;
		public string user_id;
		public string pf;
		public string pf_key;
		public List<TokenRet> token = new List<TokenRet>();

		/// <summary>The parsed result, or null when the text is not a JSON object.</summary>
		public static LoginRet ParseJson(string json)
		{
			LoginRet ret = new LoginRet();
			return ret.Fill(json) ? ret : null;
		}

		internal override void Read(Dictionary<string, object> o)
		{
			open_id = SdkJson.Text(o, "open_id");
			user_id = SdkJson.Text(o, "user_id");
			pf = SdkJson.Text(o, "pf");
			pf_key = SdkJson.Text(o, "pf_key");
			List<object> list = SdkJson.List(o, "token");
			if (list == null) return;
			foreach (object item in list)
			{
				Dictionary<string, object> t = item as Dictionary<string, object>;
				if (t != null) token.Add(new TokenRet { type = SdkJson.Int(t, "type"), value = SdkJson.Text(t, "value") });
			}
		}

		/// <summary>The notification of a successful sign-in of the account on QQ or WX; its tokens are the account.</summary>
		internal static string SignedIn(string account, int platform)
		{
			bool qq = platform == ePlatform.QQ;
			List<object> tokens = new List<object>();
			foreach (int type in qq ? new[] { Coder.eCode_QQ_AccessToken, Coder.eCode_QQ_PayToken } : new[] { Coder.eCode_WX_AccessToken, Coder.eCode_WX_RefreshToken })
			{
				Dictionary<string, object> t = new Dictionary<string, object>();
				t["type"] = type;
				t["value"] = account;
				tokens.Add(t);
			}
			Dictionary<string, object> o = new Dictionary<string, object>();
			o["flag"] = eFlag.Succ;
			o["desc"] = "";
			o["platform"] = platform;
			o["open_id"] = account;
			o["user_id"] = account;
			o["pf"] = "";
			o["pf_key"] = "";
			o["token"] = tokens;
			return SdkJson.Encode(o);
		}
	}

	public sealed class WakeupRet : MsdkRet
	{
		public static WakeupRet ParseJson(string json)
		{
			WakeupRet ret = new WakeupRet();
			return ret.Fill(json) ? ret : null;
		}
	}

	public sealed class RelationRet : MsdkRet
	{
		public static RelationRet ParseJson(string json)
		{
			RelationRet ret = new RelationRet();
			return ret.Fill(json) ? ret : null;
		}
	}

	public sealed class LocationRet : MsdkRet
	{
		public static LocationRet ParseJson(string json)
		{
			LocationRet ret = new LocationRet();
			return ret.Fill(json) ? ret : null;
		}
	}

	public sealed class ADRet : MsdkRet
	{
		public string scene;

		public static ADRet ParseJson(string json)
		{
			ADRet ret = new ADRet();
			return ret.Fill(json) ? ret : null;
		}

		internal override void Read(Dictionary<string, object> o)
		{
			scene = SdkJson.Text(o, "scene");
		}
	}

	public sealed class GroupRet : MsdkRet
	{
		public static GroupRet ParseJson(string json)
		{
			GroupRet ret = new GroupRet();
			return ret.Fill(json) ? ret : null;
		}
	}
}
