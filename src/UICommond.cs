/*
 * Bundles a UI request: a command type, a panel class, an optional argument and a RectTransform,
 * all stored as given.
 */
using System;
using UnityEngine;

public class UICommond
{
    public UICommondType type;
    public Type panelType;
    public object param;
    public RectTransform rtrn_PanelOpen;

    public UICommond(UICommondType type, Type panelType, object param, RectTransform rtrn_PanelOpen)
    {
        this.type = type;
        this.panelType = panelType;
        this.param = param;
        this.rtrn_PanelOpen = rtrn_PanelOpen;
    }

    public override string ToString()
    {
        // panelType must not be null here, since FullName is read from it.
        return string.Format("type: {0} panel: {1}", type, panelType.FullName);
    }
}
