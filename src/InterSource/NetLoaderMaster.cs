/*
 * Drives the startup resource load, then signals game entry. TheInit builds the VDD loader, the
 * animation cache and the VDA loader, then loads the local map-connection VDD. When that load
 * completes, it starts five VDA downloads, the title atlas version check and the UI bundle
 * preloads. Each VDA and the title atlas call loadok, which counts to six in the shared mCur, then
 * raises InterSourceEvent.call_EnterGame and resets the counter. The UI preloads are not counted.
 */
using UnityEngine;
using AFEngine;
using System;
using System.IO;
using System.Text;
namespace InterSource
{
	public class NetLoaderMaster{
	    public string mVer;
        public string mGameIP;
        public VDD mMapconnVDD;
        /// <summary>
        /// This counts finished startup loads. SetMapConn and BeginLoadAnimBin both reset it to 0.
        /// </summary>
        private int mCur = 0;
        internal NetLoaderVDD mVDDLoader;
        public NetLoaderAnimation mAnimLoader;
        internal NetLoaderAnimVDA mAnimVDALoader;
        public int[,] mMapMaskData;
        /// <summary>
        /// Local cache folder for the title atlas version file.
        /// </summary>
        private string titleAfLocalSavePath = Global.APP_Path + "/cache1/data/ch/";
        private string titleAfVerFileName = "ver.txt";

        public void TheInit(string lang, string ver, string gameip)
        {
            mVer = ver;
            mGameIP = gameip;
            mVDDLoader = new NetLoaderVDD();
            mVDDLoader.TheInit(null);
            mAnimLoader = new NetLoaderAnimation();
			// The animation cache keeps a reference to this instance and reads mAnimVDALoader only
			// when an anim is created. That is why creating mAnimVDALoader on the next line still
			// comes in time.
			mAnimLoader.TheInit(mVDDLoader,null, this);
            mAnimVDALoader = new NetLoaderAnimVDA();
            // Runs last, after mVDDLoader exists.
            SetMapConn();
        }

        void processMapComplete(object retVal, object param)
        {
            BeginLoadAnimBin(); //加载动画信息
        }

        public void SetMapConn()
        {
            mCur = 0;
            mMapconnVDD = mVDDLoader.LoadVDDLocal("mapcon/0", true, processMapComplete);
        }

        void BeginLoadAnimBin()
        {
            mCur=0;
            // Five VDA tables, each reporting to loadok.
            mAnimVDALoader.LoadVDA("h", new StaticData.loaderOK(loadok));
            mAnimVDALoader.LoadVDA("w", new StaticData.loaderOK(loadok));
            mAnimVDALoader.LoadVDA("e", new StaticData.loaderOK(loadok));
            mAnimVDALoader.LoadVDA("wing", new StaticData.loaderOK(loadok));

            mAnimVDALoader.LoadVDA("m", new StaticData.loaderOK(loadok));

            LoadTitleAfVer();

            this.LoadUIPre();
        }

        void loadok()
        {
            mCur++;
            // Six means five VDA tables plus the title atlas from LoadTitleAfLiangDone.
            if (mCur >= 6) //确定加载数量
            {
                InterSourceEvent.call_EnterGame(null);
                mCur = 0;
            }
        }

        private void LoadTitleAfVer()
        {
            string path = "data/ch/" + titleAfVerFileName;
            Global.netload.LoadData(path, LoadTitleAfVerDone, null);
        }

        private void LoadTitleAfVerDone(object retValue, object param)
        {
            byte[] veri = (byte[])retValue;
            if (veri != null)
            {
                // The remote version is decoded with the default encoding, while
                // GetLocalTitleAfVer uses UTF-8. Text that does not parse leaves v at 0.
                string s = System.Text.Encoding.Default.GetString(veri);
                int v = 0;
                try
                {
                    int.TryParse(s, out v);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
                int localAfVer = GetLocalTitleAfVer();

                // For example, with remote "3" and local "3", the cached atlas is used. With
                // remote "3" and no local file (0), the new version is saved and the atlas is
                // fetched from the origin URL.
                if (localAfVer >= v)
                {
                    LoadTitleAf("ch/liang/ch_liang_data.af", LoadTitleAfLiangDone, false);
                }
                else
                {
                    try
                    {
                        Global.WriteBytes(titleAfLocalSavePath + titleAfVerFileName, veri);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                    LoadTitleAf("ch/liang/ch_liang_data.af", LoadTitleAfLiangDone, true);
                }
            }
        }

        private void LoadTitleAf(string fileName, LoadCallback callBack, bool forceLoadOriginURL)
        {
            // The URL is MAINURL + "data" + LOAD_AF_PATH + the file name. The bundle is saved to
            // disk and decoded after download.
            var url = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + fileName;
            LoadInfo info1 = new LoadInfo(url, WWWEnum.LOADASSETBUNDLE, 1);
            info1.Callback = callBack;
            info1.ForceLoadOriginURL = forceLoadOriginURL;
            info1.IsSaveFile = true;
            info1.NeedDecode = true;
            Loader.Instance.Load(info1);
        }

        private void LoadTitleAfLiangDone(object retval, object param)
        {
            // retval is expected to be a GameObject carrying a tk2dSpriteCollectionData.
            Global.titleAfLiang = (retval as GameObject).GetComponent<tk2dSpriteCollectionData>();
            loadok();
        }

        private int GetLocalTitleAfVer()
        {
            int v = 0;
            if (File.Exists(titleAfLocalSavePath + titleAfVerFileName))
            {
                try
                {
                    byte[] bytes = Global.ReadBytes(titleAfLocalSavePath + titleAfVerFileName);
                    string s = Encoding.UTF8.GetString(bytes);
                    // A missing or non-numeric local file gives version 0.
                    Int32.TryParse(s, out v);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
            return v;
        }


        private void LoadUIPre()
        {
            TextAsset asset = Resources.Load("AfMenu/preload_menu", typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                string texts = asset.text.Replace("\n", "").Replace("\r", "").Replace("\t", "").Replace(" ", "");
                // The list is split only when it contains ";". For example, "ui/a;ui/b;" preloads
                // two bundles and skips the empty last entry, while a single path with no ";" is
                // not loaded.
                if (texts.Contains(";"))
                {
                    string[] uiPaths = texts.Split(';');
                    for (int i = 0; i < uiPaths.Length; i ++)
                    {
                        if (!string.IsNullOrEmpty(uiPaths[i]))
                        {
                            string path = Global.ASSERT_PATH + uiPaths[i] + ".assetbundle";
                            Global.netload.LoadResourcePre(path);
                        }
                    }
                }
            }
        }
	}
}
