using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AFEngine
{
    /// <summary>加载完成回调：retVal 为加载结果（失败为 null），param 为 LoadInfo.Param</summary>
    public delegate void LoadCallback(object retVal, object param);

    /// <summary>加载结果的种类</summary>
    public enum WWWEnum
    {
        BYTES,              // byte[]（NeedDecode 时为资源包的主资源）
        BYTE,               // 同 BYTES
        WWW_TEXT,           // byte[]
        LOADTEXT,           // string
        IMAGE,              // Texture2D
        LOADASSETBUNDLE,    // 资源包的主资源
        WWW_ASSETBUNDLE,    // 资源包的主资源
    }

    public class LoadInfo
    {
        public string Url;
        public WWWEnum Type;
        public int Category;                // 队列号，ClearQueue 按此清除
        public LoadCallback Callback;
        public object Param;
        public bool IsSaveFile;             // 下载后存入缓存目录，下次从磁盘读
        public bool ForceLoadOriginURL;     // 不读缓存，重新下载
        public bool NeedDecode;             // BYTES/BYTE 的数据是资源包，结果为其主资源
        public string ManageTag;            // 结果按此标记保留，同一标记只加载一次
        public bool DontDestroy;            // ClearAllManaged(false) 时保留
        public bool ClearStillCallback;     // ClearQueue 时仍然回调

        public LoadInfo(string url, WWWEnum type, int category)
        {
            Url = url;
            Type = type;
            Category = category;
        }
    }

    /// <summary>资源加载器：网络地址经 WWW 下载，本地路径从磁盘读取，完成后在主线程回调</summary>
    public class Loader
    {
        private static Loader sInstance;
        public static Loader Instance
        {
            get { return sInstance ?? (sInstance = new Loader()); }
        }

        private string mSavePath = string.Empty;
        private FramePump mPump;
        private readonly List<LoadInfo> mLoading = new List<LoadInfo>();
        private readonly Dictionary<string, LoadInfo> mManagedInfo = new Dictionary<string, LoadInfo>();
        private readonly Dictionary<string, object> mManaged = new Dictionary<string, object>();

        /// <summary>设置缓存目录；clear 为 true 时清空它</summary>
        public void Init(string savePath, bool clear)
        {
            mSavePath = savePath;
            if (clear && Directory.Exists(savePath))
            {
                Directory.Delete(savePath, true);
            }
        }

        /// <summary>开始加载。已按标记保留的结果直接返回（不再回调），否则返回 null，加载完成后回调</summary>
        public object Load(LoadInfo info)
        {
            object kept;
            if (mManaged.TryGetValue(info.ManageTag ?? info.Url, out kept) && kept != null && !(kept is Object && (Object)kept == null))
            {
                return kept;
            }
            if (info.ManageTag != null && mLoading.Exists(l => l.ManageTag == info.ManageTag))
            {
                mLoading.Add(info);     // 等待同一标记的加载完成后回调
                return null;
            }
            FramePump pump = FramePump.Get();
            if (pump != mPump)
            {
                mPump = pump;
                mLoading.Clear();   // 旧的加载随旧的 FramePump 一起结束了
            }
            mLoading.Add(info);
            pump.StartCoroutine(LoadRoutine(info));
            return null;
        }

        /// <summary>取消某队列中尚未完成的加载（ClearStillCallback 的除外）</summary>
        public void ClearQueue(int category)
        {
            mLoading.RemoveAll(l => l.Category == category && !l.ClearStillCallback);
        }

        /// <summary>释放按标记保留的结果；all 为 false 时保留 DontDestroy 的</summary>
        public void ClearAllManaged(bool all)
        {
            foreach (string tag in new List<string>(mManaged.Keys))
            {
                if (all || !mManagedInfo[tag].DontDestroy)
                {
                    mManaged.Remove(tag);
                    mManagedInfo.Remove(tag);
                }
            }
        }

        private static bool IsRemote(string url)
        {
            return url.Contains("://");
        }

        // 网络地址在缓存目录中的位置：去掉协议和主机
        private string CachePath(string url)
        {
            string path = url.Substring(url.IndexOf("://") + 3);
            int slash = path.IndexOf('/');
            return Path.Combine(mSavePath, slash < 0 ? path : path.Substring(slash + 1));
        }

        private IEnumerator LoadRoutine(LoadInfo info)
        {
            yield return null;      // 本地文件也在下一帧回调，与网络加载一致
            string path = info.Url;
            bool cached = IsRemote(path) && info.IsSaveFile && !info.ForceLoadOriginURL && File.Exists(CachePath(path));
            WWW www = new WWW(cached ? CachePath(path) : path);     // 网络地址下载，本地路径读磁盘
            while (!www.isDone)
            {
                yield return null;
            }
            object result = null;
            if (string.IsNullOrEmpty(www.error))
            {
                if (info.IsSaveFile && IsRemote(path) && !cached)
                {
                    Global.WriteBytes(CachePath(path), www.bytes);
                }
                result = Result(www, info);
            }
            else
            {
                Debug.Log("Loader: " + www.url + " " + www.error);
            }
            bool active = mLoading.Remove(info);
            List<LoadInfo> waiting = info.ManageTag == null ? new List<LoadInfo>() : mLoading.FindAll(l => l.ManageTag == info.ManageTag);
            mLoading.RemoveAll(l => waiting.Contains(l));
            if (!active && waiting.Count == 0)
            {
                yield break;    // 已被 ClearQueue 取消
            }
            if (info.ManageTag != null && result != null)
            {
                mManaged[info.ManageTag] = result;
                mManagedInfo[info.ManageTag] = info;
            }
            if (active && info.Callback != null)
            {
                info.Callback(result, info.Param);
            }
            foreach (LoadInfo w in waiting)
            {
                if (w.Callback != null)
                {
                    w.Callback(result, w.Param);
                }
            }
        }

        private static object Result(WWW www, LoadInfo info)
        {
            bool bundle = info.Type == WWWEnum.LOADASSETBUNDLE || info.Type == WWWEnum.WWW_ASSETBUNDLE
                || (info.NeedDecode && (info.Type == WWWEnum.BYTES || info.Type == WWWEnum.BYTE));
            if (bundle)
            {
                // 资源包的主资源；资源包本身随即卸载，资源保留
                AssetBundle ab = www.assetBundle;
                if (ab == null)
                {
                    return null;
                }
                Object asset = ab.mainAsset;
                ab.Unload(false);
                return asset;
            }
            switch (info.Type)
            {
                case WWWEnum.LOADTEXT:
                    return www.text;
                case WWWEnum.IMAGE:
                    return www.texture;
                default:
                    return www.bytes;
            }
        }
    }
}
