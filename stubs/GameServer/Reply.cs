// Stand-in of the game's server: builds the reply object the game's PellanixResponse reads:
// {ok, meta, payload{notification0000{...}, <type>NNNN...}}, "ok" first, keys "<type>" + 4 digits.
using FluorineFx;

namespace GameServer
{
    public sealed class Reply
    {
        private readonly GameData _data;
        private readonly ASObject _payload = new ASObject();
        private readonly ASObject _meta = new ASObject();
        private ASObject _notification;
        private int _n;
        private int _m;
        private bool _ok = true;

        public Reply(GameData data)
        {
            _data = data;
            _meta["timestamp"] = GameData.NowStamp();
            _meta["caching"] = 0;
        }

        public Reply Add(string type, object row)
        {
            _payload[type + (_n++).ToString("D4")] = row;
            return this;
        }

        public Reply Notify(string type, object row)
        {
            if (row == null) return this;
            if (_notification == null)
            {
                _notification = new ASObject();
            }
            _notification[type + (_m++).ToString("D4")] = row;
            return this;
        }

        /// <summary>The own club's money/stars rows after a change.</summary>
        public Reply NotifyResources()
        {
            Notify("account", _data.Account);
            Notify("club", _data.Club);
            return Notify("v_club_resources", _data.Resources);
        }

        public Reply Meta(string key, object value)
        {
            _meta[key] = value;
            return this;
        }

        public ASObject Fail(string code, string message)
        {
            _ok = false;
            var ex = new ASObject();
            ex["code"] = code;
            ex["err_header"] = "Error";
            ex["err_message_full"] = message;
            _payload["exception_showclient" + (_n++).ToString("D4")] = ex;
            return Build();
        }

        public ASObject NotOk()
        {
            _ok = false;
            return Build();
        }

        public ASObject Build()
        {
            var root = new ASObject();
            root["ok"] = _ok ? 1 : 0;
            root["meta"] = _meta;
            var payload = new ASObject();
            if (_notification != null) payload["notification0000"] = _notification;
            foreach (var e in _payload) payload[e.Key] = e.Value;
            root["payload"] = payload;
            return root;
        }
    }
}
