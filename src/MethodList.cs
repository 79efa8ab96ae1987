/*
 * Holds GameMethod callbacks as an ordered set. Add ignores null and any method that Equals an
 * entry already present, Remove drops every equal entry, and Invoke calls each entry in insertion
 * order with the same argument.
 */
using System.Collections.Generic;

/// <summary>
/// 用于执行方法的链表
/// </summary>
public class MethodList
{
    List<GameMethod> methods;

    public MethodList()
    {
        methods = new List<GameMethod>();
    }

    public void Add(GameMethod method)
    {
        if (method == null) return;

        int i = 0;
        for (; i < methods.Count; ++i)
        {
            if (methods[i].Equals(method))
            {
                break;
            }
        }
        if (i == methods.Count)
        {
            methods.Add(method);
        }
    }

    public void Remove(GameMethod method)
    {
        if (method == null) return;

        // Matches are collected first so the list is not changed while it is being scanned.
        List<GameMethod> remove = new List<GameMethod>();
        int i = 0;
        for (; i < methods.Count; ++i)
        {
            if (methods[i].Equals(method))
            {
                remove.Add(methods[i]);
            }
        }
        for (i = 0; i < remove.Count; ++i)
        {
            methods.Remove(remove[i]);
        }
    }

    public int GetCount()
    {
        return methods.Count;
    }

    public GameMethod At(int index)
    {
        // Only the upper bound is checked, so a negative index still throws from the List indexer.
        if (index >= methods.Count) return null;
        return methods[index];
    }

    public void Invoke(object param)
    {
        for (int i = 0; i < methods.Count; ++i)
        {
            methods[i].Invoke(param);
        }
    }
}
