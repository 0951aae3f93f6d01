/*
 * Fills one icon texture per endpoint and gives each the same click callback. The callback
 * receives the clicked texture's GameObject, so its name tells the callback which entry was
 * picked.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Character;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class UISelectControlUIView : MonoBehaviour
    {
        [SerializeField]
        UITexture[] tex;

        public void UpdateUI(List<Data> data, UIEventListener.VoidDelegate callback)
        {
            for (int i = 0; i < data.Count; i++)
            {
                // Icons are looked up as "UI_" plus the endpoint type, falling back to UI_000; tex
                // needs at least as many slots as data has entries.
                Texture2D iconTex = LoadModelImageResources.GetTexture(string.Format("UI_{0}", data[i].epType));
                if (iconTex == null)
                {
                    iconTex = LoadModelImageResources.GetTexture("UI_000");
                }
                tex[i].mainTexture = iconTex;
                UIEventListener.Get(tex[i].gameObject).onClick = callback;
            }
        }
    }
}
