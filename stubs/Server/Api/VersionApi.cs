// Stand-in for the app's cloud (resource versions): the Version servlet the client asks at start (GetVersion, body
// {"assetbundle": platform}) and the two bundle files it then downloads, generated from the cloud's asset lists.
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public static class VersionApi
    {
        public const string Path = "AppProject/servlet/Version";
        public const string ModelFolder = "resources/Model/";
        public const string ImageFolder = "resources/Image/";

        public static void Register(CloudServer server)
        {
            CloudState state = server.State;

            // The client sends no cmd or Type here. It saves each bundle as its file name with the version put before the
            // extension, and tells the model bundle from the image one by "Model" in that name.
            server.Routes.Handle(Path, null, null, request =>
            {
                string platform = request.Field("assetbundle");
                if (string.IsNullOrEmpty(platform))
                    return Reply.Error(Routes.UnknownOperation);
                return Reply.Json(new JsonObject
                {
                    ["assetbundle"] = platform,
                    ["version_Model"] = state.ModelVersion.ToString(),
                    ["url_Model"] = request.BaseUrl + ModelFolder + "ALLModel" + platform + ".assetbundle",
                    ["version_Image"] = state.ImageVersion.ToString(),
                    ["url_Image"] = request.BaseUrl + ImageFolder + "ALLImage" + platform + ".assetbundle"
                });
            });

            server.Routes.HandlePrefix(ModelFolder, request => Bundle(request, state.ModelAssets));
            server.Routes.HandlePrefix(ImageFolder, request => Bundle(request, state.ImageAssets));
        }

        static Reply Bundle(Request request, System.Collections.Generic.IEnumerable<string> assets)
        {
            // A bundle file in its folder (resources/Model/NAME.assetbundle), nothing below it.
            if (!request.Path.EndsWith(".assetbundle") || request.Path.Split('/').Length != 3)
                return Reply.NotFound();
            return Reply.Bytes(CloudState.Bundle(assets), "application/octet-stream");
        }
    }
}
