using System;
using System.Collections.Generic;
using UnityEngine;

namespace AFEngine
{
    /// <summary>
    /// 消息分发：按消息号（整数、枚举）或名字（字符串）注册监听。
    /// SendMsg 立即分发，或放入队列，在主线程下一帧按发送顺序分发。
    /// </summary>
    public static class MsgDispatch
    {
        private static readonly Dictionary<object, List<Action<object>>> sListeners = new Dictionary<object, List<Action<object>>>();
        private static readonly Queue<KeyValuePair<object, object>> sQueue = new Queue<KeyValuePair<object, object>>();

        // 枚举和整数都按 int 比较，字符串按名字比较
        private static object Key(object id)
        {
            return id is string || !(id is IConvertible) ? id : (object)Convert.ToInt32(id);
        }

        public static void AddListener(object id, Action<object> callback)
        {
            object key = Key(id);
            List<Action<object>> list;
            if (!sListeners.TryGetValue(key, out list))
            {
                sListeners[key] = list = new List<Action<object>>();
            }
            list.Add(callback);
        }

        public static void RemoveListener(object id, Action<object> callback)
        {
            List<Action<object>> list;
            if (sListeners.TryGetValue(Key(id), out list))
            {
                list.Remove(callback);
            }
        }

        public static void SendMsg(object id, object param = null, bool immediately = true)
        {
            if (immediately)
            {
                Deliver(Key(id), param);
                return;
            }
            lock (sQueue)
            {
                sQueue.Enqueue(new KeyValuePair<object, object>(Key(id), param));
            }
            FramePump.Get();
        }

        private static void Deliver(object key, object param)
        {
            List<Action<object>> list;
            if (sListeners.TryGetValue(key, out list))
            {
                foreach (Action<object> callback in list.ToArray())
                {
                    callback(param);
                }
            }
        }

        /// <summary>分发本帧之前排队的消息（由 FramePump 每帧调用）</summary>
        internal static void DispatchQueued()
        {
            int count;
            lock (sQueue)
            {
                count = sQueue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                KeyValuePair<object, object> msg;
                lock (sQueue)
                {
                    msg = sQueue.Dequeue();
                }
                Deliver(msg.Key, msg.Value);
            }
        }
    }

    /// <summary>隐藏的 GameObject 上的组件：每帧分发排队的消息，并运行 Loader 的加载协程</summary>
    public class FramePump : MonoBehaviour
    {
        private static FramePump sPump;

        public static FramePump Get()
        {
            if (sPump == null)
            {
                GameObject go = new GameObject("AFEngine");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sPump = go.AddComponent<FramePump>();
            }
            return sPump;
        }

        private void Update()
        {
            MsgDispatch.DispatchQueued();
        }
    }

    /// <summary>UIMsgReceive 按消息号注册的处理者</summary>
    public interface IMsgDeal
    {
        void Deal(InterSource.Msgparam msg);
    }
}
