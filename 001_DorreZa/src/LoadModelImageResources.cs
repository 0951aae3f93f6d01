/*
 * Fetches the model and image asset bundles when the app starts. A version request returns a URL
 * and a version for each bundle. Each bundle is then loaded from a file in persistentDataPath
 * named after its version, or it is downloaded, saved under that name and loaded again from the
 * file. Progress goes into static percentages, with 0–80 for the download and 80–100 for the local
 * load. Loaded bundles land in instance fields and set isDoneModel or isDoneImage.
 * SetALLListResources must then copy them into the static bundles that GetModel and GetTexture
 * read. A file name containing "Model" is treated as the model bundle, and any other name as the
 * image bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ObnoLix;
using System.Linq;
using DorreZa.Core.View;
using DorreZa.Net;
using DorreZa.Message;

public class LoadModelImageResources : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance only; later instances leave it unchanged.
    /// </summary>
    public static LoadModelImageResources Instance;
    ObnoLix.ValnerexResources WR;
    public bool isDoneImage;
    public bool isDoneModel;
    public string progressModel;
    public static float ModelPrecent;
    public string progressImage;
    public static float ImagePrecent;
    private string imagepath;
    private string modelPath;

    private string checkimagepath;
    private string checkmodelpath;
    //取出的资源
    static readonly string SystemPlatform = "Android";
    static readonly string ALLModel = "/ALLModelAndroid.assetbundle";
    static readonly string ALLImage = "/ALLImageAndroid.assetbundle";
    public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";

    //获取的模型资源
    public List<GameObject> ALLModelGameObject = new List<GameObject>();
        //获取的图片资源
    public List<Texture2D> ALLImageTexture2D = new List<Texture2D>();
        //取出的全部模型的AB包
    public AssetBundle ALLModelBundle = new AssetBundle();
        //取出的全部贴图的AB包
    public AssetBundle ALLImageBundle = new AssetBundle();
    //======================================================================
    //获取的模型资源列表
    public static List<GameObject> ALLModelGameObjectList = new List<GameObject>();
    //获取的图片资源列表
    public static List<Texture2D> ALLImageTexture2DList = new List<Texture2D>();
    //全局取出的全部模型的AB包
    public static AssetBundle ALLModelAssetBundle = new AssetBundle();
    //全局取出的全部贴图的AB包
    public static AssetBundle ALLImageAssetBundle = new AssetBundle();


    /// <summary>
    /// Until this runs, GetModel and GetTexture query the statics' initial bundles rather than the
    /// loaded ones, so it belongs after both done flags are true.
    /// </summary>
    public void SetALLListResources()
    {
        ALLModelAssetBundle = ALLModelBundle;
        ALLImageAssetBundle = ALLImageBundle;
    }
    //====================================================================

    //获取特定的模型资源
    public static GameObject GetModel(string ModelName)
    {

        // A null or empty name returns null with no warning or tip.
        if (ModelName != null && ModelName != string.Empty)
        {
            GameObject Go;
            if (ALLModelAssetBundle.Contains(ModelName))
            {
                Go = ALLModelAssetBundle.LoadAsset<GameObject>(ModelName);
                try
                {
                    MeshRenderer mr;
                    // Unity's Component-to-bool conversion makes this false when no MeshRenderer
                    // exists. Otherwise every shared material of the loaded prefab is switched to
                    // the Standard shader.
                    if (mr = Go.GetComponent<MeshRenderer>())
                    {
                        for (int i = 0; i < mr.sharedMaterials.Length; i++)
                        {
                            mr.sharedMaterials[i].shader = Shader.Find("Standard");
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception while swapping shaders logs the model name and returns null in
                    // place of the model.
                    Debug.LogWarning("模型  " + ModelName + ":::::::::::" + e.Message);
                    Go = null;
                }
            }
            else
            {
                Debug.LogWarning("没有的 模型 的名称" + ModelName);
                // A name missing from the bundle also shows a tip through TipView for 2 seconds.
                TipView.Instance.Show("没有的 模型 的名称" + ModelName, 2.0f);
                Go = null;
            }

            return Go;
        }
        return null;
    }

    //获取特定的贴图资源
    public static Texture2D GetTexture(string TexName)
    {
        if (TexName != null && TexName != string.Empty)
        {
            if (ALLImageAssetBundle.Contains(TexName))
            {

                return ALLImageAssetBundle.LoadAsset<Texture2D>(TexName);
            }
            Debug.LogWarning("没有的 贴图 的名称" + TexName);
            // Same reporting as GetModel: a warning log plus a 2-second tip, then null.
            TipView.Instance.Show("没有的 贴图 的名称" + TexName, 2.0f);
            return null;
        }
        return null;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    private void Start()
    {
        // Keeps the screen awake; nothing in this class restores the sleep timeout.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GetAssetbundleVERSION(SystemPlatform);

    }


    public void GetAssetBundleFromCacheOrDownload(string url, string version)
    {
        var fileNames = GetFileName(url).Split('.');
        // The version goes between the name and the extension: "ALLModelAndroid.assetbundle" with
        // version "3" becomes "ALLModelAndroid3.assetbundle". Only the first two dot-separated
        // parts are kept, and a name with no dot throws.
        var fileName = fileNames[0] + version + "." + fileNames[1];
        var filePath = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        Debug.Log("filePath：" + filePath);
        FileInfo info = new FileInfo(filePath);
        // A new version number produces a new file name, so a version change always triggers a
        // download.
        if (!info.Exists)
        {
            StartCoroutine(DownloadAndSave(url, version));
        }
        else
        {
            // int.Parse succeeds because the version text was produced by int.ToString in
            // GetAssetbundleVERSION.
            StartCoroutine(LoadFromLocal(Application.persistentDataPath, fileName, int.Parse(version)));
        }
    }

    IEnumerator DownloadAndSave(string url, string version)
    {
        WWW download = new WWW(url);
        var fileName = GetFileName(url);

        //进度条更新
        while (true)
        {
            // Polled once per frame; progress 0.5 maps to 40 on the 0–80 download scale.
            if (fileName.Contains("Model"))
            {
                //1 - 80
                ModelPrecent = download.progress * 80f;
                modelPath = url;
            }
            else
            {
                ImagePrecent = download.progress * 80f;
                imagepath = url;
            }

            if (download.isDone)
                break;
            yield return 0;
        }

        yield return download;

        //AssetBundle
        if (download.isDone)
        {
            if (download.assetBundle != null)
            {
                // Clears Unity's bundle cache so that the following LoadFromCacheOrDownload reads
                // the freshly saved file.
                Caching.CleanCache();
               
                 if (fileName.Contains("Model"))
                {
                    Debug.Log("Download Model FileName:" + fileName);
                }
                else
                {
                    Debug.Log("Downaload Image FileName:" + fileName);
                }
               

                var data = download.bytes;
                var length = data.Length;
                var fileNames = fileName.Split('.');
                // Builds the same versioned name that GetAssetBundleFromCacheOrDownload looks for,
                // so the recheck below finds the file.
                fileName = fileNames[0] + version + "." + fileNames[1];

                CreateModelAndImageFile(Application.persistentDataPath, fileName, data, length);

                Debug.Log("等待一针做本地读取");
                // The downloaded bundle is unloaded so the same bundle can be loaded again from
                // the saved file.
                download.assetBundle.Unload(true);

                yield return 1;
                // After one frame the method runs again; the file now exists, so control passes to
                // LoadFromLocal.
                GetAssetBundleFromCacheOrDownload(url, version);

            }
            else
            {
                // Without a bundle the done flag stays false and nothing is retried.
                Debug.Log("No AssetBundle.");
            }
        }
    }

   
    void CreateModelAndImageFile(string path, string name, byte[] info, int length)
    {
        //文件流信息
        Stream sw;
        FileInfo t = new FileInfo(path + "//" + name);
        try
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] files = dir.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo temp = files[i];
                // Deletes every file whose name contains the same kind ("Model" or "Image"), so
                // only the version being saved is left.
                if (name.Contains("Model"))
                {
                    if (temp.Name.Contains("Model"))
                    {
                        temp.Delete();
                    }
                }
                if (name.Contains("Image"))
                {
                    if (temp.Name.Contains("Image"))
                    {
                        temp.Delete();
                    }
                }
              
            }
            
            sw = t.Create();
            sw.Write(info, 0, length);
            //关闭流及释放资源
            sw.Close();
            sw.Dispose();
        }
        catch (System.Exception ex)
        {
            // Errors are only logged, and the check path below is still recorded.
            Debug.Log(ex);
        }
        if (name.Contains("Model"))
        {
            checkmodelpath = path + "//" + name;
        }
        else
        {
            checkimagepath = path + "//" + name;
        }
        

        Debug.Log("完成流文件保存");

    }

    IEnumerator LoadFromLocal(string path, string name, int version)
    {
        Debug.Log("开始后本地读取");
        string filepath = "file:///" + path + "/" + name;
        Debug.Log(filepath+"           "+version);
        // Unity caches the result under this URL and version number, so an unchanged version
        // reuses the cached copy.
        WWW localFile = WWW.LoadFromCacheOrDownload(filepath, version);
        while (true)
        {
            //进度条信息
            if (name.Contains("Model"))
            {
                // The local phase fills 80–100: progress 0.5 gives 90.
                ModelPrecent = localFile.progress * 20 + 80;
                modelPath = filepath;
            }
            else
            {
                ImagePrecent = localFile.progress * 20 + 80;
                imagepath = filepath;
            }

            if (localFile.isDone)
                break;
            yield return 1;
        }

        yield return localFile;
        Debug.Log("开始给予资源"+localFile.error);
        if (localFile.isDone)
        {
            // Stores the bundle, forces progress to 100 and sets the done flag that callers wait
            // on before calling SetALLListResources.
            if (name.Contains("Model"))
            {
                ALLModelBundle = new AssetBundle();
                ALLModelBundle = localFile.assetBundle;
                
                ModelPrecent = 100f;
                modelPath = filepath;
                Debug.Log("本地获取模型成功"+ALLModelBundle.GetAllAssetNames().Length);
                isDoneModel = true;
                
            }
            else
            {
                
                ALLImageBundle = new AssetBundle();
                ALLImageBundle = localFile.assetBundle;
                ImagePrecent = 100f;
                imagepath = filepath;
                Debug.Log("本地获取图片成功" + ALLImageBundle.GetAllAssetNames().Length);
                isDoneImage = true;
            }




        }
    }

    protected void GetAssetbundleVERSION(string sp)
    {
        GetVersion gv = new GetVersion(sp);
        gv.successCallBack = delegate (VersionData backObj)
        {

            // Versions round-trip through int, so "007" becomes "7" in the file name; non-numeric
            // text throws.
            int modelVersion = int.Parse(backObj.version_Model);
            int imageVersion = int.Parse(backObj.version_Image);
            string modelVersionText = modelVersion.ToString();

            string imageVersionText = imageVersion.ToString();

            Debug.Log("模型版本号：" + backObj.version_Model + "/ 模型地址:" + backObj.url_Model);
            Debug.Log("图片版本号：" + backObj.version_Image + "/ 模型地址:" + backObj.url_Image);

            // Both bundles start their own coroutines and load in parallel.
            GetAssetBundleFromCacheOrDownload(backObj.url_Model, modelVersionText);
            GetAssetBundleFromCacheOrDownload(backObj.url_Image, imageVersionText);

        };
        gv.failedCallBack = delegate (webServiceErrorCode error)
        {
            // A failed version request is retried at once by calling this method again, with no
            // delay or limit, and each retry sends the start message again.
            GetAssetbundleVERSION(sp);
            Debug.Log("版本号错误再来一次");
        };
        gv.StartServiceDelegte();
        // The UI start message is sent right after the request begins, without waiting for its
        // result.
        UIMessageManager.SendMsg(UIMessageType.UI_AssetBundleDown_Start, null);
    }

    string GetFileName(string url)
    {
        // Returns the last path segment: "a/b/ALLImageAndroid.assetbundle" gives
        // "ALLImageAndroid.assetbundle".
        var fileNames = url.Split('/');
        return fileNames[fileNames.Length - 1];
    }

    void SaveAsset2LocalFile(string path, string name, byte[] info, int length)
    {
        Stream sw = null;
        DirectoryInfo direction = new DirectoryInfo(Application.persistentDataPath);
        // Every subdirectory of persistentDataPath is deleted recursively before the file is
        // written.
        foreach (var item in direction.GetDirectories())
        {
            Debug.Log("dir name:" + item.Name);
            item.Delete(true);
        }


        //文件存储的路径
        string filepath = path + "/" + name;
        //创建文件流
        FileInfo t = new FileInfo(filepath);
        Debug.Log("save path:" + filepath);
        // An existing file with this name is deleted first, so the write always starts from an
        // empty file.
        if (t.Exists)
        {
            t.Delete();
        }
        sw = t.Create();
        sw.Write(info, 0, length);
        sw.Flush();
        //关闭流及释放资源
        sw.Close();
        sw.Dispose();

        Debug.Log(name + "成功保存到本地~");
    }

    void DeleteFile(string path)
    {
        // File.Delete does not throw when the file is already missing.
        File.Delete(path);
    }

}
