/*
 * Keeps the sprites of each Resources folder that is loaded as an atlas, by folder and sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    public class PPTextureManage
    {
        private static PPTextureManage _instance;
        private Dictionary<string, Dictionary<string, Sprite>> _atlasDic = new Dictionary<string, Dictionary<string, Sprite>>();

        public static PPTextureManage getInstance()
        {
            // Created on first request and then shared by every caller.
            if (_instance == null)
            {
                _instance = new PPTextureManage();
            }
            return _instance;
        }

        //加载图集
        public void LoadAtlasSprite(string path)
        {
            // A folder is read once: later calls reuse the cached set, even an empty one, and
            // never reload the folder.
            if (_atlasDic.ContainsKey(path))
            {
                return;
            }
            Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
            Sprite[] all = Resources.LoadAll<Sprite>(path);
            for (int i = 0; i < all.Length; i++)
            {
                // If two sprites share a name, the later one wins.
                sprites[all[i].name] = all[i];
            }
            _atlasDic.Add(path, sprites);
        }

        //获取图集中的图片
        public Sprite LoadAtlasSprite(string path, string name)
        {
            // Loads the folder first so the indexer below always finds its entry; an unknown name
            // gives null.
            LoadAtlasSprite(path);
            Sprite sprite;
            _atlasDic[path].TryGetValue(name, out sprite);
            return sprite;
        }
    }
}
