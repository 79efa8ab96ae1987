/*
 * Loads game data either from assets bundled under Resources or through the shared Loader, and
 * decodes a binary map file into per-cell grids. NetLoadData first tries Resources.Load on the
 * path with image suffixes stripped; on a hit it calls the callback at once and returns the local
 * data, otherwise it fills a LoadInfo and returns whatever Loader.Instance.Load returns.
 * NetLoaderMapData requests a ".vdm" file through the Loader, parses the bytes in its completion
 * callback into a DisplayMapData, and dispatches it with InterRecEvent.VDMLOADOK. InterSourceEvent
 * holds event codes and a static enter-game hook, and Msgparam bundles a message type, direction
 * and payload.
 */
using UnityEngine;
using AFEngine;
using InterMsg;

namespace InterSource
{
    /// <summary>
    /// Fields left at -1 mean not set; the two-argument constructor leaves msgDirection at -1.
    /// </summary>
    public class Msgparam
    {
	    public object param;
        public int msgType = -1;
        public int msgDirection = -1;

        public Msgparam(){}
        public Msgparam(int msgType, int msgDir, object param){
            this.msgType = msgType;
            this.msgDirection = msgDir;
            this.param = param;
        }
        public Msgparam(int msgType, object param){
            this.msgType = msgType;
            this.param = param;
        }
    }

    
    public class NetLoadData
    {
        /// <summary>
        /// On a local hit the callback and the return value both get the raw bytes; only the remote
        /// path prefixes StaticData.MAINURL to the url.
        /// </summary>
        public object LoadData(string url, LoadCallback loadCompleted, object param = null,bool IsSaveFile=false)
        {
            TextAsset asset = Resources.Load(ReplaceSuffix(url), typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                if (loadCompleted != null) loadCompleted(asset.bytes, param);
                return asset.bytes;
            }

            string urlStr = StaticData.MAINURL + url;
            LoadInfo info = new LoadInfo(urlStr, WWWEnum.BYTES, 1);
            info.Callback = loadCompleted;
            info.IsSaveFile = IsSaveFile;
            info.Param = param;

            return Loader.Instance.Load(info);
        }

        /// <summary>
        /// On a local hit the callback receives the TextAsset itself while the method returns its
        /// bytes; the remote request uses the url as given, without the MAINURL prefix.
        /// </summary>
        public object LoadText(string url, LoadCallback loadCompleted, object param = null, bool IsSaveFile = false)
        {
            TextAsset asset = Resources.Load(ReplaceSuffix(url), typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                if (loadCompleted != null) loadCompleted(asset, param);
                return asset.bytes;
            }
          
            LoadInfo info = new LoadInfo(url, WWWEnum.LOADTEXT, 5);
            info.Callback = loadCompleted;
            info.IsSaveFile = IsSaveFile;
            info.Param = param;
            return Loader.Instance.Load(info);
        }

        /// <summary>
        /// The local lookup accepts any asset type and hands the object itself to the callback; the
        /// remote path loads an asset bundle with NeedDecode set.
        /// </summary>
        public object LoadResource(string url, LoadCallback loadCompleted, object param, bool IsSaveFile = false)
        {
            Object obj = Resources.Load(ReplaceSuffix(url));

            if (obj != null)
            {
                if (loadCompleted != null) loadCompleted(obj, param);
                return obj;
            }
                
            LoadInfo info = new LoadInfo(url, WWWEnum.LOADASSETBUNDLE, 2);
            info.Callback = loadCompleted;
            info.IsSaveFile = IsSaveFile;
            info.Param = param;

            info.NeedDecode = true;
            return Loader.Instance.Load(info);
        }

        /// <summary>
        /// Skips the local lookup and takes no callback; the request is tagged with its own url and
        /// marked DontDestroy.
        /// </summary>
        public object LoadResourcePre(string url)
        {
            LoadInfo info = new LoadInfo(url, WWWEnum.LOADASSETBUNDLE, 2);
            info.IsSaveFile = false;
            info.NeedDecode = true;
            info.ManageTag = url;
            info.DontDestroy = true;

            return Loader.Instance.Load(info);
        }


        /// <summary>
        /// Resources.Load paths carry no extension, so every ".png" and ".jpg" is removed, e.g.
        /// "ui/bg.png" becomes "ui/bg".
        /// </summary>
        private string ReplaceSuffix(string url)
        {
            return url.Replace(".png","").Replace(".jpg","");
        }
    }


	/// <summary>
	/// Every grid is indexed [x, y] and sized mLogicWidth by mLogicHeight; the parser below does
	/// not set mVersion.
	/// </summary>
	public class DisplayMapData{
		public int mVersion;
		public int mLogicWidth;
		public int mLogicHeight;
		public int mRealWidth;
		public int mRealHeight;
		public int mDefaultBlock;
	
		public bool[,] mBlockData;
		public int[,] mBkAreaData;
		public int[,] mBkImgData;
		public int[,] mFrAreaData;
		public int[,] mFrImgData;
	
		public int[,] mCoverData;
	}

	public class InterSourceEvent{
		public const int NULL		= 0;
		public const int MAPVDDLOADOK		= 0x01002;
		public const int CLOTHVDDLOADOK		= 0x02001;	
		public const int WEAPONVDDLOADOK        = 0x02002;
		public const int VDALOADOK          = 0x02003;
		public const int ENTERGAME			= 0x03001;
		public const int DATALOADOK			= 0x04001;
		
		public static System.Action<object> ENTERGAMEOK;
		
		/// <summary>
		/// Does nothing when no handler is subscribed to ENTERGAMEOK.
		/// </summary>
		public static void call_EnterGame(object obj)
		{
			if(ENTERGAMEOK!=null)
				ENTERGAMEOK(obj);
		}		
	}


    public class NetLoaderMapData
    {
        private DisplayMapData mapdata;
        /// <summary>
        /// The map name is given without extension; ".vdm" is appended and processComplete runs
        /// when the bytes arrive.
        /// </summary>
        public void Load(string file)
        {
            string url = file + ".vdm";
            LoadInfo info = new LoadInfo(url, WWWEnum.BYTES, 0);
            info.Callback = this.processComplete;
            Loader.Instance.Load(info);
        }

        void processComplete(object retVal, object param)
        {
            byte[] buffer = retVal as byte[];
            try
            {
                mapdata = new DisplayMapData();

                // The file is read big-endian. After 20 header bytes come two unsigned 16-bit
                // logical sizes, 8 skipped bytes, the compressed length, two 32-bit real sizes and
                // 12 more skipped bytes, then the compressed cell block.
                ByteArray br = (ByteArray)buffer;
                br.endian = Endian.BIG_ENDIAN;
                br.position = 20;
                mapdata.mLogicWidth = br.readUnsignedShort();
                mapdata.mLogicHeight = br.readUnsignedShort();
                br.position = br.position + 8;
                int length = br.readInt();
                ByteArray bufferOut = new ByteArray();
                mapdata.mRealWidth = br.readInt();
                mapdata.mRealHeight = br.readInt();
                br.position = br.position + 12;
                br.readBytes(out bufferOut, length);
                bufferOut.uncompress();
                bufferOut.endian = Endian.BIG_ENDIAN;

                mapdata.mBkAreaData = new int[mapdata.mLogicWidth, mapdata.mLogicHeight];
                mapdata.mBkImgData = new int[mapdata.mLogicWidth, mapdata.mLogicHeight];
                mapdata.mFrAreaData = new int[mapdata.mLogicWidth, mapdata.mLogicHeight];
                mapdata.mFrImgData = new int[mapdata.mLogicWidth, mapdata.mLogicHeight];
                mapdata.mDefaultBlock = 0;
                mapdata.mBlockData = new bool[mapdata.mLogicWidth, mapdata.mLogicHeight];
                mapdata.mCoverData = new int[mapdata.mLogicWidth, mapdata.mLogicHeight];

                int i = 0;
                int j = 0;

                bool block = false;

                int bkArea;
                int bkImg;
                int tileFlag;
                int frArea;
                int frImg;
                int cover;

                // Cells are stored column by column, x outer and y inner, 16 bytes each: five
                // shorts followed by six bytes.
                for (i = 0; i < mapdata.mLogicWidth; i++)
                {
                    for (j = 0; j < mapdata.mLogicHeight; j++)
                    {
                        bkArea = bufferOut.readShort();
                        bkImg = bufferOut.readShort();
                        tileFlag = bufferOut.readShort();
                        frArea = bufferOut.readShort();
                        frImg = bufferOut.readShort();

                        // The top bit of the background image word marks a blocking cell, and the
                        // low 15 bits minus one give the image index, so a stored 0 becomes -1.
                        // Example: 0x8005 gives block true and bkImg 4.
                        block = System.Convert.ToBoolean(bkImg & 0x8000);
                        bkImg = (bkImg & 0x7fff) - 1;
                        frImg = (frImg & 0x7fff) - 1;

                        // These five bytes are skipped; only the sixth byte of the cell is kept.
                        bufferOut.readByte();
                        bufferOut.readByte();
                        bufferOut.readByte();
                        bufferOut.readByte();
                        bufferOut.readByte();

                        cover = bufferOut.readByte();

                        mapdata.mBkAreaData[i,j] = bkArea;
                        mapdata.mBkImgData[i, j] = bkImg;
                        mapdata.mFrAreaData[i, j] = frArea;
                        mapdata.mFrImgData[i, j] = frImg;
                        mapdata.mBlockData[i,j] = block;
                        // Only the exact value 64 marks a covered cell as 1; every other value
                        // becomes 0.
                        mapdata.mCoverData[i, j] = (cover == 64) ? 1 : 0;
                    }
                }
                // Sent only after every cell is filled, so receivers never get a half-built grid
                // from this path.
                AFEngine.MsgDispatch.SendMsg(InterRecEvent.VDMLOADOK, mapdata, false);
                
                bufferOut = null;
                br = null;
            }
            catch (System.Exception e)
            {
                // If parsing fails partway, the error is logged and no load message is sent.
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Clears every grid on the stored map data and drops the reference, so a later Load starts
        /// from a new DisplayMapData.
        /// </summary>
        public void DestroyTheEnd()
        {
            if (mapdata != null)
            {
                mapdata.mBkAreaData = null;
                mapdata.mBkImgData = null;
                mapdata.mFrAreaData = null;
                mapdata.mFrImgData = null;
                mapdata.mBlockData = null;
                mapdata.mCoverData = null;
                mapdata = null;
            }
        }
    }
}
