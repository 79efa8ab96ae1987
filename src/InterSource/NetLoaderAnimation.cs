/*
 * Wraps one animation resource per URL and caches these by URL. DisplayAnim copies direction and
 * frame tables from the VDA map owned by NetLoaderMaster, asks NetLoaderVDD for the VDD image
 * data, and turns a direction and frame into a sprite index. NetLoaderAnimation.LoadAnim returns a
 * cached DisplayAnim, looking first in its own map, then in an optional preloader's map, and
 * creates one otherwise. DestroyedAnim unloads the VDD through the loader and drops the entry from
 * whichever map held it.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;

namespace InterSource
{
    public class DisplayAnim
    {
        public NetLoaderVDD mLoader;
        public string mUrl;
        public int mDirCount;
        public int mKeyFrameCount;
        public int mFrameCount;
        public int []mFrameData;
        public int[] mData;
        public bool mLoaded;
        public bool mRoateEnable;
        public float mRoate;
        public VDD mVDD;
        public bool mForceLoad = false;
        /// <summary>
        /// mLoaded and the counts are set only when the VDA table for the URL is already parsed.
        /// Otherwise they stay 0 and mFrameData stays null. islocal picks LoadVDDLocal or LoadAF,
        /// and both are given no callback.
        /// </summary>
        public void TheInit(NetLoaderVDD loader, string url, NetLoaderAnimVDA animvdaloader, bool islocal, bool addpre = false)
        {
            mLoader = loader;
            mUrl = url;

            Dictionary<string, object> animvda = animvdaloader.getAnimVDA(mUrl);
            if (animvda != null)
            {
                mDirCount = (int)animvda["direction"];
                mKeyFrameCount = (int)animvda["keyframe"];
                mFrameCount = (int)animvda["frametotal"];
                mFrameData = (int[])animvda["framedata"];
                mLoaded = true;
            }
            if (islocal) //普通地图资源加载
            {
                mVDD=mLoader.LoadVDDLocal(mUrl, addpre, null);
            }
            else
            {
                mVDD = mLoader.LoadAF(mUrl, addpre, null);
            }
        }

        /// <summary>
        /// Releases the VDD first, then clears the references. The instance is not usable
        /// afterwards.
        /// </summary>
        public void DestroyTheEnd()
        {
            if (mVDD != null)
            {
                mVDD.DestroyTheEnd();
                mVDD = null;
            }
            mLoader = null;
            mFrameData = null;
            mData = null;
            mUrl = null;
        }

        // hit test
        public bool MyHitTest(int dir, int frame, int x, int y)
        {
            if (((this.mVDD == null) && (this.mForceLoad)))
            {
                this.mVDD =  mLoader.LoadAF(mUrl, false, null);
            }
            if (this.mVDD != null)
            {
                if (dir < 0)
                {
                    dir = 0;
                }
                if (dir >= mDirCount)
                {
                    dir = mDirCount - 1;
                }
                if (frame < 0)
                {
                    frame = 0;
                }
                if (frame >= mFrameCount)
                {
                    frame = mFrameCount - 1;
                }
            }
            return false;
        }
        // get the data height
        public int GetHeight()
        {
            // Loads the VDD on demand only when mForceLoad is set. For example, a getPy(0) of 4
            // gives a height of 12. Returns -1 while no VDD exists.
            if (((this.mVDD == null) && (this.mForceLoad)))
            {
                this.mVDD = mLoader.LoadAF(mUrl, false, null);
            }
            if (this.mVDD != null)
            {
                return (0x10 - this.mVDD.getPy(0));
            }
            return -1;
        }
        /// <summary>
        /// A call that finds no VDD starts LoadAF and returns null. Only a later call, once mVDD is
        /// set, returns the atlas from getAF.
        /// </summary>
        public tk2dSpriteCollectionData GetGameObject()
        {
            if (mLoader == null)
                return null;
            if (mVDD == null)
            {
                mVDD = mLoader.LoadAF(mUrl, false, null);
            }else
            {
                return mVDD.getAF();
            }
            return null;
        }
        // Return  GameObject
        public tk2dSpriteCollectionData GetGameObjectLocal()
        {
            // This is the same pattern for local resources, using LoadVDDLocal.
            if (mLoader == null)
                return null;
            if (mVDD == null)
            {
                mVDD = mLoader.LoadVDDLocal(mUrl, false, null);
            }else
            {
                return mVDD.getAF();
            }
            return null;
        }
        // return  index
        public int GetIndex(int dir, int frame)
        {
            // Direction is clamped first, then mirrored, then frame is clamped. With mDirCount 0,
            // dir becomes -1 and then 0.
            if (dir >= mDirCount)
            {
                dir = mDirCount - 1;
            }
            if (dir < 0)
            {
                dir = 0;
            }
            // Directions 5 to 8 map to 3 to 0. For example, dir 6 gives 2.
            if (dir > 4)
            {
                //识别镜像
                dir = 8 - dir;
            }
            if (frame >= mFrameCount)
            {
                frame = mFrameCount - 1;
            }
            if (frame < 0)
            {
                frame = 0;
            }
            if (mFrameData != null)
            {
                // Each direction owns ten index slots. For example, dir 2 at a frame whose
                // keyframe is 2 gives 22. Returns -1 when the VDA tables were never loaded.
                int _yi = dir * 10 + mFrameData[frame];
                return _yi;
            }
            return -1;
        }
    }
    public class NetLoaderAnimation
    {
        public NetLoaderVDD mLoader;
        public NetLoaderAnimation mPreLoader;
        /// <summary>
        /// Holds the DisplayAnim instances this cache created, keyed by URL.
        /// </summary>
        private Dictionary<string, DisplayAnim> mLoaderMap = new Dictionary<string, DisplayAnim>();
		public NetLoaderMaster mPreL;
		/// <summary>
		/// prel must be non-null before LoadAnim, because its mAnimVDALoader is read each time a
		/// new anim is created, not here.
		/// </summary>
		public void TheInit(NetLoaderVDD loader, NetLoaderAnimation preload, NetLoaderMaster prel)
        {
            mLoader = loader;
            mPreLoader = preload;
			mPreL=prel;
        }
        // destroy anim
        public void DestroyTheEnd()
        {
            // The map is set to null, so LoadAnim must not be called on this instance afterwards.
            // DestroyedAnim returns early because mLoader is cleared.
            mLoaderMap.Clear();
            mLoaderMap = null;
            mLoader = null;
			mPreL=null;
            mPreLoader = null;
        }
        public DisplayAnim LoadAnim(string url, bool islocal = false, bool addpre = false)
        {
            if (!mLoaderMap.ContainsKey(url))
            {
                // A preloader hit is returned without being added here, so it stays in the
                // preloader's map.
                if ((mPreLoader != null) && mPreLoader.mLoaderMap.ContainsKey(url))
                {
                    return mPreLoader.mLoaderMap[url];
                }
                DisplayAnim anim = new DisplayAnim();
                anim.TheInit(mLoader, url, mPreL.mAnimVDALoader, islocal, addpre);
                // The same URL always returns the same instance until it is destroyed.
                mLoaderMap.Add(url, anim);
            }
            return mLoaderMap[url];
        }
        /// <summary>
        /// Unloads through this cache's own mLoader, even for entries held by the preloader.
        /// DisplayAnim.DestroyTheEnd is not called here.
        /// </summary>
        public void DestroyedAnim(string key)
        {
            DisplayAnim anim = null;
            if (this.mLoader == null)
            {
                return;
            }
            if (this.mLoaderMap.ContainsKey(key))
            {
                anim = this.mLoaderMap[key];
                if ((anim != null) && (anim.mVDD != null))
                {
                    this.mLoader.UnloadVDD(key);
                }
                this.mLoaderMap.Remove(key);
            }else if ((this.mPreLoader != null) && this.mPreLoader.mLoaderMap.ContainsKey(key))
            {
                anim = this.mPreLoader.mLoaderMap[key];
                if ((anim != null) && (anim.mVDD != null))
                {
                    this.mLoader.UnloadVDD(key);
                }
                this.mPreLoader.mLoaderMap.Remove(key);
            }
        }
    }
}
