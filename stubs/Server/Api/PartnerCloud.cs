// Stand-in for the partner cloud the older SDK reaches (AMS/cloud: cloudinit, bindDevice, unbindDevice, deviceUpdate, getDeviceByUser;
// OMS/cloud: the forward calls to a gateway). cloudinit takes the partner id and password the server is started with and hands out a
// token; every other call needs a token and a user that is an account of the cloud, the same accounts, bindings and gateways as the
// app's. The operation is in the `cmd` header, a refusal in the `status` header (the SDK shows its text).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class CloudServer
    {
        // What cloudinit accepts (Program: --partner-id, --partner-password); by default the ones the SDK holds.
        public string PartnerId = "PARTNER_ID_PLACEHOLDER";
        public string PartnerPassword = "PARTNER_PASSWORD_PLACEHOLDER";
    }

    public sealed partial class CloudState
    {
        public HashSet<string> Tokens = new HashSet<string>();
    }

    public static class PartnerCloud
    {
        public const string Ams = "AMS/cloud";
        public const string Oms = "OMS/cloud";

        // Refusals, as the SDK's Error_status reads them.
        const string TokenExpired = "3001";
        const string WrongPartner = "2001";
        const string Rebind = "2103";
        const string BadParameter = "3012";

        public static void Register(CloudServer server)
        {
            CloudState state = server.State;

            server.Routes.Handle(Ams, "cloudinit", null, request =>
            {
                if (request.Field("partnerId") != server.PartnerId || request.Field("partnerPasswd") != server.PartnerPassword)
                    return Reply.Error(WrongPartner);
                string token = Guid.NewGuid().ToString("N");
                state.Tokens.Add(token);
                return Reply.Json(new JsonObject { ["token"] = token });
            });

            Handle(server, Ams, "bindDevice", (request, account) =>
            {
                string refusal = state.Bind(account, request.Field("deviceId"), request.Field("devicePasswd"), "");
                return refusal == null ? Status() : Reply.Error(refusal == AccountsApi.GatewayBound ? Rebind
                    : refusal == AccountsApi.GatewayOffline ? ObnoLixApi.GatewayGone : ObnoLixApi.NoDevice);
            });

            Handle(server, Ams, "unbindDevice", (request, account) =>
            {
                Binding binding = account.FindBinding(request.Field("deviceId"));
                if (binding == null)
                    return Reply.Error(ObnoLixApi.NoDevice);
                account.Bindings.Remove(binding);
                return Status();
            });

            Handle(server, Ams, "deviceUpdate", (request, account) =>
            {
                Binding binding = account.FindBinding(request.Field("deviceId"));
                if (binding == null)
                    return Reply.Error(ObnoLixApi.NoDevice);
                binding.deviceName = request.Field("deviceName") ?? binding.deviceName;
                binding.roomName = request.Field("roomName") ?? binding.roomName;
                binding.houseName = request.Field("houseName") ?? binding.houseName;
                return Status();
            });

            Handle(server, Ams, "getDeviceByUser", (request, account) => Reply.Json(new JsonObject { ["devices"] = AccountsApi.Gateways(state, account, true) }));

            // Control (12): the device's new state comes back.
            Handle(server, Oms, "forward12", (request, account) =>
            {
                string gwID = request.Field("gwID"), devID = request.Field("devID"), ep = request.Field("ep");
                string refusal = account.FindBinding(gwID) == null ? ObnoLixApi.GatewayGone : ObnoLixApi.Control(server, gwID, devID, ep, request.Field("epData"));
                if (refusal != null)
                    return Reply.Error(refusal);
                DeviceRecord device = state.FindGateway(gwID).device_childs.Find(d => d.device_childId == devID);
                EndpointRecord endpoint = device.data.Find(e => e.ep == ep);
                return Reply.Json(new JsonObject
                {
                    ["cmd"] = "12",
                    ["gwID"] = gwID,
                    ["devID"] = devID,
                    ["type"] = device.deviceType,
                    ["ep"] = ep,
                    ["epType"] = endpoint.epType,
                    ["epData"] = endpoint.epData,
                    ["epStatus"] = endpoint.epStatus,
                    ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                });
            });

            // Query (11): the gateway reports the device again.
            Handle(server, Oms, "forward11", (request, account) =>
            {
                DeviceRecord device = Device(state, account, request);
                if (device == null)
                    return Reply.Error(ObnoLixApi.NoDevice);
                ObnoLixApi.Report(server, state.FindGateway(request.Field("gwID")), device);
                return Status();
            });

            // Device settings (21): mode 0 arms or disarms an endpoint (epStatus), mode 3 removes the device from its gateway.
            Handle(server, Oms, "forward21", (request, account) =>
            {
                DeviceRecord device = Device(state, account, request);
                GatewayRecord gw = state.FindGateway(request.Field("gwID"));
                if (device == null)
                    return Reply.Error(ObnoLixApi.NoDevice);
                if (request.Field("mode") == "3")
                    gw.device_childs.Remove(device);
                else if (request.Field("mode") == "0" && device.data.Exists(e => e.ep == request.Field("ep")))
                {
                    device.data.Find(e => e.ep == request.Field("ep")).epStatus = request.Field("epStatus");
                    ObnoLixApi.Report(server, gw, device);
                }
                else
                    return Reply.Error(BadParameter);
                return Status();
            });

            // Gateway search (05): whether a gateway answers to this id and password.
            Handle(server, Oms, "forward05", (request, account) =>
            {
                string refusal = state.CheckGateway(request.Field("gwID"), request.Field("gwPwd"));
                return refusal == null ? Status() : Reply.Error(refusal == AccountsApi.GatewayOffline ? ObnoLixApi.GatewayGone : ObnoLixApi.NoDevice);
            });
        }

        // A call that needs a token from cloudinit and a user (userId in the body, or the userid header of the forward calls); a
        // forward call's body carries the gateway's command code, the number in its name.
        static void Handle(CloudServer server, string path, string cmd, Func<Request, Account, Reply> handler)
        {
            server.Routes.Handle(path, cmd, null, request =>
            {
                if (!server.State.Tokens.Contains(request.Headers["token"] ?? ""))
                    return Reply.Error(TokenExpired);
                Account account = server.State.FindAccount(request.Field("userId") ?? request.Headers["userid"] ?? "");
                if (account != null && path == Oms && "forward" + request.Field("cmd") != cmd)
                    return Reply.Error(Routes.UnknownOperation);
                return account == null ? Reply.Error(AccountsApi.IllegalUser) : handler(request, account);
            });
        }

        // The device of a forward call, on a gateway bound to the user; null when there is none.
        static DeviceRecord Device(CloudState state, Account account, Request request)
        {
            GatewayRecord gw = account.FindBinding(request.Field("gwID")) == null ? null : state.FindGateway(request.Field("gwID"));
            return gw == null ? null : gw.device_childs.Find(d => d.device_childId == request.Field("devID"));
        }

        static Reply Status()
        {
            return Reply.Json(new JsonObject { ["status"] = "0" });
        }
    }
}
