/*
 * Downloads two Unity asset bundles, one of GameObjects and one of textures, with cache
 * versioning. The named constructor starts a background thread that builds the bundle URLs and
 * asks ASV_URL for each version number. LoadModelData and LoadImageData poll every frame until
 * their static version is nonzero, then download and publish progress, the isDone flags and the
 * loaded lists. SET_VERSION_M and SET_VERSION_I supply URL and version directly, without the
 * lookup. Versions and URLs are static, so every instance shares them.
 */
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
namespace ObnoLix
{
    public class ValnerexResources : Valnerex_DATA
    {
        protected const string SRTALLNAME = ".assetbundle";
        protected string ALLMODELNAME;
        protected string ALLIMAGENAME;
        /// <summary>
        /// Zero means no version is known yet, and the matching coroutine waits until it becomes
        /// nonzero. These fields are written from the background thread and read by the coroutines
        /// on the main thread.
        /// </summary>
        protected static int VERSION_MODEL, VERSION_IMAGE;
        private string ALLModel, ALLImage;
        /// <summary>
        /// Download progress scaled to 0–100, updated each frame while a request runs.
        /// </summary>
        public float progressModel, progressImage;
        public bool isDoneModel, isDoneImage;
        private List<GameObject> Model_;
        private List<Texture2D> Image_;
        /// <summary>
        /// Static copy of the model list, set only when the Model getter is read after loading
        /// finishes.
        /// </summary>
        public static List<GameObject> ALLModel_;

        public ValnerexResources()
        {

        }

        /// <summary>
        /// Returns at once, because URL building and version lookup run on a new thread. The
        /// coroutines may therefore start waiting before any version arrives.
        /// </summary>
        public ValnerexResources(string allmodel, string allimage)
        {
            this.ALLModel = allmodel;
            this.ALLImage = allimage;
            Thread td = new Thread(ThreadValnerexResources);
            td.Start();
        }

        public void SET_VERSION_M(int vm, string urlm)
        {
            // The URL is set before the version, which the load coroutines wait for.
            ValnerexResources.MODEL_URL = WL_URL + RESOURCES_MODEL + urlm;
            ValnerexResources.VERSION_MODEL = vm;
        }
        public void SET_VERSION_I(int vi, string urli)
        {
            ValnerexResources.IMAGE_URL = WL_URL + RESOURCES_IMAGE + urli;
            ValnerexResources.VERSION_IMAGE = vi;
        }

        private void ThreadValnerexResources()
        {
            ALLIMAGENAME = ALLImage;
            ALLMODELNAME = ALLModel;
            // The URLs are built before the versions are set, as the load coroutines start once a
            // version is nonzero. The full original name, including any leading character and
            // suffix, is appended to the base URL, not the trimmed name.
            MODEL_URL = WL_URL + RESOURCES_MODEL + ALLModel;
            IMAGE_URL = WL_URL + RESOURCES_IMAGE + ALLImage;
            if (ALLModel.Contains(SRTALLNAME))
            {
                // Drops the first character and the suffix. "/house.assetbundle" has length 18, so
                // Substring(1, 18 - 12 - 1) gives "house". Without the suffix, the version keeps
                // its previous value.
                ALLMODELNAME = ALLModel.Substring(1, ALLModel.Length - SRTALLNAME.Length - 1);
                VERSION_MODEL = AssetBundleControl(ALLMODELNAME);
                // A zero version leaves LoadModelData waiting until SET_VERSION_M supplies one.
                if (VERSION_MODEL == 0)
                {
                    Debug.Log("模型版本号错误" + VERSION_MODEL);
                }
                else
                {
                    Debug.Log(ALLMODELNAME + "模型版本号：" + VERSION_MODEL);
                }
            }
            if (ALLImage.Contains(SRTALLNAME))
            {
                ALLIMAGENAME = ALLImage.Substring(1, ALLImage.Length - SRTALLNAME.Length - 1);
                VERSION_IMAGE = AssetBundleControl(ALLIMAGENAME);
                if (VERSION_IMAGE == 0)
                {
                    Debug.Log("图片版本号错误" + VERSION_IMAGE);
                }
                else
                {
                    Debug.Log(ALLIMAGENAME + "图片版本号：" + VERSION_IMAGE);
                }
            }
        }

        public List<GameObject> Model
        {
            get
            {
                // Returns null until the download finishes. Each read after that also republishes
                // the list through ALLModel_.
                if (isDoneModel == true)
                {
                    ALLModel_ = Model_;
                    return Model_;
                }
                else return null;
            }
        }
        public List<Texture2D> Image
        {
            get
            {
                if (isDoneImage == true)
                    return Image_;
                else return null;
            }
        }

        public IEnumerator LoadModelData()
        {
            while (true)
            {
                if (VERSION_MODEL != 0)
                {
                    // Unity reuses a cached bundle when URL and version match, so raising the
                    // version forces a fresh download.
                    WWW wwwModel = WWW.LoadFromCacheOrDownload(MODEL_URL, VERSION_MODEL);
                    while (true)
                    {
                        progressModel = wwwModel.progress * 100;
                        if (wwwModel.isDone)
                            break;
                        yield return 0;
                    }
                    yield return wwwModel;
                    if (wwwModel.isDone)
                    {
                        try
                        {
                            // If the download failed, this throws and the catch logs it. The outer
                            // loop then issues a new request a frame later, repeating for as long
                            // as the failure lasts.
                            Model_ = wwwModel.assetBundle.LoadAllAssets<GameObject>().ToList<GameObject>();
                            isDoneModel = wwwModel.isDone;
                            // Unload(false) frees the bundle but keeps the loaded objects, so
                            // Model_ stays usable.
                            wwwModel.assetBundle.Unload(false);
                            foreach (GameObject mat in Model_)
                            {
                                MeshRenderer mr;
                                // The assignment doubles as the test, since a missing component
                                // converts to false. The shader change applies to the shared
                                // materials, so it reaches every renderer using them.
                                if (mr = mat.GetComponent<MeshRenderer>())
                                    for (int i = 0; i < mr.sharedMaterials.Length; i++)
                                        mr.sharedMaterials[i].shader = Shader.Find("Standard");
                            }
                            Debug.Log("模型下载成功");
                            break;
                        }
                        catch (Exception e)
                        {
                            Debug.Log("下载模型：" + e.Message + "   " + wwwModel.error);
                            Debug.Log("重新下载");
                        }
                    }
                }
                yield return 1;
            }
        }
        public IEnumerator LoadImageData()
        {
            while (true)
            {
                if (VERSION_IMAGE != 0)
                {
                    WWW wwwImage = WWW.LoadFromCacheOrDownload(IMAGE_URL, VERSION_IMAGE);

                    while (true)
                    {
                        progressImage = wwwImage.progress * 100;
                        if (wwwImage.isDone)
                            break;
                        // Yields 1 where the model loop yields 0; either one waits a frame.
                        yield return 1;
                    }
                    yield return wwwImage;
                    if (wwwImage.isDone)
                    {
                        try
                        {
                            // Same retry pattern as the model loop, without the shader change.
                            Image_ = wwwImage.assetBundle.LoadAllAssets<Texture2D>().ToList<Texture2D>();
                            isDoneImage = wwwImage.isDone;
                            wwwImage.assetBundle.Unload(false);
                            Debug.Log("图片下载成功");
                            break;
                        }
                        catch (Exception e)
                        {
                            Debug.Log("下载图片：" + e.Message);
                            Debug.Log("重新下载");
                        }
                    }
                }
                yield return 1;
            }
        }
        /// <summary>
        /// 资源版本控制
        /// </summary>
        /// <param name="bundlname"></param>
        /// <returns></returns>
        protected int AssetBundleControl(string bundlname)
        {
            // Posts the bundle name to ASV_URL with no extra headers and expects a reply such as
            // {"version": 3}. Any failure, including a missing or non-integer version, yields 0.
            // It runs on the constructor's background thread.
            JObject json = new JObject();
            json["assetbundle"] = bundlname;
            try
            {
                string back = ValnerexResources.JsonPost_Cloudinit(json, new System.Net.WebHeaderCollection(), ASV_URL);
                Debug.Log(back);
                JObject jb = (JObject)JsonConvert.DeserializeObject(back);
                return int.Parse(jb["version"].ToString());
            }
            catch { return 0; }
        }


    }

}
