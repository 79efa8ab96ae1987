/*
 * Loads frame data and a texture bundle for each key in two asynchronous steps, and caches each
 * VDD under its key. A load first fetches a data.inf text file. Its callback parses frame sizes
 * and offsets into the VDD, which then requests the matching asset bundle and keeps its sprite
 * collection. A second loader can serve as a preload store, and lookups check it first. TheInit
 * must run before any load, because LoadVDD returns null while the map is unset.
 */
using UnityEngine;
using System;
using AFEngine;
using System.Collections.Generic;
using InterMsg;
namespace InterSource
{
	public class NetLoaderVDD
	{
		/// <summary>
		/// Keyed by the caller's url rather than the full path, so remote and local loads of one
		/// url share an entry.
		/// </summary>
		public Dictionary<string, VDD> mVDDMap = null;
		public NetLoaderVDD mPreLoader = null;
		
		public NetLoaderVDD()
		{
			
		}
		public void TheInit(NetLoaderVDD preload)
		{
			mPreLoader = preload;
			mVDDMap = new Dictionary<string, VDD>();
		}
		/// <summary>
		/// Destroys each VDD in this loader's own map only; entries held in the preload loader's
		/// map stay alive.
		/// </summary>
		public void DestroyTheEnd()
		{
			foreach(VDD v in mVDDMap.Values)
			{
				v.DestroyTheEnd();
			}
			mVDDMap.Clear();
			mVDDMap = null;
			mPreLoader = null;
			mVDDMap = null;
		}
		public VDD LoadAF(string url,bool add_pre,AFEngine.LoadCallback loadComplete = null)
		{
			string pathurl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.inf";
			return LoadVDD(pathurl,url,add_pre,false,loadComplete);
		}
		public VDD LoadVDDLocal(string url, bool add_pre, AFEngine.LoadCallback loadComplete = null)
		{
			string pathurl = StaticData.ASSET_PATH + "af/" + url + "/data.inf";
			return LoadVDD(pathurl,url,add_pre,true,loadComplete);
		}
		
		/// <summary>
		/// Returns a cached VDD when one exists, otherwise creates, caches and starts loading one;
		/// the object is filled in later by the callbacks, so its getters return 0 until then.
		/// </summary>
		private VDD LoadVDD(string pathurl,string keyurl,bool add_pre,bool local,AFEngine.LoadCallback loadComplete = null)
		{
			if(mVDDMap == null) return null;
			string strurl = pathurl;
			string _name = keyurl;
			
			if(mPreLoader != null && mPreLoader.mVDDMap.ContainsKey(_name))
			{
				return (mPreLoader.mVDDMap[_name] as VDD);
			}
			// When a preload loader exists, an add_pre request ignores this loader's own map, so
			// an entry cached here without add_pre is not reused and a new one goes into the
			// preload map.
			if(add_pre)
			{
				if(mPreLoader == null && mVDDMap.ContainsKey(_name))
				{
					return (mVDDMap[_name] as VDD);
				}
			}
			else
			{
				if(mVDDMap.ContainsKey(_name))
				{
					return (mVDDMap[_name] as VDD);
				}
			}
			VDD vdd = new VDD();
			vdd.url = keyurl;
			vdd.addpre = add_pre;
			vdd.local = local;
			vdd.loadComplete = loadComplete;
			LoadInfo linfo = new LoadInfo(strurl, WWWEnum.WWW_TEXT, 1);
			// add_pre entries live in the preload loader's map, so this loader's DestroyTheEnd
			// does not destroy them.
			if(add_pre && mPreLoader != null)
			{
				mPreLoader.mVDDMap[_name] = vdd;
				linfo.ClearStillCallback = true;
			}
			else
			{
				mVDDMap[_name] = vdd;
			}
			if (local)
			{
				linfo.Category = 6;
			}
			linfo.Callback = new LoadCallback(processComplete);
			linfo.Param = vdd;
			linfo.IsSaveFile = true;
			Loader.Instance.Load(linfo);
			
			return vdd;
		}
		void processComplete(System.Object retVal, System.Object param)
		{
			VDD vdd = (VDD)param;
			byte[] bytes = retVal as byte[];
			// A failed or non-byte result leaves the VDD empty, and its texture is then never
			// requested.
			if (bytes == null)
				return;
			
			vdd.TheInitAF((ByteArray)bytes, vdd.url);
		}
		/// <summary>
		/// Removes the key from both maps, destroying whichever entries exist; absent keys are
		/// ignored.
		/// </summary>
		public void UnloadVDD(string key)
		{
			if(mVDDMap.ContainsKey(key)){
				if(mVDDMap[key]!=null){
					mVDDMap[key].DestroyTheEnd();
					mVDDMap[key] = null;
				}
				mVDDMap.Remove(key);
			}
			if(mPreLoader!=null && mPreLoader.mVDDMap.ContainsKey(key)){
				if(mPreLoader.mVDDMap[key]!=null){
					mPreLoader.mVDDMap[key].DestroyTheEnd();
					mPreLoader.mVDDMap[key] = null;
				}
				mPreLoader.mVDDMap.Remove(key);
			}
		}
	}
	public class StaticData 
	{
		public enum SourceLoderType
		{
			SYSSTREAM = 0,
			STREAM,
			ASSET,
			AFASSET,
			MAP,
			TEXT,
			LOCALSTREAM,
			AFLOCALASSET,
		};
		
		public delegate void loaderOK();
		
		//资源数据
		public static string LOAD_AF_PATH = "";
		public static string MAINURL = "";
		public static string _SavePath = "";
		/// <summary>
		/// Every assignment also re-initialises the Loader with a cache folder under the new path.
		/// </summary>
		public static string SavePath
		{
			set
			{
				_SavePath = value;
				Loader.Instance.Init(_SavePath + "/cache1/", false);
			}
			get
			{
				return _SavePath;
			}
		}

		public static string ASSET_PATH = "";
	}
	public class VDD
	{
		
		private int[] widthArray = null;
		private int[] heightArray = null;
		private int[] pxArray = null;
		private int[] pyArray = null;
		private int maxWidth = 0;
		private int maxHeight = 0;
		private int mDirCount = 0;
		private int mKeyFrameCount = 0;
		
		public bool addpre = false;
		public bool local = false;
		
		private tk2dSpriteCollectionData afdata = null;
		public string url = "";
		
		public VDD()
		{
			url = string.Empty;
		}
		/// <summary>
		/// Expects a big-endian header of three ints (frame count, max width, max height), followed
		/// by 12 bytes per frame: x and y as shorts, width and height as ints. Data shorter than 12
		/// bytes, or with more than 0x7fff frames, is ignored.
		/// </summary>
		public void TheInitAF(ByteArray data,string url)
		{
			data.endian = Endian.Big;
			if (data.length < 12)
				return;
			int tempFrameCount = data.readInt();
			if (tempFrameCount > 0x7fff)
				return;
			maxWidth = data.readInt();
			maxHeight = data.readInt();
			pxArray = new int[tempFrameCount];
			pyArray = new int[tempFrameCount];
			widthArray = new int[tempFrameCount];
			heightArray = new int[tempFrameCount];
			for (int i = 0; i < tempFrameCount; i++)
			{
				pxArray[i] = data.readShort();
				pyArray[i] = data.readShort();
				widthArray[i] = data.readInt();
				heightArray[i] = data.readInt();
				// Counts one direction per started block of ten frames: with 25 frames, i = 0, 10
				// and 20 give 3.
				if (i % 10 == 0)
					mDirCount += 1;
			}
			string str;
			// Flattens the url into the bundle name, so url "a/b" requests "a_b_data.af" in the
			// same folder as data.inf.
			string txtureUrl = url.Replace('/','_') + "_data.af";
			if(local)
			{
				str = StaticData.ASSET_PATH +"af/"+ url + "/" + txtureUrl;
				LoadInfo linfo = new LoadInfo(str,WWWEnum.WWW_ASSETBUNDLE,7);
				if (addpre)
					linfo.ClearStillCallback = true;
				linfo.Callback = new LoadCallback(processComplete);
				linfo.NeedDecode = true;
				
				Loader.Instance.Load(linfo);
			}
			else
			{
				str = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/" + txtureUrl;
				LoadInfo linfo = new LoadInfo(str,WWWEnum.WWW_ASSETBUNDLE,3);
				if (addpre)
					linfo.ClearStillCallback = true;
				linfo.Callback = new LoadCallback(processComplete);
				linfo.IsSaveFile = true;
				linfo.NeedDecode = true;
				Loader.Instance.Load(linfo);
			}
			data = null;
		}
		
		//update texture
		public void processComplete(System.Object retVal, System.Object param)
		{
			// A null result leaves afdata unset and skips loadComplete; the callback receives the
			// loaded GameObject, not the sprite collection.
			if (retVal != null)
			{
				afdata = (retVal as GameObject).GetComponent<tk2dSpriteCollectionData>();
				if (loadComplete != null)
					loadComplete(retVal, null);
			}
		}
		public LoadCallback loadComplete = null;
		public tk2dSpriteCollectionData getAF()
		{
			return afdata;
		}
		
		/// <summary>
		/// Unloads the textures and destroys the materials, asset materials included, then clears
		/// the arrays and the callback so the getters return 0.
		/// </summary>
		public void DestroyTheEnd()
		{
			if (afdata != null)
			{
				afdata.UnloadTextures();
				foreach (Material m in afdata.materials)
				{
					UnityEngine.GameObject.DestroyImmediate(m,true);
				}
				afdata.materials = new Material[0];
				afdata = null;
			}
			widthArray = null;
			heightArray = null;
			pxArray = null;
			pyArray = null;
			loadComplete=null;
		}
		
		public int getWidth(int id)
		{
			if(widthArray != null && id < widthArray.Length)
				return widthArray[id];
			return 0;
		}
		public int getHeight(int id)
		{
			if(heightArray != null && id < heightArray.Length)
				return heightArray[id];
			return 0;
		}
		public int getmaxWidth() { return maxWidth; }
		public int getmaxHeight() { return maxHeight; }
		
		public int getPX(int id)
		{
			if(pxArray != null && id < pxArray.Length)
				return pxArray[id];
			return 0;
		}
		public int getPy(int id)
		{
			if(pyArray != null && id < pyArray.Length)
				return pyArray[id];
			return 0;
		}
		public int getDirCount() { return mDirCount; }
		public int getFrameCount() { return mKeyFrameCount; }
	}
}
