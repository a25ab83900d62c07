// Stand-in for the game's backend server (the maker's own, which can't be had here). It answers the
// client's requests as src/Brimenex/Servercomm/OnlineCommandFactory.cs describes them: one POST of
// JSON per command to <url><command>, answered with JSON whose "status" is a ServerResponseStatus
// name; any other request (the client's reachability check) gets a plain 200. Users, tokens, game
// states and metrics live in memory only. The catalogue is catalogue.json beside the program (the
// resources of the client's defaults, and what a new user starts with); transactions follow the
// client's rules: buy and collect by the catalogue's costs and worths, game_results (coins for the
// placed blocks and removed tiles, best_score), rewarded_ad (a collect of one resource), and buy_iap,
// granted only for a receipt whose payload is the user's own token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Brimenex.GameMetrics;
using Brimenex.Servercomm;

namespace BackendStandIn
{
    public class BackendServer
    {
        private readonly string m_url;
        private readonly object m_lock = new object();
        private readonly JsonArray m_resources;
        private readonly JsonObject m_newUserState;
        private readonly Dictionary<string, BackendUser> m_users = new Dictionary<string, BackendUser>();
        private readonly Dictionary<string, string> m_authLinks = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_devices = new Dictionary<string, string>();
        private HttpListener m_listener;

        public BackendServer(int _port)
        {
            m_url = "http://127.0.0.1:" + _port + "/";
            JsonObject catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json"))).AsObject();
            m_resources = catalogue["resources"].AsArray();
            m_newUserState = catalogue["new_user_state"].AsObject();
        }

        public string Url { get { return m_url; } }

        public void Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(m_url);
            listener.Start();
            m_listener = listener;
            new Thread(() => Serve(listener)) { IsBackground = true, Name = "BackendStandIn" }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        /// <summary>The user of the token (a copy), or null: what the server holds for it.</summary>
        public BackendUser GetUser(string _token)
        {
            lock (m_lock)
            {
                BackendUser user;
                return m_users.TryGetValue(_token, out user) ? user.Clone() : null;
            }
        }

        /// <summary>Answers the requests one by one until the listener is closed.</summary>
        private void Serve(HttpListener _listener)
        {
            while (_listener.IsListening)
            {
                try
                {
                    Answer(_listener.GetContext());
                }
                catch (Exception e)
                {
                    if (_listener.IsListening)
                    {
                        Console.WriteLine("[backend] " + e.Message);
                    }
                }
            }
        }

        private void Answer(HttpListenerContext _context)
        {
            string text = "OK";
            if (_context.Request.HttpMethod == "POST")
            {
                string command = _context.Request.Url.AbsolutePath.Trim('/');
                JsonObject answer;
                try
                {
                    JsonObject request = JsonNode.Parse(new StreamReader(_context.Request.InputStream, Encoding.UTF8).ReadToEnd()).AsObject();
                    lock (m_lock)
                    {
                        answer = Handle(command, request);
                    }
                }
                catch (Exception e)
                {
                    answer = Status(ServerResponseStatus.INVALID_REQUEST, e.Message);
                }
                Console.WriteLine("[backend] " + command + " -> " + answer["status"]);
                text = answer.ToJsonString();
                _context.Response.ContentType = "application/json";
            }
            byte[] body = Encoding.UTF8.GetBytes(text);
            _context.Response.ContentLength64 = body.Length;
            _context.Response.OutputStream.Write(body, 0, body.Length);
            _context.Response.Close();
        }

        private JsonObject Handle(string _command, JsonObject _request)
        {
            JsonObject parameters = _request["params"] as JsonObject ?? new JsonObject();
            string token = Text(_request["user_token"]) ?? string.Empty;
            if (_command == "login")
            {
                return Login(parameters, Text(_request["device_id"]) ?? string.Empty);
            }
            BackendUser user;
            if (!m_users.TryGetValue(token, out user))
            {
                return Status(ServerResponseStatus.INVALID_USER_ID, "unknown user token");
            }
            JsonObject answer = Status(ServerResponseStatus.OK, null);
            switch (_command)
            {
                case "send_auth_method":
                    string owner, authKey = AuthKey(parameters);
                    if (m_authLinks.TryGetValue(authKey, out owner) && owner != token)
                    {
                        return Status(ServerResponseStatus.FAIL, "the auth method belongs to another user");
                    }
                    m_authLinks[authKey] = token;
                    break;
                case "get_resource_list":
                    answer["resources"] = m_resources.DeepClone();
                    break;
                case "get_game_state":
                    JsonObject state = user.GameState();
                    answer["game_state"] = state;
                    answer["runtime_environment"] = new JsonObject { { "brimenex_game_state_version", state["version"].ToString() } };
                    break;
                case "update_user_metric":
                    user.ModifyMetric((MetricModifyAction)Enum.Parse(typeof(MetricModifyAction), Text(parameters["action"])), Text(parameters["metric"]), Text(parameters["value"]));
                    answer["metrics"] = user.Metrics();
                    break;
                case "get_user_metrics":
                    answer["metrics"] = user.Metrics();
                    break;
                case "execute_transaction":
                    return Transaction(user, parameters);
                case "get_leaderboard_rankings":
                    answer["data"] = Rankings(user, parameters);
                    break;
                default:
                    return Status(ServerResponseStatus.INVALID_REQUEST, "unknown command " + _command);
            }
            return answer;
        }

        /// <summary>
        /// Without an auth method, a login by device: the device's user while no auth method is linked
        /// to it, else a new user of the device. With one: its linked user's token (none when it is
        /// linked to nobody), or a new user linked to it when create_new asks for one.
        /// </summary>
        private JsonObject Login(JsonObject _params, string _device)
        {
            JsonObject auth = _params["auth"] as JsonObject;
            string token = null;
            if (auth == null)
            {
                if (!m_devices.TryGetValue(_device, out token) || m_authLinks.ContainsValue(token))
                {
                    token = m_devices[_device] = NewUser();
                }
            }
            else if (_params["create_new"] != null && _params["create_new"].GetValue<bool>())
            {
                token = NewUser();
                m_authLinks[AuthKey(auth)] = token;
            }
            else
            {
                m_authLinks.TryGetValue(AuthKey(auth), out token);
            }
            JsonObject answer = Status(ServerResponseStatus.OK, null);
            answer["tokens"] = token != null ? new JsonArray(token) : new JsonArray();
            return answer;
        }

        private string NewUser()
        {
            BackendUser user = new BackendUser(Guid.NewGuid().ToString("N"));
            foreach (KeyValuePair<string, JsonNode> resource in m_newUserState)
            {
                user.Add(new Dictionary<string, int>(), resource.Key, (int)resource.Value);
            }
            m_users[user.Token] = user;
            return user.Token;
        }

        /// <summary>Runs the rule on a copy of the user, which replaces the user when the rule succeeds.</summary>
        private JsonObject Transaction(BackendUser _user, JsonObject _params)
        {
            BackendUser copy = _user.Clone();
            Dictionary<string, int> diff = new Dictionary<string, int>();
            List<string> resources = (_params["resources"] as JsonArray ?? new JsonArray()).Select(_r => Text(_r)).ToList();
            JsonObject ruleParams = _params["params"] as JsonObject ?? new JsonObject();
            string error = RunRule(Text(_params["rule"]), copy, diff, resources, ruleParams);
            if (error != null)
            {
                return Status(ServerResponseStatus.FAIL, error);
            }
            copy.NextVersion();
            m_users[copy.Token] = copy;
            JsonObject answer = Status(ServerResponseStatus.OK, null);
            answer["transaction_id"] = Guid.NewGuid().ToString("N");
            answer["game_state"] = copy.GameState();
            answer["diff_state"] = BackendUser.StateOf(diff);
            answer["metrics"] = copy.Metrics();
            return answer;
        }

        private string RunRule(string _rule, BackendUser _user, Dictionary<string, int> _diff, List<string> _resources, JsonObject _params)
        {
            string context;
            switch (_rule)
            {
                case "buy":
                    context = "buyable";
                    break;
                case "rewarded_ad":
                    if (_resources.Count != 1)
                    {
                        return "rewarded_ad takes exactly one resource";
                    }
                    context = "valuable";
                    break;
                case "collect":
                    context = "valuable";
                    break;
                case "buy_iap":
                    if (Text(_params["receipt-data"]) != _user.Token)
                    {
                        return "the receipt's payload is not this user's token";
                    }
                    context = "iap";
                    break;
                case "game_results":
                    return GameResults(_user, _diff, _params);
                default:
                    return "unknown rule " + _rule;
            }
            if (_resources.Count == 0)
            {
                return "no resource given";
            }
            foreach (string resource in _resources)
            {
                string error = Grant(_user, _diff, resource, context);
                if (error != null)
                {
                    return error;
                }
                if (_rule == "buy")
                {
                    _user.ModifyMetric(MetricModifyAction.ADD, "brimenex_resources_bought_with_virtual_currency", "1");
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the worth of the resource's context (the resource itself when it names none) for its
        /// cost, if the user meets its requirements and a non-consumable one is not owned yet.
        /// </summary>
        private string Grant(BackendUser _user, Dictionary<string, int> _diff, string _resource, string _context)
        {
            JsonObject resource = m_resources.OfType<JsonObject>().FirstOrDefault(_r => Text(_r["name"]) == _resource);
            if (resource == null)
            {
                return "There is no registered resource by the name " + _resource;
            }
            JsonObject context = resource["context"][_context] as JsonObject;
            if (context == null)
            {
                return _resource + " has no " + _context + " context";
            }
            if (_user.Count(_resource) > 0 && resource["traits"].AsArray().Any(_t => Text(_t) == "non-consumable"))
            {
                return _resource + " is already owned";
            }
            JsonObject cost = context["cost"] as JsonObject ?? new JsonObject();
            string lacking = _user.Lacks(context["requirements"] as JsonObject) ?? _user.Lacks(cost);
            if (lacking != null)
            {
                return "Not enough " + lacking;
            }
            _user.Apply(_diff, cost, -1);
            JsonObject worth = context["worth"] as JsonObject;
            if (worth == null || worth.Count == 0)
            {
                _user.Add(_diff, _resource, 1);
            }
            else
            {
                _user.Apply(_diff, worth, 1);
            }
            return null;
        }

        /// <summary>The game's rule: a coin for each placed block and removed tile; best_score keeps the greatest score.</summary>
        private string GameResults(BackendUser _user, Dictionary<string, int> _diff, JsonObject _params)
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            foreach (string name in new[] { "score", "blocks_placed", "removed_lines", "removed_tiles" })
            {
                int value;
                if (!int.TryParse(Text(_params[name]), out value))
                {
                    return "Empty or invalid param value: " + name;
                }
                values[name] = value;
            }
            _user.Add(_diff, "coins", values["removed_tiles"] + values["blocks_placed"]);
            _user.ModifyMetric(MetricModifyAction.REPLACE_GT, "best_score", values["score"].ToString());
            return null;
        }

        /// <summary>The metric holding a leaderboard's best score.</summary>
        private static string BestScoreMetric(string _leaderboard)
        {
            return _leaderboard.Replace("_score", "_best_score");
        }

        /// <summary>
        /// BestScores: the user's best score on each listed leaderboard; otherwise the given scores.
        /// Each is ranked among the other users' best scores. A leaderboard "x_score" reads the metric
        /// "x_best_score", as the client's config names it.
        /// </summary>
        private JsonArray Rankings(BackendUser _user, JsonObject _params)
        {
            Dictionary<string, double> scores = new Dictionary<string, double>();
            if (Text(_params["type"]) == "BestScores")
            {
                foreach (JsonNode leaderboard in _params["leaderboards"].AsArray())
                {
                    double? best = _user.Score(BestScoreMetric(Text(leaderboard)));
                    if (best != null)
                    {
                        scores[Text(leaderboard)] = best.Value;
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, JsonNode> score in _params["scores"].AsObject())
                {
                    scores[score.Key] = (double)score.Value;
                }
            }
            JsonArray data = new JsonArray();
            foreach (KeyValuePair<string, double> score in scores)
            {
                string metric = BestScoreMetric(score.Key);
                List<double> others = m_users.Values.Where(_u => _u.Token != _user.Token).Select(_u => _u.Score(metric)).Where(_s => _s != null).Select(_s => _s.Value).ToList();
                data.Add(new JsonObject { { "leaderboard", score.Key }, { "score", score.Value }, { "rank", 1 + others.Count(_s => _s > score.Value) }, { "total", others.Count + 1 } });
            }
            return data;
        }

        private static JsonObject Status(ServerResponseStatus _status, string _message)
        {
            JsonObject answer = new JsonObject { { "status", _status.ToString() } };
            if (_message != null)
            {
                answer["message"] = _message;
            }
            return answer;
        }

        private static string AuthKey(JsonObject _auth)
        {
            return Text(_auth["method"]) + ":" + Text(_auth["id"]);
        }

        private static string Text(JsonNode _node)
        {
            return _node == null ? null : _node.ToString();
        }
    }
}
