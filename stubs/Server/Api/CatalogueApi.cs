// Stand-in for the app's cloud (the furniture catalogue): DesignApp cmd=cmm, Type=hrm (the furniture categories, HRM_FA) and
// Type=DW (all the furniture, RM, category after category), from catalogue.json (state.Catalogue, loaded by ObnoLixApi). The
// catalogue's pictures go into the image bundle: a category's tab pictures TopTypename + "_1"/"_2", an item's button picture
// MapFileName and its top view in the plan ModelFileName + "T".
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public static class CatalogueApi
    {
        public static void Register(CloudServer server)
        {
            CloudState state = server.State;
            foreach (JsonNode top in state.Catalogue["HRM_FA"].AsArray())
            {
                state.ImageAssets.Add(top["TopTypename"] + "_1.png");
                state.ImageAssets.Add(top["TopTypename"] + "_2.png");
            }
            foreach (JsonNode rm in state.Catalogue["RM"].AsArray())
            {
                state.ImageAssets.Add(rm["MapFileName"] + ".png");
                state.ImageAssets.Add(rm["ModelFileName"] + "T.png");
            }

            // {"name": "HRM_FA"} -> {"HRM_FA": [FurnitureType]}; {} -> {"RM": [RM]}.
            server.Routes.Handle(RoomsApi.DesignApp, "cmm", "hrm", request => Reply.Json(new JsonObject { ["HRM_FA"] = state.Catalogue["HRM_FA"].DeepClone() }));
            server.Routes.Handle(RoomsApi.DesignApp, "cmm", "DW", request => Reply.Json(new JsonObject { ["RM"] = state.Catalogue["RM"].DeepClone() }));
        }
    }
}
