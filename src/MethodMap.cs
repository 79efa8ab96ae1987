/*
 * Maps integer ids to MethodLists. A list is created on the first Add for an id and deleted once
 * Remove leaves it empty, so Contains tells whether an id has any handlers.
 */
using System.Collections.Generic;

public class MethodMap
{
    Dictionary<int, MethodList> msgFuns;
    public MethodMap()
    {
        msgFuns = new Dictionary<int, MethodList>();
    }

    public void Add(int id, GameMethod method)
    {
        if (!msgFuns.ContainsKey(id))
        {
            msgFuns[id] = new MethodList();
        }
        msgFuns[id].Add(method);
    }

    public void Remove(int id, GameMethod method)
    {
        if (msgFuns.ContainsKey(id))
        {
            MethodList methods = msgFuns[id];
            methods.Remove(method);
            if (methods.GetCount() == 0)
            {
                msgFuns.Remove(id);
            }
        }
    }

    public bool Contains(int id)
    {
        return msgFuns.ContainsKey(id);
    }

    public void Excute(int id, object param)
    {
        // An id with no handlers throws KeyNotFoundException, so check Contains first.
        msgFuns[id].Invoke(param);
    }
}
