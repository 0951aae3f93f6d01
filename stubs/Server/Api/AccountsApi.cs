// Stand-in for the app's cloud (accounts): the members, keyed by roleId, with the gateways bound to them (DesignApp cmd=room:
// registered, login, modify, Binding, unbind, gwidpassword) and the check of a gateway's id and password before it is bound
// (Devices cmd=room Type=Binding), against the gateways of gateways.json.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class CloudState
    {
        public List<Account> Accounts = new List<Account>();
        public int NextRoleId = 1;

        public Account FindAccount(string idName)
        {
            return Accounts.Find(a => a.IdName == idName);
        }

        public Account FindAccount(int roleId)
        {
            return Accounts.Find(a => a.roleId == roleId);
        }

        // A new member with the next roleId (the caller checks that the name is free).
        public Account AddAccount(string idName, string password)
        {
            Account account = new Account { roleId = NextRoleId++, IdName = idName, IdPassword = password };
            Accounts.Add(account);
            return account;
        }

        // Null when the gateway may be bound with this password, else the refusal: 12 unknown id, 13 wrong password, 11 offline.
        public string CheckGateway(string gwID, string password)
        {
            GatewayRecord gw = FindGateway(gwID);
            if (gw == null)
                return AccountsApi.WrongGatewayId;
            if (gw.password != password)
                return AccountsApi.WrongGatewayPassword;
            if (gw.status != "1")
                return AccountsApi.GatewayOffline;
            return null;
        }

        // Binds the gateway to the account; null on success, else the refusal (the gateway check's, or 304 when the account
        // has it already). The first account to bind a gateway is its admin.
        public string Bind(Account account, string gwID, string password, string houseName)
        {
            string refusal = CheckGateway(gwID, password);
            if (refusal != null)
                return refusal;
            if (account.FindBinding(gwID) != null)
                return AccountsApi.GatewayBound;
            bool admin = !Accounts.Exists(a => a.FindBinding(gwID) != null && a.FindBinding(gwID).isAdmin == "1");
            account.Bindings.Add(new Binding
            {
                gwID = gwID,
                houseName = houseName ?? "",
                deviceName = FindGateway(gwID).deviceName ?? "",
                isAdmin = admin ? "1" : "0"
            });
            return null;
        }
    }

    public sealed class Account
    {
        public int roleId;
        public string IdName;
        public string IdPassword;
        public string Email = "";
        public string Del = "";
        public string HeadPortrait = "";
        public List<Binding> Bindings = new List<Binding>();

        public Binding FindBinding(string gwID)
        {
            return Bindings.Find(b => b.gwID == gwID);
        }
    }

    // A gateway bound to an account, with the names the account gives it.
    public sealed class Binding
    {
        public string gwID;
        public string houseName = "";
        public string roomName = "";
        public string deviceName = "";
        public string deviceAlias = "";
        public string mode = "";
        // "1" for the account that bound it first.
        public string isAdmin = "0";
    }

    public static class AccountsApi
    {
        public const string DesignApp = "AppProject/servlet/DesignApp";
        public const string Devices = "DeviceSystem/servlet/Devices";

        // Refusals, as MsgUtils.GetError reads them.
        public const string GatewayOffline = "11";
        public const string WrongGatewayId = "12";
        public const string WrongGatewayPassword = "13";
        public const string WrongPassword = "301";
        public const string UnknownUser = "302";
        public const string NameTaken = "303";
        public const string GatewayBound = "304";
        public const string GatewayNotBound = "305";
        public const string NoGatewayInfo = "306";
        public const string WrongOldPassword = "311";
        public const string IllegalUser = "2010";
        public const string EmptyParameter = "3010";

        public static void Register(CloudServer server)
        {
            CloudState state = server.State;

            server.Routes.Handle(DesignApp, "room", "registered", request =>
            {
                string name = request.Field("IdName"), password = request.Field("IdPassword");
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
                    return Reply.Error(EmptyParameter);
                if (state.FindAccount(name) != null)
                    return Reply.Error(NameTaken);
                Account account = state.AddAccount(name, password);
                account.Email = request.Field("Email") ?? "";
                account.Del = request.Field("Del") ?? "";
                return Reply.Json(new JsonObject { ["Status"] = "1", ["roleId"] = account.roleId });
            });

            server.Routes.Handle(DesignApp, "room", "login", request =>
            {
                Account account = state.FindAccount(request.Field("IdName") ?? "");
                if (account == null)
                    return Reply.Error(UnknownUser);
                if (account.IdPassword != request.Field("IdPassword"))
                    return Reply.Error(WrongPassword);
                return Reply.Json(new JsonObject
                {
                    ["Status"] = "1",
                    // "1" when the account has a gateway bound.
                    ["GwStatus"] = account.Bindings.Count > 0 ? "1" : "0",
                    ["HeadpoitaitUrl"] = account.HeadPortrait,
                    ["roleId"] = account.roleId
                });
            });

            server.Routes.Handle(DesignApp, "room", "modify", request =>
            {
                Account account = state.FindAccount(Int(request, "roleId"));
                if (account == null)
                    return Reply.Error(IllegalUser);
                string newPassword = request.Field("NewPassword");
                if (string.IsNullOrEmpty(newPassword) || newPassword != request.Field("AgainPassword"))
                    return Reply.Error(EmptyParameter);
                if (account.IdPassword != request.Field("OldPassword"))
                    return Reply.Error(WrongOldPassword);
                account.IdPassword = newPassword;
                return Reply.Json(new JsonObject());
            });

            // The check the client makes before binding: the gateway's id and password, nothing stored.
            server.Routes.Handle(Devices, "room", "Binding", request =>
            {
                string refusal = state.CheckGateway(request.Field("gwID"), request.Field("gwPassword"));
                return refusal != null ? Reply.Error(refusal) : Reply.Json(new JsonObject());
            });

            server.Routes.Handle(DesignApp, "room", "Binding", request =>
            {
                Account account = state.FindAccount(Int(request, "roleId"));
                if (account == null)
                    return Reply.Error(IllegalUser);
                string refusal = state.Bind(account, request.Field("deviceId"), request.Field("devicePassword"), request.Field("houseName"));
                return refusal != null ? Reply.Error(refusal) : Reply.Json(new JsonObject());
            });

            // Unbinds every gateway of the list, or none when one is not bound to the account; replies with the gateways left.
            server.Routes.Handle(DesignApp, "room", "unbind", request =>
            {
                Account account = state.FindAccount(Int(request, "roleId"));
                if (account == null)
                    return Reply.Error(IllegalUser);
                List<string> ids = new List<string>();
                JsonNode list = request.Json["deviceId"];
                if (list is JsonArray)
                {
                    foreach (JsonNode id in (JsonArray)list)
                        ids.Add(id == null ? null : id.ToString());
                }
                else if (list != null)
                    ids.Add(list.ToString());
                if (ids.Count == 0)
                    return Reply.Error(EmptyParameter);
                foreach (string id in ids)
                    if (account.FindBinding(id) == null)
                        return Reply.Error(GatewayNotBound);
                account.Bindings.RemoveAll(b => ids.Contains(b.gwID));
                return GatewayList(state, account);
            });

            server.Routes.Handle(DesignApp, "room", "gwidpassword", request =>
            {
                Account account = state.FindAccount(Int(request, "roleId"));
                return account == null ? Reply.Error(NoGatewayInfo) : GatewayList(state, account);
            });
        }

        // {"Device": [...]}, one entry per gateway bound to the account, in the shape of the client's GatewayList.
        static Reply GatewayList(CloudState state, Account account)
        {
            return Reply.Json(new JsonObject { ["Device"] = Gateways(state, account) });
        }

        // The gateways bound to an account, in the shape of the client's GatewayList; with their devices (device_childs) in the
        // shape of the SDK's Devices when asked.
        public static JsonArray Gateways(CloudState state, Account account, bool devices = false)
        {
            JsonArray list = new JsonArray();
            foreach (Binding b in account.Bindings)
            {
                GatewayRecord gw = state.FindGateway(b.gwID);
                JsonObject entry = new JsonObject
                {
                    ["deviceId"] = b.gwID,
                    ["houseName"] = b.houseName,
                    ["roomName"] = b.roomName,
                    ["deviceName"] = b.deviceName,
                    ["deviceAlias"] = b.deviceAlias,
                    ["mode"] = b.mode,
                    ["isAdmin"] = b.isAdmin,
                    ["status"] = gw.status,
                    ["deviceModel"] = gw.deviceModel
                };
                if (devices)
                    entry["device_childs"] = JsonSerializer.SerializeToNode(gw.device_childs);
                list.Add(entry);
            }
            return list;
        }

        static int Int(Request request, string name)
        {
            int value;
            int.TryParse(request.Field(name), out value);
            return value;
        }
    }
}
