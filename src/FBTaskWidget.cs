/*
 * Base for task-panel widgets: GetType chooses the kind from markers, checking "[pb]" before
 * "[item]", and Init passes the content to the subclass's SetData override.
 */
using UnityEngine;

public class FBTaskWidget : MonoBehaviour {

    public enum Type
    {
        Label,
        ProcessBar,
        ItemRow
    }

    public static FBTaskWidget.Type GetType(string content)
    {
        if (content.Contains("[pb]"))
        {
            return FBTaskWidget.Type.ProcessBar;
        }

        if (content.Contains("[item]"))
        {
            return FBTaskWidget.Type.ItemRow;
        }

        return FBTaskWidget.Type.Label;
    }

    public void Init(string content)
    {
        SetData(content);
    }

    public virtual void Clear()
    {

    }

    public virtual void SetData(string content)
    {

    }

}
