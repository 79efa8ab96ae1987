/*
 * Downloads animation timing tables (.vda text) and keeps them in memory, keyed by file name.
 * LoadVDA queues a byte download through Loader. processComplete decodes it as UTF-8 and hands it
 * to loadvda, which parses each row into per-animation direction, keyframe and frame tables stored
 * in mVDAMap. Only then does it run the caller's callback. getAnimVDA reads that shared map, so it
 * returns null for a file whose download has not yet been parsed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using AFEngine;

namespace InterSource
{
    public class NetLoaderAnimVDA
    {
        /// <summary>
        /// Maps a file key to a Dictionary&lt;string, Dictionary&lt;string, object&gt;&gt; keyed
        /// "actid_actclass". It is stored as object, so getAnimVDA casts it back.
        /// </summary>
        private Dictionary<string, object> mVDAMap = new Dictionary<string, object>();
        /// <summary>
        /// Carries the file name and callback through LoadInfo.Param to processComplete.
        /// </summary>
        private struct VDA_Cbdata
        {
            public string file;
            public StaticData.loaderOK loadok;
        }
        public void LoadVDA(string file, StaticData.loaderOK loadok)
        {
            // For example, file "h" gives ASSET_PATH + "vda/h.vda".
            string url = StaticData.ASSET_PATH + "vda/" + file + ".vda";
            VDA_Cbdata data;
            data.file = file;
            data.loadok = loadok;
            LoadInfo info = new LoadInfo(url, WWWEnum.BYTES, 0);
            info.Callback = this.processComplete;
            info.Param = data;
            Loader.Instance.Load(info);
        }
        void processComplete(object retVal, object param)
        {
            try
            {
                byte[] buffer = retVal as byte[];	
                VDA_Cbdata data = (VDA_Cbdata)param;
                string file = data.file;
                // The table is stored before loadok runs, so the callback can already look it up.
                loadvda(file, Encoding.UTF8.GetString(buffer));
                if (data.loadok != null)
                    data.loadok();
            }
            catch
            { }
        }
        /// <summary>
        /// Expects "file/actid/actclass". For example, "h/1234/5" first tries key "1234_5" in the
        /// "h" table, then falls back to "1000_5" (1234 / 1000 * 1000). Fewer than three segments,
        /// or a non-numeric actid, end in the catch and give null.
        /// </summary>
        public Dictionary<string, object> getAnimVDA(string url)
        {
            if (url.Length > 0)
            {
                string[] ss = url.Split('/');
                if (ss.Length > 0)
                {
                    Dictionary<string, Dictionary<string, object>> map = null;
                    if (mVDAMap.ContainsKey(ss[0]))
                    {
                        map = (Dictionary<string, Dictionary<string, object>>)mVDAMap[ss[0]];
                    }
                    if (map != null)
                    {
                        try
                        {
                            if (map.ContainsKey(ss[1] + "_" + ss[2]))
                            {
                                return map[ss[1] + "_" + ss[2]];
                            }
                            int baseId = Convert.ToInt32(ss[1]) / 1000;
                            baseId *= 1000;
                            if (map.ContainsKey(baseId.ToString() + "_" + ss[2]))
                            {
                                return map[baseId.ToString() + "_" + ss[2]];
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            return null;
        }

        void loadvda(string vda, string str)
        {
            Dictionary<string, Dictionary<string, object>> map = new Dictionary<string, Dictionary<string, object>>();
            string[] vdas = null;
            if (!string.IsNullOrEmpty(str))
            {
                // Rows may be separated by CRLF or by "|".
                str = str.Replace("\r\n", "|");
                vdas = str.Split('|');
            }
            else
            {
                vdas = new string[] { };
            }

            string vda0;

            string[] vdaTmp = vda.Split('/');
            // The table key is the last path segment, so "a/h" is stored under "h".
            string key = vdaTmp[vdaTmp.Length - 1];

            for (int j = 0; j < vdas.Length; j++)
            {
                vda0 = vdas[j];
                // Rows starting with "#" are skipped.
                if (vda0.IndexOf("#") == 0)
                {
                    continue;
                }
                string[] animDataArray = vda0.Split(',');

                // Rows with fewer than four fields are ignored. A duplicate actid_actclass row
                // overwrites the earlier values.
                if (animDataArray.Length >= 4)
                {
                    int actid;
                    int actclass;
                    int direction;
                    int keyframe;
                    
                    actid = Convert.ToInt32(animDataArray[0]);
                    actclass = Convert.ToInt32(animDataArray[1]);
                    direction = Convert.ToInt32(animDataArray[2]);
                    keyframe = Convert.ToInt32(animDataArray[3]);
                    string animkey = (actid).ToString() + "_" + (actclass).ToString();
                    if (!map.ContainsKey(animkey))
                    {
                        map[animkey] = new Dictionary<string, object>();
                    }

                    map[animkey]["direction"] = direction;
                    map[animkey]["keyframe"] = keyframe;
                    // This expands the per-keyframe frame counts into a frame-to-keyframe table.
                    // For example, the row "1,2,8,3,2,1,3" has counts 2, 1 and 3, giving fdata
                    // 0,0,1,2,2,2 and frametotal 6.
                    int[] fdata = new int[128];
                    int longitude = 0;
                    int count = 0;
                    int offset = 4;
                    for (int i = 0; i < keyframe; i++)
                    {
                        count = Convert.ToInt32(animDataArray[offset]);
                        count = longitude + count;
                        for (; longitude < count; longitude++)
                        {
                            fdata[longitude] = i;
                        }
                        offset++;
                    }
                    map[animkey]["frametotal"] = longitude;
                    map[animkey]["framedata"] = fdata;
                }
            }
            // Loading the same file again replaces its whole table.
            mVDAMap[key] = map;
        }


    }
}
